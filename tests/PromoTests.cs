/*
 * Test the promo banner control and its helper. The helper downloads a promo description and image
 * from the folder PhoneTest serves and keeps them in the store under \Promo. It reuses a stored
 * promo until the promo is old, and a tap on the banner opens its target. Tests either seed the
 * store through StorePromo or change the served files in PromoFolder. They then call DisplayPromo
 * and inspect PromoHelper.CurrentPromo, the store and the control's image. RunPosted is used
 * wherever a download's completion must run before the assertions.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using DorlaTor.Promo;
using PhoneStandIn;
using Xunit;

namespace SnapAndTapCollage.Tests
{
    public class PromoTests : PhoneTest
    {
        private const string App = "SnapAndTapCollage";
        private const string PromoFile = @"\Promo\Promo.xml";

        private static Image ImageOf(PromoControl control) { return (Image)control.FindName("image1"); }

        /// <summary>
        /// Writes the promo XML to \Promo\Promo.xml in the store, creating the folder first. With
        /// withImage set, it also copies the JPEG from the build output to the image path.
        /// </summary>
        private static void StorePromo(Promo promo, bool withImage)
        {
            if (!Store.DirectoryExists(@"\Promo")) Store.CreateDirectory(@"\Promo");
            using (var file = Store.CreateFile(PromoFile)) promo.ToXml().Save(file);
            if (withImage)
                using (var file = Store.CreateFile(PromoHelper.PromoImagePath)) file.Write(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "promo", App + ".jpg")));
        }

        /// <summary>
        /// Setting LastDownloadTime to now makes the stored promo current unless a test backdates
        /// it.
        /// </summary>
        private static Promo Fresh(string targetUrl = "", bool toRate = false, bool visible = true)
        {
            return new Promo
            {
                Id = Guid.NewGuid(), Text = "t", ImageUrl = "http://apppromo.example/app-promo/" + App + ".jpg", TargetUrl = targetUrl,
                TargetMarketplaceApp = "app-id", TargetMarketplaceAppToRate = toRate, LastDownloadTime = DateTime.Now, IsVisible = visible,
            };
        }

        [Fact]
        public void FirstDisplayDownloadsStoresAndShowsTheBanner()
        {
            var control = new PromoControl();
            bool begun = false, downloaded = false;
            ((Storyboard)control.FindName("myStoryboard")).Completed += (s, e) => begun = true;
            PromoHelper.ImageDownloaded += (s, e) => downloaded = true;
            // A promo for an app names no web address.
            string served = Path.Combine(PromoFolder, App + ".xml");
            // Dropping the empty TargetUrl attribute checks that a promo without it still loads.
            File.WriteAllText(served, File.ReadAllText(served).Replace(" TargetUrl=\"\"", ""));

            // RunPosted runs the download's completion on this thread, so CurrentPromo is already
            // set when the next line reads it.
            RunPosted(() => control.DisplayPromo(App));

            Promo stored = PromoHelper.CurrentPromo;
            Assert.Equal(new Guid("5b0f8a1e-3c2d-4e6f-9a7b-1c2d3e4f5a6b"), stored.Id);
            Assert.True(DateTime.Now - stored.LastDownloadTime < TimeSpan.FromMinutes(1));
            Until(() => begun, "the banner");
            Assert.True(downloaded);
            Assert.True(Store.FileExists(PromoHelper.PromoImagePath));
            Assert.Equal(480, ((BitmapImage)ImageOf(control).Source).PixelWidth);
        }

        [Fact]
        public void StoredPromoIsShownUntilItExpiresThenDownloadedAnew()
        {
            Promo old = Fresh();
            StorePromo(old, withImage: true);
            // With the served file gone, only the stored promo and image can supply the banner.
            File.Delete(Path.Combine(PromoFolder, App + ".xml"));
            var control = new PromoControl();
            control.DisplayPromo(App);
            Assert.Equal(80, ((BitmapImage)ImageOf(control).Source).PixelHeight);

            // At two hours old the promo is past its lifetime, so the next display downloads the
            // served promo, which has a different Id.
            old.LastDownloadTime = DateTime.Now.AddHours(-2);
            StorePromo(old, withImage: true);
            File.Copy(Path.Combine(AppContext.BaseDirectory, "promo", App + ".xml"), Path.Combine(PromoFolder, App + ".xml"));
            RunPosted(() => new PromoControl().DisplayPromo(App));
            Assert.NotEqual(old.Id, PromoHelper.CurrentPromo.Id);
        }

        [Fact]
        public void HiddenPromoCollapsesTheImageAndAMissingJpegIsFetchedAlone()
        {
            StorePromo(Fresh(visible: false), withImage: true);
            var hidden = new PromoControl();
            hidden.DisplayPromo(App);
            Assert.Equal(Visibility.Collapsed, ImageOf(hidden).Visibility);

            Promo promo = Fresh();
            // When no image is stored, only the JPEG is downloaded, and the promo file must stay
            // as it was.
            StorePromo(promo, withImage: false);
            string before = StoreText(PromoFile);
            var control = new PromoControl();
            control.DisplayPromo(App);
            Until(() => Store.FileExists(PromoHelper.PromoImagePath), "the image");
            Assert.Equal(before, StoreText(PromoFile));
        }

        [Theory]
        [InlineData("", false, "Task: MarketplaceDetailTask ContentIdentifier=app-id, ContentType=Applications")]
        [InlineData("", true, "Task: MarketplaceReviewTask ")]
        [InlineData("http://www.example.com/", false, "Task: WebBrowserTask Uri=http://www.example.com/")]
        public void TappingTheBannerRaisesBannerClickedThenOpensItsTarget(string url, bool toRate, string task)
        {
            StorePromo(Fresh(url, toRate), withImage: true);
            var control = new PromoControl();
            var seen = new List<string>();
            // The handler records how many tasks were logged when it ran. A count of 0 proves that
            // BannerClicked fires before the target task starts.
            control.BannerClicked += (s, e) => seen.Add("clicked, tasks: " + Device.Log.Count);
            control.DisplayPromo(App);
            Device.Tap(ImageOf(control));
            Assert.Equal(new[] { "clicked, tasks: 0" }, seen);
            // An empty URL without rating opens the Marketplace detail, rating opens the review
            // task, and a URL opens the browser.
            Assert.Equal(new[] { task }, Device.Log);
        }

        [Fact]
        public void AFailedOrEmptyDownloadKeepsTheStoredPromo()
        {
            Promo promo = Fresh();
            promo.LastDownloadTime = DateTime.Now.AddHours(-2);
            StorePromo(promo, withImage: true);
            // The download for an unknown app fails, so the expired stored promo stays current.
            RunPosted(() => new PromoControl().DisplayPromo("NoSuchApp"));
            Assert.Equal(promo.Id, PromoHelper.CurrentPromo.Id);

            // An empty served XML is treated the same way.
            File.WriteAllText(Path.Combine(PromoFolder, "Empty.xml"), "");
            RunPosted(() => new PromoControl().DisplayPromo("Empty"));
            Assert.Equal(promo.Id, PromoHelper.CurrentPromo.Id);
        }

        [Fact]
        public void PromoXmlReadsBackAndKeepsFieldsBeforeAMalformedValue()
        {
            Promo promo = Fresh("http://www.example.com/", true);
            Promo back = Promo.FromXml(promo.ToXml());
            Assert.Equal((promo.Id, promo.Text, promo.ImageUrl, promo.TargetUrl, promo.TargetMarketplaceApp, promo.TargetMarketplaceAppToRate, promo.IsVisible),
                (back.Id, back.Text, back.ImageUrl, back.TargetUrl, back.TargetMarketplaceApp, back.TargetMarketplaceAppToRate, back.IsVisible));
            // LastDownloadTime is compared as text, which ignores fractions of a second.
            Assert.Equal(promo.LastDownloadTime.ToString(), back.LastDownloadTime.ToString());

            XElement xml = promo.ToXml();
            // An unparsable boolean stops the read at that point: TargetMarketplaceApp is kept,
            // while IsVisible and Text stay at their defaults.
            xml.SetAttributeValue("TargetMarketplaceAppToRate", "maybe");
            Promo partial = Promo.FromXml(xml);
            Assert.Equal(promo.TargetMarketplaceApp, partial.TargetMarketplaceApp);
            Assert.False(partial.IsVisible);
            Assert.Null(partial.Text);
        }
    }
}
