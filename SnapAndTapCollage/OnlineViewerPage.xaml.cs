/*
 * Lists the newest shared collages. Each Loaded event creates a service client and requests the
 * first ten collages (Skip 0, Take 10) with Settings.ServiceToken. The completion handler rebuilds
 * the list box with one item per article: a collage thumbnail, its title, and a row with the
 * poster's Facebook picture and name. The client is then closed. Each item's Tag keeps the article
 * Id, which the selection handler turns into a browser address.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using System.Windows.Media.Imaging;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;

namespace SnapAndTapCollage
{
    public partial class OnlineViewerPage : PhoneApplicationPage
    {
        /// <summary>
        /// Created fresh in each Loaded handler and closed in the completion handler; the field
        /// lets the handler reach the same client instance.
        /// </summary>
        private SnapAndTapCollage.GeneralService.GeneralServiceClient svc;
        // Constructor
        public OnlineViewerPage()
        {
            InitializeComponent();
        }

        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            svc = new GeneralService.GeneralServiceClient();

            svc.GetNewestCollagesCompleted += new EventHandler<GeneralService.GetNewestCollagesCompletedEventArgs>(svc_GetNewestCollagesCompleted);

            svc.GetNewestCollagesAsync(new GeneralService.GetNewestCollagesRequest() { Token = Settings.ServiceToken, Skip = 0, Take = 10 });
        }

        void svc_GetNewestCollagesCompleted(object sender, GeneralService.GetNewestCollagesCompletedEventArgs e)
        {
            // The list is cleared before the error check, so a failed or empty response leaves the
            // list empty rather than showing stale items.
            NewestResultsListBox.Items.Clear();

            // The && short-circuit means e.Result is read only when the call reported no error.
            if (e.Error == null && e.Result.Articles.Count > 0)
            {
                foreach (var article in e.Result.Articles)
                {
                    var newListBoxItem = new ListBoxItem() { Tag = article.Id };
                    // For an article whose Id prints as X, the thumbnail address is
                    // Settings.ImageUrlPrefix followed by X and "-small.jpg".
                    BitmapImage collageBitmap = new BitmapImage() { UriSource = new Uri(Settings.ImageUrlPrefix + article.Id.ToString() + "-small.jpg") };
                    Image collageImage = new Image();


                    BitmapImage profileBitmap = new BitmapImage() { UriSource = new Uri("http://graph.facebook.com/" + article.FacebookId + "/picture?type=square") };
                    Image profileImage = new Image();

                    // The 24 px top margin separates consecutive collages. Each item stacks three
                    // auto-height rows: image, title, then the user row.
                    Grid collageGrid = new Grid() { Margin = new Thickness(0, 24, 0, 0) };

                    Grid userGrid = new Grid() { Margin = new Thickness(0, 2, 0, 0) };

                    TextBlock titleText = new TextBlock() { Text = article.Title };
                    TextBlock userNameText = new TextBlock() { Text = article.UserName, VerticalAlignment = System.Windows.VerticalAlignment.Center, Margin = new Thickness(4, 0, 0, 0) };

                    collageImage.Stretch = System.Windows.Media.Stretch.Uniform;
                    collageImage.Width = 410;
                    collageImage.Height = 230;
                    collageImage.Source = collageBitmap;

                    profileImage.Stretch = Stretch.Uniform;
                    profileImage.Width = 50;
                    profileImage.Height = 50;
                    profileImage.Source = profileBitmap;

                    collageGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                    collageGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                    collageGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

                    Grid.SetRow(collageImage, 0);
                    Grid.SetRow(titleText, 1);
                    Grid.SetRow(userGrid, 2);

                    collageGrid.Children.Add(collageImage);
                    collageGrid.Children.Add(titleText);
                    collageGrid.Children.Add(userGrid);

                    // The fixed 50 px column matches the 50 px profile picture, and the name takes
                    // the remaining width.
                    userGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(50,GridUnitType.Pixel) });
                    userGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1,GridUnitType.Star) });

                    

                    Grid.SetColumn(profileImage, 0);
                    Grid.SetColumn(userNameText, 1);

                    userGrid.Children.Add(profileImage);

                    userGrid.Children.Add(userNameText);
                    
                    newListBoxItem.Content = collageGrid;
                    NewestResultsListBox.Items.Add(newListBoxItem);
                }
            }

            // The client is closed whether or not the call succeeded, because this runs after the
            // error check in both cases.
            svc.CloseAsync();
        }

        private void NewestResultsListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // AddedItems is empty when the selection is only cleared, so nothing opens in that
            // case.
            if (e.AddedItems.Count > 0)
            {
                var lbi = e.AddedItems[0];

                // The unboxing cast needs Tag to hold a Guid, as placed there from article.Id when
                // the item was built.
                var id = (Guid)((ListBoxItem)lbi).Tag;

                WebBrowserTask browser = new WebBrowserTask() { Uri = new Uri(Settings.ArticleUrlPrefix + id.ToString()) };
                browser.Show();
            }
        }

        private void PeopleListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
    }
}
