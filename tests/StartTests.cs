/*
 * Starts the app on the test device and checks the main page after a round trip to the About page.
 * It checks the two template galleries, each filled two thumbnails to a row in template order, and
 * waits for the promo banner to load at 480 pixels wide.
 */
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using PhoneStandIn;
using Xunit;

namespace SnapAndTapCollage.Tests
{
    public class StartTests : PhoneTest
    {
        [Fact]
        public void StartShowsBothGalleriesAndThePromoBanner()
        {
            App app = StartApp();
            Assert.Same(app.RootFrame, app.RootVisual);
            Assert.IsType<MainPage>(Device.Page);
            // Coming back to the page loads it again.
            Device.Tap(Device.Find<Button>("AboutButton"));
            Device.Back();

            // Each entry pairs a grid name with its template list and the number of thumbnails
            // expected in it.
            var galleries = new[] { ("TemplatesGrid", Settings.TemplateManager.AvailableTemplates1, 6), ("TemplatesGrid2", Settings.TemplateManager.AvailableTemplates2, 5) };
            foreach (var (name, templates, count) in galleries)
            {
                Grid grid = Device.Find<Grid>(name);
                var thumbnails = grid.Children.Cast<Viewbox>().ToList();
                Assert.Equal(templates.Select(t => t.Name), thumbnails.Select(v => (string)v.Tag));
                Assert.Equal(count, thumbnails.Count);
                Assert.Equal(new[] { 150.0, 150, 150 }, grid.RowDefinitions.Select(r => r.Height.Value));
                // Thumbnail i sits at row i / 2 and column i % 2, so index 5 lands at (2, 1). Five
                // thumbnails leave the last cell of the third row empty.
                Assert.Equal(Enumerable.Range(0, count).Select(i => (i / 2, i % 2)), thumbnails.Select(v => (Grid.GetRow(v), Grid.GetColumn(v))));
                Assert.All(thumbnails, v => Assert.Equal((173.0, 173.0), (v.Width, v.Height)));
            }

            Image banner = Device.Find<Image>("image1");
            // A source that is not yet a BitmapImage gives null through the as cast, so the
            // condition stays false instead of throwing.
            Until(() => (banner.Source as BitmapImage)?.PixelWidth == 480, "the promo banner");
        }
    }
}
