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

            // Asks for the ten newest collages starting from the first.
            svc.GetNewestCollagesAsync(new GeneralService.GetNewestCollagesRequest() { Token = Settings.ServiceToken, Skip = 0, Take = 10 });
        }

        /// <summary>
        /// The list is cleared before reading the result, so on error or an empty result the box
        /// ends up empty.
        /// </summary>
        void svc_GetNewestCollagesCompleted(object sender, GeneralService.GetNewestCollagesCompletedEventArgs e)
        {
            NewestResultsListBox.Items.Clear();

            if (e.Error == null && e.Result.Articles.Count > 0)
            {
                foreach (var article in e.Result.Articles)
                {
                    var newListBoxItem = new ListBoxItem() { Tag = article.Id };
                    // Thumbnail URL is the configured prefix plus the article id and "-small.jpg".
                    BitmapImage bmp = new BitmapImage() { UriSource = new Uri(Settings.ImageUrlPrefix + article.Id.ToString() + "-small.jpg") };
                    Image i = new Image();


                    BitmapImage bmp2 = new BitmapImage() { UriSource = new Uri("http://graph.facebook.com/" + article.FacebookId + "/picture?type=square") };
                    Image i2 = new Image();

                    // Each entry is a three-row grid: collage image, title, then a nested grid
                    // with a 50-pixel avatar column and the user name filling the rest.
                    Grid g = new Grid() { Margin = new Thickness(0, 24, 0, 0) };

                    Grid g2 = new Grid() { Margin = new Thickness(0, 2, 0, 0) };

                    TextBlock t = new TextBlock() { Text = article.Title };
                    TextBlock n = new TextBlock() { Text = article.UserName, VerticalAlignment = System.Windows.VerticalAlignment.Center, Margin = new Thickness(4, 0, 0, 0) };

                    i.Stretch = System.Windows.Media.Stretch.Uniform;
                    i.Width = 410;
                    i.Height = 230;
                    i.Source = bmp;

                    i2.Stretch = Stretch.Uniform;
                    i2.Width = 50;
                    i2.Height = 50;
                    i2.Source = bmp2;

                    g.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                    g.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                    g.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

                    Grid.SetRow(i, 0);
                    Grid.SetRow(t, 1);
                    Grid.SetRow(g2, 2);

                    g.Children.Add(i);
                    g.Children.Add(t);
                    g.Children.Add(g2);

                    g2.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(50,GridUnitType.Pixel) });
                    g2.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1,GridUnitType.Star) });

                    

                    Grid.SetColumn(i2, 0);
                    Grid.SetColumn(n, 1);

                    g2.Children.Add(i2);

                    g2.Children.Add(n);
                    
                    newListBoxItem.Content = g;
                    NewestResultsListBox.Items.Add(newListBoxItem);
                }
            }

            // The client is closed after each response; a fresh one is created on every page load.
            svc.CloseAsync();
        }

        private void NewestResultsListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0)
            {
                var lbi = e.AddedItems[0];

                // Tag holds the article Guid set when the list was built; the cast assumes every
                // item came from that builder.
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
