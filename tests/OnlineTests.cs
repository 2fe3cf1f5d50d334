/*
 * Cover the parts of the app that talk to the servers PhoneTest runs as the proxy: social sign-in,
 * posting a collage to the web service and to the photo album, and listing the newest collages.
 * The tests act through Device and wait for asynchronous results with Until. They then compare
 * what the server recorded in Data (requests, tokens, collages, photos, actions) with the app's
 * Settings. Both posting paths are run on the trial licence, where they lead to the trial page,
 * and then paid.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using PhoneStandIn;
using Servers;
using SkiaSharp;
using SnapAndTapCollage.GeneralService;
using Xunit;

namespace SnapAndTapCollage.Tests
{
    public class OnlineTests : PhoneTest
    {
        /// <summary>
        /// Taps sign-in and waits until the profile picture shows, which marks the end of the
        /// sign-in.
        /// </summary>
        private static void SignIn()
        {
            Device.Tap(Device.Find<Button>("SignInButton"));
            Until(() => Device.Find<Image>("FbImage").Visibility == Visibility.Visible, "the sign-in");
        }

        /// <summary>
        /// Returns the single descendant of type T under root. Single throws if there are none or
        /// several.
        /// </summary>
        private static T Only<T>(UIElement root) where T : UIElement { return Device.Descendants(root).OfType<T>().Single(); }

        [Fact]
        public void SignInReadsTheProfileBackClosesTheBrowserAndARefusalIsShown()
        {
            StartApp();
            SignIn();
            // The browser's sign-in request reached the server through the proxy and is recorded
            // exactly as sent.
            Assert.Contains(Data.Requests, r => r == "GET www.facebook.com/dialog/oauth?client_id=YOUR_FACEBOOK_APP_ID&redirect_uri=http%3A%2F%2Fwww.facebook.com%2Fconnect%2Flogin_success.html&response_type=token&display=touch&scope=publish_stream");
            // The stored token is the one token the server issued.
            Assert.Equal(Data.Tokens.Keys.Single(), Settings.FBAccessToken);
            Assert.Equal(("Ada Example", "100001", "Ada", "Example"), (Settings.FBName, Settings.FBID, Settings.FBFirstName, Settings.FBLastName));
            Assert.Equal((Visibility.Collapsed, Visibility.Visible), (Device.Find<Button>("SignInButton").Visibility, Device.Find<Button>("SignOutButton").Visibility));
            Assert.Equal("http://graph.facebook.com/100001/picture?type=square", ((BitmapImage)Device.Find<Image>("FbImage").Source).UriSource.ToString());

            Device.Tap(Device.Find<Button>("SignOutButton"));
            // Signing out leaves an empty string as the token, not null.
            Assert.Equal("", Settings.FBAccessToken);
            Assert.Equal((Visibility.Visible, Visibility.Collapsed), (Device.Find<Button>("SignInButton").Visibility, Device.Find<Image>("FbImage").Visibility));

            Device.Tap(Device.Find<Button>("SignInButton"));
            // Going back while the sign-in browser is open stays on MainPage and removes the
            // browser from its grid.
            Assert.True(Device.Back());
            Assert.IsType<MainPage>(Device.Page);
            Assert.Empty(Device.Find<Grid>("FacebookLoginGrid").Children);

            // With sign-in refused, the server's error and description reach a message box, and no
            // token is kept.
            Data.RefuseSignIn = true;
            Device.Tap(Device.Find<Button>("SignInButton"));
            Until(() => Device.Log.Contains("MessageBox: user_denied The user denied your request."), "the refusal");
            Assert.Equal("", Settings.FBAccessToken);
        }

        [Fact]
        public void PostingToTheWebSendsTheResizedCollageAndLinksToIt()
        {
            StartApp();
            SignIn();
            OpenEditor("Big Middle");
            Device.PickedPhoto = Photo(1200, 900);
            Device.Tap(Frame("Bottom Left"));
            Device.AppBarButton(2);
            Assert.Equal("Ada Example", Device.Find<TextBlock>("FbName").Text);
            Device.Tap(Device.Find<Button>("CancelButton"));
            Assert.Equal(Visibility.Collapsed, Device.Find<Grid>("PostFormGrid").Visibility);
            Device.AppBarButton(2);
            // On the trial licence, posting leads to the trial page and the server receives no
            // collage.
            Device.Tap(Device.Find<Button>("PostNowButton"));
            Assert.IsType<TrialInfo>(Device.Page);
            Assert.Empty(Data.Collages);

            SetPaid(true);
            Device.Back();
            Device.AppBarButton(2);
            Device.Type(Device.Find<TextBox>("TitleTextBox"), "Sunny day");
            Device.Enter(Device.Find<TextBox>("TitleTextBox"));
            Until(() => Device.Find<HyperlinkButton>("SeeOnWebHyperlinkButton").Visibility == Visibility.Visible, "the post");
            Collage posted = Data.Collages.Single();
            Assert.Equal((Settings.ServiceToken, "100001", "Ada Example", "Sunny day"), (posted.Token, posted.UserId, posted.UserName, posted.Title));
            // The 1200 by 900 collage arrives as 1024 by 768: the width becomes 1024 and the 4:3
            // shape is kept, since 900 × 1024/1200 = 768.
            using (var jpeg = SKBitmap.Decode(posted.Image)) Assert.Equal((1024, 768), (jpeg.Width, jpeg.Height));
            Assert.Equal(posted.Id.ToString(), Settings.LastPostedCollageId);
            Assert.Equal("Successfully posted to TapCollage.com.", Device.Find<TextBlock>("PageTitle").Text);
            Device.Tap(Device.Find<HyperlinkButton>("SeeOnWebHyperlinkButton"));
            Assert.Equal("Task: WebBrowserTask Uri=http://www.tapcollage.example/en-us/" + posted.Id, Device.Log.Last());

            // A second user's collage shows that the name query filters: only the signed-in user's
            // post comes back, with its ID, title and user ID.
            Data.Collages.Add(new Collage { Id = Guid.NewGuid(), UserName = "Ben Sample", Title = "Other", UserId = "100002" });
            GetCollagesByNameResponse byName = null;
            var client = new GeneralServiceClient();
            client.GetCollagesByNameCompleted += (s, e) => byName = e.Result;
            client.GetCollagesByNameAsync(new GetCollagesByNameRequest { Token = Settings.ServiceToken, Name = "Ada Example", Skip = 0, Take = 10 });
            Until(() => byName != null, "the collages by name");
            Assert.Equal(new[] { (posted.Id, "Sunny day", "100001") }, byName.Articles.Select(a => (a.Id, a.Title, a.FacebookId)));
        }

        [Fact]
        public void TheViewerListsTheTenNewestAndOpensTheChosenOne()
        {
            byte[] image = File.ReadAllBytes(Photo(40, 30));
            // The twelve collages alternate owners: even i belongs to 100001 and odd i to 100002.
            for (int i = 0; i < 12; i++)
            {
                string user = i % 2 == 0 ? "100001" : "100002";
                Data.Collages.Add(new Collage { Id = Guid.NewGuid(), Title = "Collage " + i, UserId = user, UserName = "User " + user, Image = image });
            }
            StartApp();
            Device.Tap(Device.Find<Button>("SocialViewButton"));
            ListBox list = Device.Find<ListBox>("NewestResultsListBox");
            Until(() => list.Items.Count == 10, "the newest collages");

            // The list is newest first. Data.Collages[11] is the last one added, with odd i and so
            // owner 100002, and it leads. The ten items then run down to Collage 2 at index 9.
            var first = (ListBoxItem)list.Items[0];
            Collage newest = Data.Collages[11];
            Assert.Equal(newest.Id, first.Tag);
            var pictures = Device.Descendants(first).OfType<Image>().Select(i => ((BitmapImage)i.Source).UriSource.ToString());
            Assert.Equal(new[] { Settings.ImageUrlPrefix + newest.Id + "-small.jpg", "http://graph.facebook.com/100002/picture?type=square" }, pictures);
            Assert.Equal(new[] { "Collage 11", "User 100002" }, Device.Descendants(first).OfType<TextBlock>().Select(t => t.Text));
            Assert.Equal("Collage 2", Device.Descendants((ListBoxItem)list.Items[9]).OfType<TextBlock>().First().Text);
            // The small image is fetched asynchronously; 40 is the width of the photo made for it.
            Until(() => ((BitmapImage)Device.Descendants(first).OfType<Image>().First().Source).PixelWidth == 40, "the collage image");

            Device.Tap(first);
            Assert.Equal("Task: WebBrowserTask Uri=" + Settings.ArticleUrlPrefix + newest.Id, Device.Log.Last());

            Device.Back();
            // With the server stopped, the listing fails. RunPosted runs that completion here
            // before the empty list is checked.
            Server.StopAsync().Wait();
            RunPosted(() => Device.Tap(Device.Find<Button>("SocialViewButton")));
            Assert.Empty(Device.Find<ListBox>("NewestResultsListBox").Items);
        }

        [Fact]
        public void PostingToTheAlbumUploadsTheJpegAndAnErrorAsksToTryAgain()
        {
            StartApp();
            SignIn();
            OpenEditor("Side by Side");
            Device.AppBarButton(1);
            Assert.IsType<TrialInfo>(Device.Page);
            Device.Back();

            SetPaid(true);
            Device.AppBarButton(1);
            const string posted = "Successfully posted to your personal Tap Collage photo album on Facebook.";
            Until(() => Device.Find<TextBlock>("PageTitle").Text == posted, "the album post");
            // No photo was picked, so the upload keeps the collage's unscaled 2592 by 1944 size.
            using (var jpeg = SKBitmap.Decode(Data.Photos.Values.Single())) Assert.Equal((2592, 1944), (jpeg.Width, jpeg.Height));
            Assert.Contains("Event: PictureSaved TemplateName=Side by Side TargetStorage=FacebookPhotoAlbum", Device.Log);

            ((Editor)Device.Page).PostToFacebookTimeLine(Settings.FBAccessToken, "http://www.tapcollage.example/en-us/1");
            // Calling PostToFacebookTimeLine directly must make the server record a make action by
            // user 100001 on the given link.
            Until(() => Data.Actions.Contains("100001 made http://www.tapcollage.example/en-us/1"), "the make action");

            // With the server's tokens cleared, the action behind menu item 0 must end in the
            // error title and leave the album with its one photo.
            Data.Tokens.Clear();
            Device.MenuItem(0);
            Until(() => Device.Find<TextBlock>("PageTitle").Text == "There was an error. Try again with better internet connection.", "the error");
            Assert.Single(Data.Photos);
        }
    }
}
