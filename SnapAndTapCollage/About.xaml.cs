/*
 * Code-behind for an information page with three actions: one navigates to the main page, one
 * opens the browser at Settings.AboutWebsite, and one opens a store detail page for the
 * application identifier set in the handler.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Tasks;

namespace SnapAndTapCollage
{
    public partial class About : PhoneApplicationPage
    {
        public About()
        {
            InitializeComponent();
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            // Navigate pushes this page onto the back stack and opens the main page; it does not
            // go back to the earlier page.
            this.NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }

        private void WebsiteButton_Click(object sender, EventArgs e)
        {
            WebBrowserTask browser = new WebBrowserTask();
            // Settings.AboutWebsite is handed to the task as-is, so its format is whatever that
            // setting holds.
            browser.URL = Settings.AboutWebsite;
            browser.Show();
        }

        private void TryAppsOnSaleButton_Click(object sender, RoutedEventArgs e)
        {
            
            var marketplaceDetailTask = new MarketplaceDetailTask();

            // Set whether you want to use the Zune Marketplace or Windows Phone Store
            marketplaceDetailTask.ContentType = MarketplaceContentType.Applications;

            marketplaceDetailTask.ContentIdentifier = "YOUR_MARKETPLACE_APP_ID";

            marketplaceDetailTask.Show();
        }


    }
}
