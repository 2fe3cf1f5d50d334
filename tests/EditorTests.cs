/*
 * Drive the collage editor through Device: choosing a template on the main page, filling frames
 * with photos, moving and rotating a frame, and saving. Each test calls StartApp and then
 * OpenEditor, and reads results from the Canvas through Collage and Frame, from store files and
 * from Device.Log. Frame positions are in collage units. A drag in screen units moves a frame by
 * that distance times the collage width over 456.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using PhoneStandIn;
using SkiaSharp;
using Xunit;

namespace SnapAndTapCollage.Tests
{
    public class EditorTests : PhoneTest
    {
        [Fact]
        public void TappingAThumbnailStoresTheChoiceAndRendersItInTheEditor()
        {
            // A one-byte edits file left here beforehand lets the check below show that choosing a
            // template deletes earlier edits.
            using (var s = Store.CreateFile("EditedFile.xml")) s.WriteByte(1);
            StartApp();
            OpenEditor("Big Middle Tilted");

            Assert.Equal("Big Middle Tilted", Settings.SelectedTemplateName);
            using (var s = Store.OpenFile(Settings.SettingsFilePath, FileMode.Open))
                Assert.Equal("<Settings><SelectedTemplate>Big Middle Tilted</SelectedTemplate></Settings>", XDocument.Load(s).ToString(SaveOptions.DisableFormatting));
            Assert.False(Store.FileExists("EditedFile.xml"));
            Assert.IsType<Editor>(Device.Page);
            Assert.Equal(2, Collage.Children.Count);
            foreach (Border b in Collage.Children)
            {
                var image = (TemplateImage)b.Tag;
                Assert.Equal((image.Left, image.Top, image.ZIndex, image.Width), (Canvas.GetLeft(b), Canvas.GetTop(b), Canvas.GetZIndex(b), b.Width));
            }
            // An unrotated frame has no transform at all, rather than one with a zero angle.
            Assert.Null(Frame("Background").RenderTransform);
            Assert.Equal(20, ((RotateTransform)Frame("Bottom Left").RenderTransform).Angle);

            // The phone reopens the app at the editor with its statics gone: the name comes from the settings file.
            string settings = StoreText(Settings.SettingsFilePath);
            Settings.SelectedTemplateName = null;
            Device.OnUIThread(() => Device.Frame.Navigate(new Uri("/Editor.xaml", UriKind.Relative)));
            Assert.Equal("Big Middle Tilted", Settings.SelectedTemplateName);
            Assert.Equal(2, Collage.Children.Count);
            // Reloading must leave the settings file unchanged.
            Assert.Equal(settings, StoreText(Settings.SettingsFilePath));

            // A name that no template of this version has renders nothing, and a tap goes back to the main page.
            Settings.SelectedTemplateName = "Three Column";
            Device.OnUIThread(() => Device.Frame.Navigate(new Uri("/Editor.xaml", UriKind.Relative)));
            Device.Tap(Device.Find<Viewbox>("CollageViewbox"));
            Assert.IsType<MainPage>(Device.Page);
        }

        [Fact]
        public void APickedPhotoFillsTheFrameResizesTheTemplateAndKeepsEditedFramesOnTheBackground()
        {
            StartApp();
            OpenEditor("Big Middle");
            // With no photo picked, the chooser opens, but the frame keeps its plain background
            // and the collage keeps its 2592 base width.
            Device.Tap(Frame("Bottom Left"));
            Assert.Contains("Task: PhotoChooserTask ShowCamera=True", Device.Log);
            Assert.Equal(2592, Collage.Width);
            Assert.IsNotType<ImageBrush>(Frame("Bottom Left").Background);

            Device.PickedPhoto = Photo(1200, 900);
            Device.Tap(Frame("Bottom Left"));
            Assert.Equal(1200, ((BitmapImage)((ImageBrush)Frame("Bottom Left").Background).ImageSource).PixelWidth);
            // The collage takes the photo's size, and the frame numbers scale by 1200/2592: 432
            // becomes 200, 324 becomes 150, and a width of 1728 becomes 800.
            Assert.Equal((1200.0, 900.0), (Collage.Width, Collage.Height));
            Assert.Equal((200.0, 150.0, 800.0), (Canvas.GetLeft(Frame("Bottom Left")), Canvas.GetTop(Frame("Bottom Left")), Frame("Bottom Left").Width));

            // A 456-unit drag on a 1200-wide collage is 456 × 1200/456 = 1200 collage units, which
            // takes Left from 200 to 1400.
            Device.Hold(Frame("Bottom Left"));
            Device.Drag(Frame("Bottom Left"), 456, 0);
            Device.Tap(Frame("Bottom Left"));
            Assert.Equal(1400, Canvas.GetLeft(Frame("Bottom Left")));
            Device.PickedPhoto = Photo(600, 800);
            Device.Tap(Frame("Background"));
            Assert.Equal((600.0, 800.0), (Collage.Width, Collage.Height));
            // Scaling 1400 by 600/1200 would give 700, which is beyond the 600-wide background.
            // The expected 400 is that width less half of the frame's width, 800 × 0.5 = 400.
            Assert.Equal(600 - 400 / 2, Canvas.GetLeft(Frame("Bottom Left")));
        }

        [Fact]
        public void HoldingAFrameMovesAndRotatesItUntilATapKeepsTheEdit()
        {
            StartApp();
            OpenEditor("Big Middle");
            Device.Hold(Frame("Bottom Left"));
            var image = (TemplateImage)Frame("Bottom Left").Tag;
            Assert.Equal(Visibility.Visible, Device.Find<Grid>("ControlsGrid").Visibility);
            Assert.Equal((Colors.Orange, 16.0), (image.BorderColor, image.BorderThickness));

            // The ratio is about 5.684, so the frame moves from 432, 324 to about 488.84, 352.42.
            Device.Drag(Frame("Bottom Left"), 10, 5);
            double ratio = 2592 / 456.0;
            Assert.Equal((432 + 10 * ratio, 324 + 5 * ratio), (Canvas.GetLeft(Frame("Bottom Left")), Canvas.GetTop(Frame("Bottom Left"))));
            // Rotation steps by 15 degrees and drops the transform at zero. One more step below
            // zero wraps to 345 rather than −15.
            Device.Tap(Device.Find<Button>("RotateClockwiseButton"));
            Assert.Equal(15, ((RotateTransform)Frame("Bottom Left").RenderTransform).Angle);
            Device.Tap(Device.Find<Button>("RotateCounterClockwiseButton"));
            Assert.Null(Frame("Bottom Left").RenderTransform);
            Device.Tap(Device.Find<Button>("RotateCounterClockwiseButton"));
            Assert.Equal(345, ((RotateTransform)Frame("Bottom Left").RenderTransform).Angle);

            // The tap that ends the edit hides the controls and leaves the frame's Left and Rotate
            // in EditedFile.xml.
            Device.Tap(Frame("Bottom Left"));
            Assert.Equal(Visibility.Collapsed, Device.Find<Grid>("ControlsGrid").Visibility);
            XElement kept = XElement.Parse(StoreText("EditedFile.xml")).Elements().Single(e => (string)e.Attribute("Name") == "Bottom Left");
            Assert.Equal((432 + 10 * ratio, 345.0), ((double)kept.Attribute("Left"), (double)kept.Attribute("Rotate")));
        }

        [Fact]
        public void SavingOnTheTrialShowsTheTrialPageAndComingBackRestoresTheEditedFrames()
        {
            StartApp();
            OpenEditor("Big Middle");
            // 45.6 × 2592/456 = 259.2, so after the round trip Left is 691.2, compared to six
            // decimal places.
            Device.Hold(Frame("Bottom Left"));
            Device.Drag(Frame("Bottom Left"), 45.6, 0);
            Device.Tap(Frame("Bottom Left"));
            Device.AppBarButton(0);
            Until(() => Device.Page is TrialInfo, "the trial page");
            Assert.Empty(Directory.GetFiles(Device.PicturesFolder));

            Assert.True(Device.Back());
            Assert.IsType<Editor>(Device.Page);
            Assert.Equal(432 + 259.2, Canvas.GetLeft(Frame("Bottom Left")), 6);
        }

        [Fact]
        public void SavingWhenPaidPutsAJpegOfTheCollageInThePicturesHub()
        {
            SetPaid(true);
            StartApp();
            OpenEditor("Side by Side");
            Device.PickedPhoto = Photo(1200, 900);
            Device.Tap(Frame("Bottom Right"));
            Device.AppBarButton(0);
            // The title returning to its usual text marks the end of the asynchronous save.
            Until(() => Device.Find<TextBlock>("ApplicationTitle").Text == "Tap Collage", "the save");

            string saved = Directory.GetFiles(Device.PicturesFolder).Single();
            using (var jpeg = SKBitmap.Decode(saved)) Assert.Equal((1200, 900), (jpeg.Width, jpeg.Height));
            Assert.StartsWith("Collage saved to the Pictures hub.", Device.Find<TextBlock>("PageTitle").Text);
            Assert.Contains("Event: PictureSaved TemplateName=Side by Side TargetStorage=PicturesHub", Device.Log);

            // Giving a file path in place of the pictures folder makes the next save fail.
            Device.PicturesFolder = saved;
            Device.AppBarButton(0);
            Until(() => Device.Find<TextBlock>("ApplicationTitle").Text == "Tap Collage", "the failed save");
            Assert.Equal("There was an error. The collage was not saved to the Pictures hub.", Device.Find<TextBlock>("PageTitle").Text);
        }
    }
}
