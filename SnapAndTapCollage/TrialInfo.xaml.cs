/*
 * Code-behind for a page whose button opens the Marketplace details view for applications.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using System.IO.IsolatedStorage;

namespace SnapAndTapCollage
{
    public partial class TrialInfo : PhoneApplicationPage
    {
        public TrialInfo()
        {
            InitializeComponent();
        }

        private void MarketplaceButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Microsoft.Phone.Tasks.MarketplaceDetailTask marketplaceDetailTask = new Microsoft.Phone.Tasks.MarketplaceDetailTask();
                marketplaceDetailTask.ContentType = Microsoft.Phone.Tasks.MarketplaceContentType.Applications;
                // With ContentIdentifier null, the task shows the running app's own Marketplace
                // entry.
                marketplaceDetailTask.ContentIdentifier = null;
        
                marketplaceDetailTask.Show();
            }
            catch (Exception x)
            {
                // A failure to launch is shown as text on the page rather than thrown.
                this.textBlock1.Text = x.Message;
            }
        }
    }
}
