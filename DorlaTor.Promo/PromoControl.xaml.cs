/*
 * Shows the promo banner managed by the static PromoHelper and acts on taps. DisplayPromo gives
 * the helper the app name and the image control, subscribes to ImageDownloaded, and then takes one
 * of three paths. If there is no saved promo, or it is older than ExpirationHours, it starts a
 * download. Otherwise it shows the saved image from isolated storage, or collapses the image when
 * the promo is hidden. When the helper reports a saved image, the handler loads it and starts the
 * storyboard. A tap raises BannerClicked and then opens the marketplace detail page, the review
 * page or the browser, depending on the promo's Target.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;

using System.IO;
using System.IO.IsolatedStorage;
using System.Windows.Media.Imaging;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Tasks;


namespace DorlaTor.Promo
{
    public partial class PromoControl : UserControl
    {
        /// <summary>
        /// Raised with null event args before any navigation task is shown.
        /// </summary>
        public event EventHandler BannerClicked;

        /// <summary>
        /// The tap handler switches on PromoHelper.CurrentPromo.Target, not on this property.
        /// </summary>
        public Targets Target { get; set; }
        public string AppName { get; set; }
        /// <summary>
        /// How long a saved promo counts as current before DisplayPromo downloads it again; the
        /// constructor sets 1.
        /// </summary>
        public int ExpirationHours { get; set; }

        public PromoControl()
        {
            InitializeComponent();

            ExpirationHours = 1;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void RaiseBannerClicked()
        {
            // The delegate is copied first so that an unsubscribe between the null check and the
            // call cannot leave a null handler.
            EventHandler handler = BannerClicked;
            if (handler != null)
            {
                handler(this, null);
            }
        }

        /// <summary>
        /// Registers this control with the shared helper and then shows the cached banner,
        /// refreshes it or hides it. The control listens once to ImageDownloaded, however often it
        /// is called.
        /// </summary>
        public void DisplayPromo(string appName)
        {
            AppName = appName;

            // Set AppName
            PromoHelper.SetAppName(AppName);

            // Set Image Control
            PromoHelper.ImageControl = this.image1;

            // Listen for Image downloaded event
            PromoHelper.ImageDownloaded -= new EventHandler<ImageDownloadedEventArgs>(PromoHelper_ImageDownloaded);
            // Removing before adding keeps a single subscription across repeated calls; removing a
            // handler that is not attached does nothing.
            PromoHelper.ImageDownloaded += new EventHandler<ImageDownloadedEventArgs>(PromoHelper_ImageDownloaded);

            // Each read of CurrentPromo loads and parses the XML file from isolated storage again.
            if (PromoHelper.CurrentPromo == null)
            {
                PromoHelper.DownloadLatestPromoAsync();
                return;
            }


            // Current Promo has expired, download a new one
            if (PromoHelper.CurrentPromo.LastDownloadTime.AddHours(ExpirationHours) < DateTime.Now)
            {
                // The download saves the XML and chains into DownloadImage, whose completion
                // raises ImageDownloaded and reaches the handler below.
                PromoHelper.DownloadLatestPromoAsync();
                return;
            }

            if (PromoHelper.CurrentPromo.IsVisible)
            {
                IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();
                if (store.FileExists(PromoHelper.PromoImagePath))
                {

                    BitmapImage bmp = new BitmapImage();
                    using (IsolatedStorageFileStream myFileStream = store.OpenFile(PromoHelper.PromoImagePath, System.IO.FileMode.Open))
                    {
                        bmp.SetSource(myFileStream);
                        myFileStream.Close();
                    }

                    image1.Source = bmp;
                    // The animation starts only after the bitmap has been set as the source.
                    myStoryboard.Begin();                    
                }
                else  // Image file has been deleted
                {
                    // The promo XML is current but the image file is gone, so only the image is
                    // fetched again.
                    PromoHelper.DownloadImage();
                }
            }
            else  // Hidden
            {
                image1.Visibility = System.Windows.Visibility.Collapsed;
                
            }
        }

        void PromoHelper_ImageDownloaded(object sender, ImageDownloadedEventArgs e)
        {
            // The promo is read back from storage, so visibility reflects the XML saved by the
            // latest download.
            if (PromoHelper.CurrentPromo.IsVisible)
            {
                IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();
                // The file at this path holds the JPEG bytes written by PromoHelper after the
                // image opened.
                IsolatedStorageFileStream myFileStream = store.OpenFile(e.ImageFilePath, System.IO.FileMode.Open);
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(myFileStream);
                image1.Source = bmp;
                myFileStream.Close();

                myStoryboard.Begin();
            }
            else  // Hidden
            {

                image1.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        private void image1_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            RaiseBannerClicked();

            // BannerClicked has already fired even if there is no saved promo to act on.
            if (PromoHelper.CurrentPromo != null)
            {
                switch (PromoHelper.CurrentPromo.Target)
                {
                    case Targets.App:
                        GoToTargetApp();
                        break;
                    case Targets.AppToRate:
                        GoToTargetAppToRate();
                        break;
                    case Targets.Web:
                        GoToTargetWebSite();
                        break;
                    default:
                        break;
                }
            }
        }

        private void GoToTargetApp()
        {
            try
            {
                var marketDetailTask = new MarketplaceDetailTask();
                // The product identifier comes straight from the TargetMarketplaceApp attribute
                // and may be null.
                marketDetailTask.ContentIdentifier = PromoHelper.CurrentPromo.TargetMarketplaceApp;
                marketDetailTask.Show();
            }
            catch (Exception)
            {
            }
        }

        private void GoToTargetAppToRate()
        {
            try
            {
                var marketReviewTask = new MarketplaceReviewTask();
                // No ContentIdentifier is set, so the review page shown is for the running app.
                marketReviewTask.Show();
            }
            catch (Exception)
            {
            }
        }

        private void GoToTargetWebSite()
        {
            try
            {
                var webBrowserTask = new WebBrowserTask();
                // new Uri throws on a null or malformed TargetUrl, and the catch swallows that as
                // well as any error from Show.
                webBrowserTask.Uri = new Uri(PromoHelper.CurrentPromo.TargetUrl);
                webBrowserTask.Show();
            }
            catch (Exception)
            {
            }
        }
    }
}
