/*
 * A photo-collage editor page. On load it finds the selected template, either by the name stored
 * in settings or from a saved edit file, and renders it into the viewbox. Mouse-up on a slot fills
 * it from the photo chooser. A hold on the slot last pressed enters a move-and-rotate mode, and
 * the next tap leaves that mode and writes the template to EditedFile.xml. Four commands export
 * the rendered collage as a JPEG: they save it to the Pictures hub, post it to the collage web
 * service, post it to a Facebook album, and log an analytics event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Phone.Controls;
using System.IO.IsolatedStorage;
using System.IO;
using System.Xml.Linq;
using System.Linq;
using System.Windows.Media.Imaging;
using Microsoft.Phone.Tasks;
using Microsoft.Xna.Framework.Media;
using System.Windows.Resources;
using Facebook;
using System.Collections.Generic;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using FlurryWP7SDK.Models;
using SnapAndTapCollage.GeneralService;
using Microsoft.Phone.Shell;
using System.ComponentModel;
using FlurryWP7SDK;
namespace SnapAndTapCollage
{
    public partial class Editor : PhoneApplicationPage
    {
        /// <summary>
        /// The template being edited. It is found by name on load and replaced by the parsed
        /// EditedFile.xml when that file exists. It stays null when neither yields a template.
        /// </summary>
        Template _Template = null;
        /// <summary>
        /// Created on the first save click and reused afterwards. Each tick stops it, so one click
        /// saves once.
        /// </summary>
        DispatcherTimer _Timer = null;
        /// <summary>
        /// The image last pressed, set by the mouse-down handler. It is null when the background is
        /// pressed and after a tap gesture, and only a non-null value can be held, dragged or
        /// rotated.
        /// </summary>
        TemplateImage _SelectedTemplateImage = null;
        /// <summary>
        /// True from a hold on a selected image until the next tap. While it is true, mouse-up does
        /// not open the photo chooser.
        /// </summary>
        bool _MovingAndRotatingMode = false;

        public Editor()
        {
            InitializeComponent();
            
        }

        /// <summary>
        /// Starts the intro animations and enables the album and post buttons only when there is a
        /// Facebook access token. It then loads the template, and any failure sends the user back
        /// to MainPage.
        /// </summary>
        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            myStoryboard.Begin();
            fingerPressDisplayStoryboard.Begin();
            // The indexes follow the order of the application bar buttons in the page markup, so
            // reordering those buttons changes which ones are gated here.
            ApplicationBarIconButton albumBtn = (ApplicationBarIconButton)ApplicationBar.Buttons[1];
            ApplicationBarIconButton postBtn = (ApplicationBarIconButton)ApplicationBar.Buttons[2];
            albumBtn.IsEnabled = !String.IsNullOrEmpty(Settings.FBAccessToken);
            postBtn.IsEnabled = !String.IsNullOrEmpty(Settings.FBAccessToken);
            

            try
            {
                //Try to read the file from the isolated storage.
                IsolatedStorageFile isolatedStorage = IsolatedStorageFile.GetUserStoreForApplication();


                // With no selected name in memory, the name is read from the settings file. If
                // that file or its Settings/SelectedTemplate element is missing, the exception
                // lands in the catch below and the user goes back to MainPage.
                if (String.IsNullOrEmpty(Settings.SelectedTemplateName))
                {
                    using (IsolatedStorageFileStream fileStream = isolatedStorage.OpenFile(Settings.SettingsFilePath, FileMode.Open))
                    {
                        XDocument document = XDocument.Load(fileStream);
                        Settings.SelectedTemplateName =
                            document
                            .Elements("Settings").ElementAt(0)
                            .Elements("SelectedTemplate").ElementAt(0)
                            .Value;
                        // The document is written over the file, not after what was read.
                        fileStream.SetLength(0);
                        // This saves the same document that was just read, so the file's content
                        // is unchanged.
                        document.Save(fileStream);
                        fileStream.Close();
                    }
                }

                // This return also skips the EditedFile.xml check below, so a saved edit is never
                // loaded without a selected template name.
                if (String.IsNullOrEmpty(Settings.SelectedTemplateName))
                {
                    NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.RelativeOrAbsolute));
                    return;
                }
                else
                {
                    Settings.TemplateManager = new MemoryTemplateManager();

                    // Both lists are scanned fully and later matches overwrite earlier ones. A
                    // name that appears in both lists resolves to the AvailableTemplates2 entry.
                    foreach (Template item in Settings.TemplateManager.AvailableTemplates1)
                    {
                        if (item.Name == Settings.SelectedTemplateName)
                        {
                            _Template = item;
                        }
                    }
                    foreach (Template item in Settings.TemplateManager.AvailableTemplates2)
                    {
                        if (item.Name == Settings.SelectedTemplateName)
                        {
                            _Template = item;
                        }
                    }

                    if (_Template != null)
                    {
                        Render(true);
                    }
                }
                            
                // A saved edit replaces the template just found by name, so moved, rotated or
                // filled slots survive leaving the page. The second Render draws the parsed
                // template over the first.
                if (isolatedStorage.FileExists("EditedFile.xml"))
                {

                    using (IsolatedStorageFileStream fileStream = isolatedStorage.OpenFile("EditedFile.xml", FileMode.Open))
                    {
                        XDocument document = XDocument.Load(fileStream);
                        _Template = Template.Parse(document.Element("Template"));
                        fileStream.Close();
                    }
                    Render(true);
                }
            }
            catch (Exception)
            {
                NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.RelativeOrAbsolute));
            }
        }

        /// <summary>
        /// Builds a Renderer wired to this page's mouse handlers and the current selection, then
        /// puts the returned canvas into the viewbox. Every call in this file passes true for
        /// showBorder. If rendering throws, the page goes back to MainPage.
        /// </summary>
        private void Render(bool showBorder)
        {
            try
            {
                Renderer renderer = new Renderer()
                {
                    MouseButtonUpEventHandlerDelegate = Image_MouseButtonUpEventHandler,
                    MouseButtonDownEventHandlerDelegate = Image_MouseButtonDownEventHandler,
                    SelectedImage = _SelectedTemplateImage
                };

                Canvas canvas = renderer.Render(_Template, showBorder);
                CollageViewbox.Child = canvas;
            }
            catch (Exception)
            {
                NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.RelativeOrAbsolute));
               
            }
        }

        /// <summary>
        /// Runs on mouse-down over a rendered image, before the hold and drag gestures use the
        /// selection. Each element's Tag carries its TemplateImage.
        /// </summary>
        private void Image_MouseButtonDownEventHandler(object sender, MouseButtonEventArgs e)
        {
            TemplateImage image = (TemplateImage)((FrameworkElement)sender).Tag;
            // Pressing the background clears the selection, so the background itself can never be
            // held, moved or rotated.
            if(image.Name == "Background")
            {
                _SelectedTemplateImage = null;
                return;
            }
            _SelectedTemplateImage = image;
        }

        /// <summary>
        /// Outside move mode, a mouse-up on any rendered image, including the background, opens the
        /// photo chooser with the camera allowed. Exceptions are swallowed.
        /// </summary>
        private void Image_MouseButtonUpEventHandler(object sender, MouseButtonEventArgs e)
        {


            try
            {
                if (_MovingAndRotatingMode ==false)
                {
                    // The target image is kept in Settings across the chooser, and task_Completed
                    // writes the chosen bitmap into it.
                    Settings.SelectedTemplateImage = (TemplateImage)((FrameworkElement)sender).Tag;
                    

                    PhotoChooserTask task = new PhotoChooserTask();
                    task.ShowCamera = true;
                    task.Completed += new EventHandler<PhotoResult>(task_Completed);
                    task.Show();
                }
        
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// The chosen photo fills the stored target image. The whole template is then resized to
        /// that photo's pixel size. For example, choosing a 1600 × 1200 photo makes the template
        /// 1600 × 1200.
        /// </summary>
        private void task_Completed(object sender, PhotoResult e)
        {
            if (e.TaskResult == TaskResult.OK && e.ChosenPhoto != null)
            {
                try
                {
                    BitmapImage bitmap = new BitmapImage();
                    bitmap.SetSource(e.ChosenPhoto);
                    Settings.SelectedTemplateImage.Image = bitmap;
                    _Template.SetSize(bitmap.PixelWidth, bitmap.PixelHeight);
                    // Edited templates keep their slot positions scaled by SetSize, so the slots
                    // are clamped afterwards. Errors in decoding or sizing are swallowed, and the
                    // page re-renders either way.
                    if (_Template.Edited)
                    {
                        EnsureAllImagesAreInbounds();
                    }
                }
                catch
                {
                }
                Render(true);
            }
        }

        /// <summary>
        /// Clamps every image after index 0 so that at least half of its width and height overlaps
        /// the background at index 0. For example, with an 800-wide background and a 360-wide
        /// image, Left is limited to the range −180 to 620. Nothing happens with one image or
        /// fewer.
        /// </summary>
        private void EnsureAllImagesAreInbounds()
        {
            try
            {
                if (_Template.Images.Count > 1)
                {
                    TemplateImage background = _Template.Images[0];
                    for (int i = 1; i < _Template.Images.Count; i++)
                    {
                        TemplateImage image = _Template.Images[i];

                        if (image.Left > background.Width - image.Width / 2)
                        {
                            image.Left = background.Width - image.Width / 2;
                        }
                        if (image.Top > background.Height - image.Height / 2)
                        {
                            image.Top = background.Height - image.Height / 2;
                        }
                        if (image.Left < 0.0 - image.Width / 2)
                            image.Left = 0.0 - image.Width / 2;
                        if (image.Top < 0.0 - image.Height / 2)
                            image.Top = 0.0 - image.Height / 2;

                    }
                }
            }
            catch
            {
            }
        }

        private void SaveButton_Click(object sender, EventArgs e)
        {
            // Each tick is 100 ms later, so the dispatcher can redraw this title before the
            // snapshot and save run on the UI thread.
            ApplicationTitle.Text = "Saving - Tap Collage";
            if (_Timer == null)
            {
                _Timer = new DispatcherTimer();
                _Timer.Interval = new TimeSpan(0, 0, 0, 0, 100);
                _Timer.Tick += new EventHandler(_Timer_Tick);
            }
            _Timer.Start();
        }

        void _Timer_Tick(object sender, EventArgs e)
        {
            // A new GUID is used each time, so every save is added as a new picture under a unique
            // name.
            SaveToPicturesHub(Guid.NewGuid().ToString() );
            _Timer.Stop();
        }

        private void ShowTrialInfo()
        {
            NavigationService.Navigate(new Uri("/TrialInfo.xaml", UriKind.RelativeOrAbsolute));
        }

        private void DisplayMessage(string message)
        {
            PageTitle.Text = message;
            
            
        }

        /// <summary>
        /// Trial users are sent to the trial page. Otherwise the collage is rendered to JPEG,
        /// resized to the service resolution and posted asynchronously. The result arrives in
        /// svc_PostCollageCompleted.
        /// </summary>
        private void SaveToService(string title)
        {
            if (Settings.IsTrial)
            {
                ShowTrialInfo();
                return;
            }
            PageTitle.Text = "Posting to TapCollage.com, please wait...";
            
            try
            {
                // This clears the previous id before posting, so the web link only uses an id
                // returned by this post.
                Settings.LastPostedCollageId = "";
                // This renders the current collage canvas, including any selection border, at its
                // own pixel size.
                WriteableBitmap bmp = new WriteableBitmap(CollageViewbox.Child, null);
                MemoryStream stream = new MemoryStream();
                bmp.SaveJpeg(stream, bmp.PixelWidth, bmp.PixelHeight, 0, 100);
                stream.Seek(0, SeekOrigin.Begin);
                byte[] bytes = stream.ToArray();
                stream.Close();

                bytes = ResizeAndFit(bytes);
                GeneralServiceClient svc = new GeneralServiceClient();
                svc.PostCollageCompleted += svc_PostCollageCompleted;
                svc.PostCollageAsync(new PostCollageRequest()
                {
                    Token = Settings.ServiceToken,
                    UserId = Settings.FBID,
                    UserName = Settings.FBName,
                    Title = title,
                    Category = string.Empty,
                    ImageData = bytes
                });

                //Log the completed photo.
                try
                {
                    // Analytics failures are swallowed, so they never turn a started post into an
                    // error message.
                    FlurryWP7SDK.Api.LogEvent("PictureSaved", new List<Parameter>(){
                            new Parameter("TemplateName", Settings.SelectedTemplateName),
                            new Parameter("TargetStorage", "TapCollage.com"),
                        });
                }
                catch
                {
                }
            }
            catch (Exception )
            {
                // This only reports failures that happen before the async call starts. Failures of
                // the call itself arrive in the completion handler.
                DisplayMessage("Try again with better connection. Problem connecting to the server.");
            }
        }

        public void PostToFacebookPhotoAlbum(string accessToken, byte[] bytes)
        {
            var mediaObject = new FacebookMediaObject
            {
                ContentType = "image/jpeg",
                FileName = "Tap Collage",
            }.SetValue(bytes);

            FacebookClient client = new FacebookClient(accessToken);
            client.PostCompleted += fb_PostToAlbumCompleted;
            client.PostAsync("/me/photos", new Dictionary<string, object>
            {
                {"source", mediaObject}
            });
        }

        void fb_PostToAlbumCompleted(object sender, FacebookApiEventArgs e)
        {

            // The message is set through the Dispatcher, so the UI text changes on the UI thread
            // whatever thread the client calls back on.
            Dispatcher.BeginInvoke(() =>
            {
                if (e.Error == null)
                {
                    PageTitle.Text = "Successfully posted to your personal Tap Collage photo album on Facebook.";
                    return;
                }
                else
                {
                    PageTitle.Text = "There was an error. Try again with better internet connection.";
                    return;
                }
            });
        }

        public void PostToFacebookTimeLine(string accessToken, string url)
        {
            FacebookClient client = new FacebookClient(accessToken);
            client.PostCompleted += fb_PostCompleted;
            // The url is appended to the query string exactly as given.
            client.PostAsync("/me/tapcollage:make?collage=" + url, new Dictionary<string, object>
            {
            });
        }

        void fb_PostCompleted(object sender, FacebookApiEventArgs e)
        {
            if (e.Error == null)
            {
                return;
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// The success message and the web link appear only when the service returns a non-empty
        /// id. An error shows the connection message instead.
        /// </summary>
        void svc_PostCollageCompleted(object sender, PostCollageCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                if (!string.IsNullOrEmpty(e.Result.Id))
                {
                    Settings.LastPostedCollageId = e.Result.Id;
                    this.SeeOnWebHyperlinkButton.Visibility = System.Windows.Visibility.Visible;
                    PageTitle.Text = "Successfully posted to TapCollage.com.";
                }
            }
            else
            {
                DisplayMessage("Try again with better connection. Problem connecting to the server.");
            }
        }

        /// <summary>
        /// Draws the JPEG stretched with Fill onto a white canvas of the service resolution and
        /// re-encodes it at that size. The aspect ratio is not kept: for example, an 800 × 600
        /// collage with a 640 × 640 service resolution comes out as 640 × 640, squeezed
        /// horizontally.
        /// </summary>
        private byte[] ResizeAndFit(byte[] bytes)
        {
            byte[] resizedBytes = bytes;
            Image itemToResize = new Image()
            {
                Width = Settings.ServiceResolutionWidth,
                Height = Settings.ServiceResolutionHeight,
                Stretch = Stretch.Fill
            };
            BitmapImage bm = new BitmapImage();
            bm.SetSource(new MemoryStream(bytes));
            itemToResize.Source = bm;

            Canvas holder = new Canvas();
            holder.Width = Settings.ServiceResolutionWidth;
            holder.Height = Settings.ServiceResolutionHeight;
            holder.Background = new SolidColorBrush(Colors.White);
            Canvas.SetLeft(itemToResize, 0.0);
            Canvas.SetTop(itemToResize, 0.0);
            holder.Children.Add(itemToResize);
            WriteableBitmap bmp = new WriteableBitmap(holder, null);
            MemoryStream stream = new MemoryStream();
            int w = (int)Settings.ServiceResolutionWidth;
            int h = (int)Settings.ServiceResolutionHeight;
            bmp.SaveJpeg(stream, w, h, 0, 100);
            stream.Seek(0, SeekOrigin.Begin);
            resizedBytes = stream.ToArray();
            stream.Close();
            return resizedBytes;
        }

        /// <summary>
        /// Trial users are sent to the trial page. Otherwise the rendered collage is saved as a
        /// quality-100 JPEG into the media library under the given name. The finally block resets
        /// the title that SaveButton_Click changed.
        /// </summary>
        private void SaveToPicturesHub(string filename)
        {
            if (Settings.IsTrial)
            {
                ShowTrialInfo();
                return;
            }

            try
            {

            WriteableBitmap bmp = new WriteableBitmap(CollageViewbox.Child, null);
            MemoryStream stream = new MemoryStream();
            bmp.SaveJpeg(stream, bmp.PixelWidth, bmp.PixelHeight, 0, 100);
            stream.Seek(0, SeekOrigin.Begin);
            MediaLibrary library = new MediaLibrary();
            library.SavePicture(filename, stream);
            stream.Close();

            //Log the completed photo.
            try
            {
                FlurryWP7SDK.Api.LogEvent("PictureSaved", new List<Parameter>(){
                            new Parameter("TemplateName", Settings.SelectedTemplateName),
                            new Parameter("TargetStorage", "PicturesHub"),
                        });
            }
            catch
            {
            }
            DisplayMessage("Collage saved to the Pictures hub. Go to the Pictures hub to share the picture.");
            }
            catch (Exception )
            {          	 
            DisplayMessage("There was an error. The collage was not saved to the Pictures hub.");
            }
            finally
            {
            ApplicationTitle.Text = "Tap Collage";
            }
          
        }

        /// <summary>
        /// A tap ends move mode and clears the selection. Rendering then drops the orange
        /// highlight, and saving writes the current layout to EditedFile.xml.
        /// </summary>
        private void GestureListener_Tap(object sender, Microsoft.Phone.Controls.GestureEventArgs e)
        {
            _MovingAndRotatingMode = false;
            _SelectedTemplateImage = null;
            ControlsGrid.Visibility = Visibility.Collapsed;
            Render(true);
            SaveEditedTemplate();
        }

        /// <summary>
        /// Holding only acts when mouse-down selected a non-background image. It also sets Edited,
        /// so later SetSize calls scale slot positions instead of resetting them.
        /// </summary>
        private void GestureListener_Hold(object sender, Microsoft.Phone.Controls.GestureEventArgs e)
        {
            if (_SelectedTemplateImage != null)
            {
                _MovingAndRotatingMode = true;
                ControlsGrid.Visibility = Visibility.Visible;
                _SelectedTemplateImage.BorderColor = Colors.Orange;
                _SelectedTemplateImage.BorderThickness = 16;
                _Template.Edited = true;
                Render(true);
            }
        }

        private void GestureListener_DragDelta(object sender, DragDeltaGestureEventArgs e)
        {
            if (_MovingAndRotatingMode && _SelectedTemplateImage != null)
            {
                var layer = (Canvas)CollageViewbox.Child;
                // Converts an on-screen drag to template units. For example, a canvas 1600 wide
                // shown 400 wide gives a ratio of 4, so a 10-pixel drag moves the image 40 units.
                var ratio = layer.Width / CollageViewbox.ActualWidth;
                try
                {
                    _SelectedTemplateImage.Left = _SelectedTemplateImage.Left + (e.HorizontalChange * ratio);
                    _SelectedTemplateImage.Top = _SelectedTemplateImage.Top + (e.VerticalChange * ratio);
                    Render(true);
                }
                catch
                {
                }
            }
        }

        private void GestureListener_PinchDelta(object sender, PinchGestureEventArgs e)
        {
        }

        private void RotateClockwiseButton_Click(object sender, RoutedEventArgs e)
        {
            if (_SelectedTemplateImage != null)
            {
                // There is no wrap at 360, so 345 becomes 360, and further clicks keep increasing
                // the angle.
                _SelectedTemplateImage.Rotate = _SelectedTemplateImage.Rotate + 15;
                RotateCounterClockwiseButton.IsEnabled = true;
                Render(true);
            }
            SaveEditedTemplate();
        }

        private void RotateCounterClockwiseButton_Click(object sender, RoutedEventArgs e)
        {
            if (_SelectedTemplateImage != null)
            {
                // Steps down by 15 and wraps a value of 0 or less to 345. For example, 15 becomes
                // 0, and 0 becomes 345.
                if (_SelectedTemplateImage.Rotate > 0)
                {
                    _SelectedTemplateImage.Rotate = _SelectedTemplateImage.Rotate - 15;
                    Render(true);
                }
                else
                {
                    _SelectedTemplateImage.Rotate = 345;
                    Render(true);
                }
            }
            SaveEditedTemplate();
        }

        /// <summary>
        /// EditedFile.xml is overwritten on every call and is read back on the next Loaded. With no
        /// template loaded there is nothing to write.
        /// </summary>
        private void SaveEditedTemplate()
        {
            if (_Template == null)
            {
                return;
            }
            IsolatedStorageFile isf = IsolatedStorageFile.GetUserStoreForApplication();
            string xmlString = _Template.ToXml().ToString();
            IsolatedStorageFileStream editedFile = isf.CreateFile("EditedFile.xml");
            StreamWriter sw = new StreamWriter(editedFile);
            sw.Write(xmlString);
            sw.Close();
            editedFile.Close();
        }

        private void adControl1_ErrorOccurred(object sender, Microsoft.Advertising.AdErrorEventArgs e)
        {
        }

        private void PostButton_Click(object sender, EventArgs e)
        {
            ShowPostTitleForm();
        }
        private void ShowPostTitleForm()
        {
            FbName.Text = Settings.FBName;
            // The profile picture is loaded from the Graph picture address for the stored Facebook
            // user id.
            ProfileImage.Source = new BitmapImage(new Uri("http://graph.facebook.com/" + Settings.FBID + "/picture?type=square"));
            PostFormGrid.Visibility = Visibility.Visible;
        }

        private void SeeOnWebHyperlinkButton_Click(object sender, RoutedEventArgs e)
        {
            // The link is the configured prefix followed by the id stored by the last successful
            // service post.
            WebBrowserTask task = new WebBrowserTask() { Uri = new Uri(Settings.ArticleUrlPrefix + Settings.LastPostedCollageId) };
            task.Show();
        }

        private void PostNowButton_Click(object sender, RoutedEventArgs e)
        {
            // The form closes right after the post starts. The result then appears in the page
            // title.
            SaveToService(TitleTextBox.Text);
            PostFormGrid.Visibility = Visibility.Collapsed;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            PostFormGrid.Visibility = Visibility.Collapsed;
        }

        private void fingerPressDisplayStoryboard_Completed(object sender, EventArgs e)
        {
            FingerPressDisplayGrid.Visibility = Visibility.Collapsed;
        }

        private void TitleTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                SaveToService(TitleTextBox.Text);
                PostFormGrid.Visibility = Visibility.Collapsed;
            }
        }


        private void AlbumPostButton_Click(object sender, EventArgs e)
        {
            PostToFacebookPhotoAlbum();
        }

        /// <summary>
        /// Trial users are sent to the trial page. Otherwise the rendered collage is encoded as a
        /// JPEG and passed with the stored access token to the album-posting overload. The message
        /// "Posting to Facebook." shows at once and is replaced when the post completes.
        /// </summary>
        void PostToFacebookPhotoAlbum()
        {
            if (Settings.IsTrial)
            {
                ShowTrialInfo();
                return;
            }

            try
            {
            WriteableBitmap bmp = new WriteableBitmap(CollageViewbox.Child, null);
            MemoryStream stream = new MemoryStream();
            bmp.SaveJpeg(stream, bmp.PixelWidth, bmp.PixelHeight, 0, 100);
            stream.Seek(0, SeekOrigin.Begin);
            byte[] bytes = new byte[stream.Length];
            stream.Read(bytes, 0, (int)stream.Length);
            PostToFacebookPhotoAlbum(Settings.FBAccessToken, bytes);
            try
            {
                FlurryWP7SDK.Api.LogEvent("PictureSaved", new List<Parameter>(){
                            new Parameter("TemplateName", Settings.SelectedTemplateName),
                            new Parameter("TargetStorage", "FacebookPhotoAlbum"),
                        });
            }
            catch
            {
            }
            DisplayMessage("Posting to Facebook.");
            }
            catch (Exception )
            {          	         
            DisplayMessage("There was an error. Try again with better internet connection.");
            }
            finally
            {
            ApplicationTitle.Text = "Tap Collage";
            }
           
        }

        private void PostToFacebookMenuItem_Click(object sender, EventArgs e)
        {
            PostToFacebookPhotoAlbum();
        }

    }
}
