/*
 * Check that the buttons on the main, About and trial pages launch the expected tasks and events,
 * in order, and that albums sort by name.
 */
using System.Windows.Controls;
using PhoneStandIn;
using Xunit;

namespace SnapAndTapCollage.Tests
{
    public class LauncherTests : PhoneTest
    {
        private const string Detail = "Task: MarketplaceDetailTask ContentType=Applications";
        private const string OnSale = "Task: MarketplaceDetailTask ContentIdentifier=YOUR_MARKETPLACE_APP_ID, ContentType=Applications";

        /// <summary>
        /// Returns only the log entries that this one tap added, by skipping the count taken before
        /// it. Each assertion therefore also shows that nothing else was launched.
        /// </summary>
        private static List<string> Press(string button)
        {
            int before = Device.Log.Count;
            Device.Tap(Device.Find<Button>(button));
            return Device.Log.Skip(before).ToList();
        }

        [Fact]
        public void MainAboutAndTrialPagesOpenTheirTasksAndPages()
        {
            StartApp();
            Assert.Equal(new[] { "Task: EmailComposeTask To=feedback@collage.example, Subject=Tap Collage feedback, Body=Give your feedback or ask your question here." }, Press("SendEmailButton"));
            Assert.Equal(new[] { Detail }, Press("BuyInMarketplaceButton"));
            Assert.Equal(new[] { "Event: TwitterButtonClicked", "Task: WebBrowserTask Uri=" + Settings.TwitterUrl }, Press("TwitterButton"));
            Assert.Equal(new[] { "Task: WebBrowserTask Uri=" + Settings.TapCollageComUrl }, Press("TryWebAppButton"));
            Assert.Equal(new[] { OnSale }, Press("TryAppsOnSaleButton"));

            Assert.Equal(new[] { "Event: AboutButtonClicked" }, Press("AboutButton"));
            Assert.IsType<About>(Device.Page);
            Assert.Equal(new[] { OnSale }, Press("TryAppsOnSaleButton"));
            // App-bar button 1 opens the About website. Because CanGoBack stays true afterwards,
            // button 0 reaches MainPage by navigating forward, not by going back.
            Device.AppBarButton(1);
            Assert.Equal("Task: WebBrowserTask URL=" + Settings.AboutWebsite, Device.Log.Last());
            Device.AppBarButton(0);
            Assert.IsType<MainPage>(Device.Page);
            Assert.True(Device.Frame.CanGoBack);

            // The trial page is opened directly, since no tapped button here leads to it.
            Device.Frame.Navigate(new Uri("/TrialInfo.xaml", UriKind.Relative));
            Assert.Equal(new[] { Detail }, Press("MarketplaceButton"));
        }

        [Fact]
        public void AlbumsAreOrderedByName()
        {
            var albums = new List<Album> { new Album { Name = "Summer" }, new Album { Name = "Autumn" }, new Album { Name = "Spring" } };
            // The comparer orders by Name ascending, so the three unsorted names come out
            // alphabetically.
            albums.Sort(new AlbumNameComparer());
            Assert.Equal(new[] { "Autumn", "Spring", "Summer" }, albums.Select(a => a.Name));
        }
    }
}
