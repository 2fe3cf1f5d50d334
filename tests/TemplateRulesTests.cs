/*
 * Checks templates, their XML form and the Renderer that draws a template as a Canvas of Borders.
 * Layout is checked by comparing a template resized with SetSize against a fresh instance of the
 * same type built at that size. The renderer tests share one three-slot template from Sample: a
 * background, a slot with a photo and a slot without one. Of picks out the Border tagged with a
 * slot, and Fill reads its solid color.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using Xunit;

namespace SnapAndTapCollage.Tests
{
    public class TemplateRulesTests
    {
        /// <summary>
        /// Each call builds a new manager, so the templates changed in one loop are not the ones
        /// searched again later.
        /// </summary>
        private static IEnumerable<Template> AllTemplates()
        {
            var manager = new MemoryTemplateManager();
            return manager.AvailableTemplates1.Concat(manager.AvailableTemplates2);
        }

        [Fact]
        public void EveryTemplateLaysOutAtASizeAndScalesEditedPositions()
        {
            foreach (Template t in AllTemplates())
            {
                // Calls the type's (width, height) constructor, so every template type must have
                // one taking two doubles.
                var fresh = (Template)Activator.CreateInstance(t.GetType(), 1200.0, 900.0);
                t.SetSize(1200, 900);
                Assert.Equal(fresh.Images.Select(i => (i.Left, i.Top, i.Width, i.Height)), t.Images.Select(i => (i.Left, i.Top, i.Width, i.Height)));
                Assert.Equal((1200.0, 900.0), (t.Width, t.Height));
                Assert.All(t.Images.Where(i => i.Name == "Background"), i => Assert.Equal((0.0, 0.0, 1200.0, 900.0), (i.Left, i.Top, i.Width, i.Height)));
                // The 0.001 margin allows for rounding when slot sizes come from dividing the
                // template size.
                Assert.All(t.Images, i => Assert.True(i.Left >= 0 && i.Top >= 0 && i.Left + i.Width <= 1200.001 && i.Top + i.Height <= 900.001, t.Name + " " + i.Name));

                t.Edited = true;
                t.Images[1].Left = 100;
                t.Images[1].Top = 90;
                t.SetSize(600, 1800);
                // Nine keeps edited positions as they are; the others scale them with the size.
                Assert.Equal(t is Templates.NineTemplate ? (100.0, 90.0) : (50.0, 180.0), (t.Images[1].Left, t.Images[1].Top));
                var resized = (Template)Activator.CreateInstance(t.GetType(), 600.0, 1800.0);
                // Even for an edited template, slot sizes still follow the new size.
                Assert.Equal(resized.Images.Select(i => (i.Width, i.Height)), t.Images.Select(i => (i.Width, i.Height)));
            }
            var overlay = new Templates.BigBottomTiltedAndOverlayTemplate(480, 720);
            // The expected Left is 480 − 320 − 133.33 ≈ 26.67.
            Assert.Equal((480 - 320 - 160 / 1.2, 240.0), (overlay.Images[1].Left, overlay.Images[1].Top));
            Assert.Equal((136.0, 216.0), (overlay.Images[2].Left, overlay.Images[2].Top));
            Assert.Contains(AllTemplates(), t => t.Name == "Big Middle Tilted" && t.Images[1].Rotate == 20);
        }

        [Fact]
        public void TemplateXmlReadsBackAndAMissingAttributeThrows()
        {
            // This template has a slot rotated by 20, so a nonzero Rotate goes through the round
            // trip, and the fractional Left checks that decimals survive.
            Template t = AllTemplates().First(x => x.Name == "Big Middle Tilted");
            t.Images[1].Left = 12.5;
            Template back = Template.Parse(XElement.Parse(t.ToXml().ToString()));
            Assert.Equal((t.Name, t.Width, t.Height), (back.Name, back.Width, back.Height));
            Assert.Equal(t.Images.Select(i => (i.Name, i.Width, i.Height, i.Rotate, i.Left, i.Top, i.ZIndex)),
                back.Images.Select(i => (i.Name, i.Width, i.Height, i.Rotate, i.Left, i.Top, i.ZIndex)));

            XElement noWidth = t.ToXml();
            noWidth.Attribute("Width").Remove();
            // A missing required attribute fails with NullReferenceException rather than a format
            // error.
            Assert.Throws<NullReferenceException>(() => Template.Parse(noWidth));
            XElement noZIndex = t.Images[0].ToXml();
            noZIndex.Attribute("ZIndex").Remove();
            Assert.Throws<NullReferenceException>(() => TemplateImage.Parse(noZIndex));
        }

        /// <summary>
        /// The colour the renderer is expected to use for a selected slot.
        /// </summary>
        private static readonly Color Gold = Color.FromArgb(255, 255, 201, 14);

        /// <summary>
        /// The photo comes from promo/placeholder.jpg in the test output folder. Only slot A has an
        /// image, a rotation of 30, an offset and a ZIndex. Slot B has a rotation of −15 but no
        /// image.
        /// </summary>
        private static Template Sample(out TemplateImage background, out TemplateImage filled, out TemplateImage empty)
        {
            var template = new Template { Width = 400, Height = 300 };
            var photo = new BitmapImage();
            photo.SetSource(File.OpenRead(Path.Combine(AppContext.BaseDirectory, "promo", "placeholder.jpg")));
            template.Images.Add(background = new TemplateImage { Name = "Background", Width = 400, Height = 300 });
            template.Images.Add(filled = new TemplateImage { Name = "A", Width = 100, Height = 50, Image = photo, Rotate = 30, Left = 5, Top = 6, ZIndex = 3 });
            template.Images.Add(empty = new TemplateImage { Name = "B", Width = 100, Height = 50, Rotate = -15 });
            return template;
        }

        /// <summary>
        /// Single also checks that each slot is drawn by exactly one Border.
        /// </summary>
        private static Border Of(Canvas canvas, TemplateImage image) { return canvas.Children.Cast<Border>().Single(b => b.Tag == image); }
        /// <summary>
        /// Returns null when the background is not a solid colour, such as the ImageBrush of a
        /// filled slot.
        /// </summary>
        private static Color? Fill(Border b) { return (b.Background as SolidColorBrush)?.Color; }

        [Fact]
        public void RendererMarksFilledEmptySelectedAndBackgroundSlots()
        {
            Template template = Sample(out var background, out var filled, out var empty);
            Canvas plain = new Renderer().Render(template, true);
            Assert.Equal((400.0, 300.0, 3), (plain.Width, plain.Height, plain.Children.Count));
            Assert.IsType<ImageBrush>(Of(plain, filled).Background);
            Assert.Equal((0.0, Colors.White), (Of(plain, filled).BorderThickness.Left, ((SolidColorBrush)Of(plain, filled).BorderBrush).Color));
            Assert.Equal((5.0, 6.0, 3), (Canvas.GetLeft(Of(plain, filled)), Canvas.GetTop(Of(plain, filled)), Canvas.GetZIndex(Of(plain, filled))));
            var turn = (RotateTransform)Of(plain, filled).RenderTransform;
            // The rotation centre is half the slot's 100 × 50 size.
            Assert.Equal((30.0, 50.0, 25.0), (turn.Angle, turn.CenterX, turn.CenterY));
            // Slot B has Rotate −15, yet an empty slot is drawn without a transform.
            Assert.Null(Of(plain, empty).RenderTransform);
            Assert.Equal(Colors.White, Fill(Of(plain, background)));
            Assert.Equal(Colors.LightGray, Fill(Of(plain, empty)));

            Canvas selectedFilled = new Renderer { SelectedImage = filled }.Render(template, true);
            Assert.Equal((4.0, Gold), (Of(selectedFilled, filled).BorderThickness.Left, ((SolidColorBrush)Of(selectedFilled, filled).BorderBrush).Color));
            Assert.Equal(Gold, Fill(Of(new Renderer { SelectedImage = empty }.Render(template, true), empty)));
            // Selecting the background leaves it white instead of gold.
            Assert.Equal(Colors.White, Fill(Of(new Renderer { SelectedImage = background }.Render(template, true), background)));

            // With false, empty and background slots turn transparent and the empty slot loses its
            // border even while selected.
            Canvas hidden = new Renderer { SelectedImage = empty }.Render(template, false);
            Assert.Equal((Colors.Transparent, 0.0), (Fill(Of(hidden, empty)).Value, Of(hidden, empty).BorderThickness.Left));
            Assert.Equal(Colors.Transparent, Fill(Of(hidden, background)));
        }

        [Fact]
        public void ThumbnailRendererUsesTheGivenBorderThicknessForEmptySlots()
        {
            Template template = Sample(out var background, out var filled, out var empty);
            bool pressed = false;
            var renderer = new Renderer { MouseButtonUpEventHandlerDelegate = (s, e) => pressed = true };
            // The third argument sets the border width of empty slots only; filled slots get none.
            Canvas thumbnail = renderer.Render(template, true, 3);
            Assert.Equal(3.0, Of(thumbnail, empty).BorderThickness.Left);
            Assert.Equal(0.0, Of(thumbnail, filled).BorderThickness.Left);
            Assert.Equal((Colors.White, Colors.LightGray), (Fill(Of(thumbnail, background)).Value, Fill(Of(thumbnail, empty)).Value));
            Assert.Null(Of(thumbnail, empty).RenderTransform);
            Assert.Equal(30, ((RotateTransform)Of(thumbnail, filled).RenderTransform).Angle);

            renderer.SelectedImage = empty;
            Border selected = Of(renderer.Render(template, true, 3), empty);
            // A selected slot in this overload gets a 4-wide border whose colour has alpha 0.
            Assert.Equal((4.0, (byte)0), (selected.BorderThickness.Left, ((SolidColorBrush)selected.BorderBrush).Color.A));
            Assert.Equal(0.0, Of(renderer.Render(template, false, 3), empty).BorderThickness.Left);

            // Tapping a slot's Border runs the handler given in MouseButtonUpEventHandlerDelegate.
            PhoneStandIn.Device.Tap(Of(thumbnail, empty));
            Assert.True(pressed);
        }
    }
}
