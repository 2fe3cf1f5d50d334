/*
 * Drives the start page. Each Loaded event fills two two-column grids with template thumbnails
 * from Settings.TemplateManager, which the constructor replaces. Tapping a thumbnail saves the
 * chosen template name to an XML file in isolated storage, deletes any saved edit file and opens
 * the editor. Facebook sign-in runs through a FacebookLogin control hosted in FacebookLoginGrid.
 * Its LoggedIn event stores the token, swaps the sign-in and sign-out buttons and requests "/me",
 * whose callback fills the profile fields and shows the picture on the UI thread. The _IsLoggingIn
 * flag links the sign-in click to the back-key handler. The other handlers log analytics events,
 * ignoring their failures, and launch browser, email or store tasks.
 */
using System;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Windows;
using Microsoft.Phone.Controls;
using System.Xml.Linq;

using System.Windows.Media.Imaging;
using System.Windows.Media;
using SnapAndTapCollage.GeneralService;
using Microsoft.Phone.Tasks;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using Facebook;


namespace SnapAndTapCollage
{
    public partial class MainPage : PhoneApplicationPage
    {
        /// <summary>
        /// The login control currently hosted in FacebookLoginGrid; each sign-in click replaces it
        /// with a new instance.
        /// </summary>
        private FacebookLogin _FacebookLogin;
        /// <summary>
        /// Set by the sign-in click and cleared by LoggedIn or by a Back press;
        /// PhoneApplicationPage_BackKeyPress reads it to decide whether to cancel leaving the page.
        /// </summary>
        private bool _IsLoggingIn;

        // Constructor
        public MainPage()
        {
            InitializeComponent();
            // Each new instance of this page replaces the shared Settings.TemplateManager, and
            // both render methods read their template lists from it.
            Settings.TemplateManager = new MemoryTemplateManager();
        }

        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            // Both grids are rebuilt on every Loaded event; each method clears its rows and
            // thumbnails first, so returning to the page does not stack extra ones.
            RenderTemplatesList1();
            RenderTemplatesList2();
            // The promo control gets the application name from Settings; clicks on its banner
            // arrive in promoControl1_BannerClicked.
            promoControl1.DisplayPromo(Settings.AppName);
        }

        private void _FacebookLogin_LoggedIn(object sender, LoggedInEventArgs e)
        {
            // Cleared first so that a later Back press leaves the page normally rather than trying
            // to dismiss the login UI.
            _IsLoggingIn = false;

            // The token is stored before the client is built from it; SignOutButton_Click later
            // blanks this same setting.
            Settings.FBAccessToken = e.AccessToken;
            SignInButton.Visibility = System.Windows.Visibility.Collapsed;
            SignOutButton.Visibility = System.Windows.Visibility.Visible;
            var fbApp = new Facebook.FacebookClient(Settings.FBAccessToken);
            // The completion handler is attached before GetAsync starts the request, so the result
            // cannot arrive with no handler.
            fbApp.GetCompleted += new EventHandler<Facebook.FacebookApiEventArgs>(fbApp_GetCompleted);

            fbApp.GetAsync("/me");

            // Analytics failures are caught and ignored so that logging can never interrupt
            // sign-in; the other handlers use the same pattern.
            try
            {
                FlurryWP7SDK.Api.LogEvent("FacebookSignedIn", new List<FlurryWP7SDK.Models.Parameter>());
            }
            catch
            {
            }
        }

        /// <summary>
        /// Each field is cast straight from the result, so a response without one of these four
        /// keys throws here and the profile image is never shown. A failed request leaves the profile
        /// as it was.
        /// </summary>
        void fbApp_GetCompleted(object sender, Facebook.FacebookApiEventArgs e)
        {
            if (e.Error != null)
            {
                return;
            }
            var profile = (Facebook.JsonObject)e.GetResultData();
            Settings.FBName = (string)profile["name"];
            Settings.FBID = (string)profile["id"];
            Settings.FBFirstName = (string)profile["first_name"];
            Settings.FBLastName = (string)profile["last_name"];

            // Controls are only touched inside ShowFacebookProfileImage, which is queued on the
            // page's Dispatcher, while this callback itself only writes Settings.
            Dispatcher.BeginInvoke(new Action(ShowFacebookProfileImage));

        }

        private void ShowFacebookProfileImage()
        {

            FbImage.Visibility = System.Windows.Visibility.Visible;
            // The picture address is built from Settings.FBID, which fbApp_GetCompleted stores
            // just before queuing this method.
            FbImage.Source = new BitmapImage(new Uri("http://graph.facebook.com/" + Settings.FBID + "/picture?type=square"));
        }


        /// <summary>
        /// Lays out AvailableTemplates1 two per row. For example, five templates get columns
        /// 0,1,0,1,0 and rows 0,0,1,1,2, so the grid ends with three rows of 150 px.
        /// </summary>
        private void RenderTemplatesList1()
        {
            List<Template> templates = Settings.TemplateManager.AvailableTemplates1;

            Renderer renderer = new Renderer();

            //generate templates from our saved settings
            int column = 0;
            int row = 0;
            // Rows and children are cleared before rebuilding, so the method can run on every
            // Loaded. The first row is always added, even when the list is empty.
            TemplatesGrid.RowDefinitions.Clear();
            TemplatesGrid.Children.Clear();
            TemplatesGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(150) });

            if (templates.Count > 0)
            {
                foreach (Template t in templates)
                {
                    //1 thumbnail template
                    System.Windows.Controls.Canvas canvas = renderer.Render(t, true, 3);

                    // The Viewbox scales the rendered canvas uniformly into 173 by 173. Its Tag
                    // carries the template name, which viewBox_MouseLeftButtonUp reads back.
                    Viewbox viewBox = new Viewbox()
                    {
                        Child = canvas,
                        Width = 173,
                        Height = 173,
                        Stretch = System.Windows.Media.Stretch.Uniform,
                        Tag = t.Name
                    };

                    viewBox.MouseLeftButtonUp += new MouseButtonEventHandler(viewBox_MouseLeftButtonUp);

                    // A new row is added only when a third item arrives, so an even count never
                    // leaves an empty trailing row.
                    if (column == 2)
                    {
                        TemplatesGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(150) });
                        row++;
                        column = 0;
                    }

                    Grid.SetRow(viewBox, row);
                    Grid.SetColumn(viewBox, column);

                    TemplatesGrid.Children.Add(viewBox);
                    column++;
                }
            }
        }


        /// <summary>
        /// Same layout as RenderTemplatesList1, but for AvailableTemplates2 and TemplatesGrid2;
        /// thumbnails in both grids share one tap handler.
        /// </summary>
        private void RenderTemplatesList2()
        {

            List<Template> templates = Settings.TemplateManager.AvailableTemplates2;


            Renderer renderer = new Renderer();

            //generate templates from our saved settings
            int column = 0;
            int row = 0;
            TemplatesGrid2.RowDefinitions.Clear();
            TemplatesGrid2.Children.Clear();
            TemplatesGrid2.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(150) });

            if (templates.Count > 0)
            {
                foreach (Template t in templates)
                {
                    System.Windows.Controls.Canvas canvas = renderer.Render(t, true, 3);

                    Viewbox viewBox = new Viewbox()
                    {
                        Child = canvas,
                        Width = 173,
                        Height = 173,
                        Stretch = System.Windows.Media.Stretch.Uniform,
                        Tag = t.Name
                    };

                    viewBox.MouseLeftButtonUp += new MouseButtonEventHandler(viewBox_MouseLeftButtonUp);

                    if (column == 2)
                    {
                        TemplatesGrid2.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(150) });
                        row++;
                        column = 0;
                    }

                    Grid.SetRow(viewBox, row);
                    Grid.SetColumn(viewBox, column);

                    TemplatesGrid2.Children.Add(viewBox);
                    column++;
                }
            }
        }

        void viewBox_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Tag was set to the template name by both render methods, so this recovers which
            // template was tapped.
            Settings.SelectedTemplateName = ((Viewbox)sender).Tag.ToString();

            try
            {
                FlurryWP7SDK.Api.LogEvent("TemplateSelected", new List<FlurryWP7SDK.Models.Parameter>() { new FlurryWP7SDK.Models.Parameter("TemplateName", Settings.SelectedTemplateName) });
            }
            catch
            {
            }

            // Get the store for the application.    
            IsolatedStorageFile isoStore = IsolatedStorageFile.GetUserStoreForApplication();
            // Create a file.
            IsolatedStorageFileStream isoStream = isoStore.CreateFile(Settings.SettingsFilePath);

            XDocument document = new XDocument(new XElement("Settings", new XElement("SelectedTemplate", Settings.SelectedTemplateName)));
            document.Save(isoStream);
            // The stream is closed before navigating, so the settings document is fully written
            // when the editor page opens.
            isoStream.Close();

            // Removing EditedFile.xml means no earlier edit is left in storage when Editor.xaml
            // opens for the new template.
            if (isoStore.FileExists("EditedFile.xml")) { isoStore.DeleteFile("EditedFile.xml"); }

            NavigationService.Navigate(new Uri("/Editor.xaml", UriKind.Relative));
        }

        private void AboutButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                FlurryWP7SDK.Api.LogEvent("AboutButtonClicked", new List<FlurryWP7SDK.Models.Parameter>());
            }
            catch
            {
            }
            NavigationService.Navigate(new Uri("/About.xaml", UriKind.Relative));
        }

        private void SendEmailButton_Click(object sender, RoutedEventArgs e)
        {
            //task to launch and send a pre-composed email

            EmailComposeTask emailComposeTask = new EmailComposeTask();

            emailComposeTask.To = "feedback@collage.example";
            emailComposeTask.Subject = "Tap Collage feedback";
            emailComposeTask.Body = "Give your feedback or ask your question here.";

            emailComposeTask.Show();

        }

        private void BuyInMarketplaceButton_Click(object sender, RoutedEventArgs e)
        {
            // Get a reference to the MarketplaceDetailTask
            var marketplaceDetailTask = new MarketplaceDetailTask();

            // Set whether you want to use the Zune Marketplace or Windows Phone Store
            marketplaceDetailTask.ContentType = MarketplaceContentType.Applications;

            // To show your app's detail page, leave the ContentIdentifier property blank
            marketplaceDetailTask.ContentIdentifier = null;

            // A Show failure here is caught and ignored, whereas the same call in
            // TryAppsOnSaleButton_Click is not wrapped.
            try
            {
                // Display the detail page for your app in the Windows Phone Store
                marketplaceDetailTask.Show();

            }
            catch
            {
            }
        }

        private void TwitterButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                FlurryWP7SDK.Api.LogEvent("TwitterButtonClicked", new List<FlurryWP7SDK.Models.Parameter>());
            }
            catch
            {
            }
            // Constructing the Uri throws if Settings.TwitterUrl is null or not a valid absolute
            // address, and that exception is not caught here.
            WebBrowserTask browser = new WebBrowserTask() { Uri = new Uri(Settings.TwitterUrl) };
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

        private void TryWebAppButton_Click(object sender, RoutedEventArgs e)
        {
            WebBrowserTask browser = new WebBrowserTask() { Uri = new Uri(Settings.TapCollageComUrl) };
            browser.Show();
        }

        /// <summary>
        /// The flag is set before the login control is created, so a Back press during login is
        /// handled by PhoneApplicationPage_BackKeyPress.
        /// </summary>
        private void SignInButton_Click(object sender, RoutedEventArgs e)
        {
            _IsLoggingIn = true;
            // Each click builds a new login control inside FacebookLoginGrid and replaces the
            // reference held in _FacebookLogin.
            _FacebookLogin = new FacebookLogin(FacebookLoginGrid);
            _FacebookLogin.LoggedIn += new EventHandler<LoggedInEventArgs>(_FacebookLogin_LoggedIn);
            try
            {
                FlurryWP7SDK.Api.LogEvent("FacebookSignInButtonClicked", new List<FlurryWP7SDK.Models.Parameter>());
            }
            catch
            {
            }
        }

        private void SignOutButton_Click(object sender, RoutedEventArgs e)
        {
            // Sign-out only blanks the token and flips visibility; FBName, FBID and the other
            // profile fields stay in Settings.
            Settings.FBAccessToken = string.Empty;
            SignInButton.Visibility = System.Windows.Visibility.Visible;
            SignOutButton.Visibility = System.Windows.Visibility.Collapsed;
            FbImage.Visibility = System.Windows.Visibility.Collapsed;
            try
            {
                FlurryWP7SDK.Api.LogEvent("FacebookSignOutButtonClicked", new List<FlurryWP7SDK.Models.Parameter>());
            }
            catch
            {
            }
        }

        private void SocialViewButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                // Navigation exceptions are swallowed, so a failed navigation leaves the user on
                // this page with no message.
                this.NavigationService.Navigate(new Uri("/OnlineViewerPage.xaml", UriKind.Relative));

            }
            catch
            {
            }
        }

        private void PhoneApplicationPage_BackKeyPress(object sender, CancelEventArgs e)
        {
            // While a login is in progress, Back removes the hosted login UI and cancels the page
            // navigation. Otherwise Back is left to behave as usual.
            if (_IsLoggingIn)
            {
                FacebookLoginGrid.Children.Clear();

                _IsLoggingIn = false;
                e.Cancel = true;
            }

        }

        private void PromoImage_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            
        }

        private void promoControl1_BannerClicked(object sender, EventArgs e)
        {
            try
            {
                // If Target is null, ToString throws inside the try, and the catch swallows it
                // along with any logging failure.
                FlurryWP7SDK.Api.LogEvent("PromoBannerButtonClicked", new List<FlurryWP7SDK.Models.Parameter>() { new FlurryWP7SDK.Models.Parameter("Target", promoControl1.Target.ToString()) });
            }
            catch
            {
            }
        }

    }
}
