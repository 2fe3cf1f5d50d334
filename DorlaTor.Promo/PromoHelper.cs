/*
 * Static state that fetches, caches and serves the promo and its image. SetAppName points
 * DownloadUri at an app-specific XML file. DownloadLatestPromoAsync fetches that file, stamps
 * LastDownloadTime, saves it under the Promo folder and then calls DownloadImage. DownloadImage
 * loads the promo's ImageUrl into a BitmapImage. When the image opens, it is re-encoded as JPEG,
 * saved at PromoImagePath, and ImageDownloaded is raised. CurrentPromo rereads the saved XML on
 * every access, so the file, not memory, holds the current promo.
 */
using System;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using System.IO.IsolatedStorage;
using System.IO;

namespace DorlaTor.Promo
{
    public static class PromoHelper
    {
        public static string PromoImagePath { get { return ImagePath; } }
        /// <summary>
        /// The path has no extension; the bytes stored there are JPEG.
        /// </summary>
        private const string ImagePath = @"\Promo\PromoImage";
        private const string FolderPath = @"\Promo";
        private const string PromoFilePath = @"\Promo\Promo.xml";

        /// <summary>
        /// Used until SetAppName replaces it.
        /// </summary>
        private static string DownloadUri = @"http://apppromo.example/app-promo/promo.xml";

        public static event EventHandler<ImageDownloadedEventArgs> ImageDownloaded;

        /// <summary>
        /// A new bitmap is stored here on each DownloadImage call, and the field keeps it
        /// referenced while it loads.
        /// </summary>
        public static BitmapImage _image;
        public static Image _ImageControl;
        public static Image ImageControl { get { return _ImageControl; } set { _ImageControl = value; } }

        public static void SetAppName(string name)
        {
            // For example, the name "MyApp" gives .../app-promo/MyApp.xml. The name is inserted
            // without escaping.
            DownloadUri = @"http://apppromo.example/app-promo/" + name + ".xml";
        }

        public static void DownloadLatestPromoAsync()
        {            
            // A new WebClient is created on each call, so overlapping calls each save their result
            // and start an image download.
            WebClient webClient = new WebClient();
            webClient.DownloadStringCompleted += new DownloadStringCompletedEventHandler(webClient_DownloadStringCompleted);
            webClient.DownloadStringAsync(new Uri(DownloadUri));
        }

        public static Promo CurrentPromo
        {
            get
            {
                // Stays null when the file is missing or when reading or parsing fails.
                Promo promo = null;
                try
                {
                    var store = IsolatedStorageFile.GetUserStoreForApplication();
                    if (!store.DirectoryExists(FolderPath))
                    {
                        store.CreateDirectory(FolderPath);
                    }
                    if (store.FileExists(PromoFilePath))
                    {
                        using (var fileStream = store.OpenFile(PromoFilePath, FileMode.Open))
                        {
                            promo = Promo.FromXml(XElement.Load(fileStream));
                            fileStream.Close();
                        }
                    }
                }
                catch (Exception)
                {

                }
                return promo;
            }
        }

        static void webClient_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            try
            {
                // A failed or empty response leaves the previously saved promo untouched.
                if (e.Error == null && !String.IsNullOrEmpty(e.Result))
                {
                    var store = IsolatedStorageFile.GetUserStoreForApplication();
                    if (!store.DirectoryExists(FolderPath))
                    {
                        store.CreateDirectory(FolderPath);
                    }
                    if (store.FileExists(PromoFilePath))
                    {
                        // Parsing happens after this delete, so a response that is not valid XML
                        // leaves no saved promo.
                        store.DeleteFile(PromoFilePath);
                    }
                    var promo = Promo.FromXml(XElement.Parse(e.Result));
                    // Any LastDownloadTime in the downloaded XML is replaced with the local time
                    // of saving, which DisplayPromo compares with ExpirationHours.
                    promo.LastDownloadTime = DateTime.Now;
                    var fileStream = store.CreateFile(PromoFilePath);
                    promo.ToXml().Save(fileStream);
                    fileStream.Close();

                    // This must come after the file is saved, because DownloadImage reads the
                    // promo back through CurrentPromo.
                    DownloadImage();
                }
            }
            catch (Exception)
            {

            }
        }

        public static void DownloadImage()
        {
            Promo promo = CurrentPromo;

            if (promo != null && !String.IsNullOrEmpty(promo.ImageUrl))
            {
                _image = new BitmapImage();
                // The handlers are attached before UriSource is set so the open or fail events are
                // not missed.
                _image.ImageOpened += new EventHandler<RoutedEventArgs>(image_ImageOpened);
                _image.ImageFailed += new EventHandler<ExceptionRoutedEventArgs>(_image_ImageFailed);
                _image.UriSource = new Uri(promo.ImageUrl);
                // When a control has been registered, the banner shows the loading bitmap
                // directly, without waiting for the saved file.
                if (ImageControl != null)
                    ImageControl.Source = _image;
            }
        }

        static void _image_ImageFailed(object sender, ExceptionRoutedEventArgs e)
        {
            
        }

        static void image_ImageOpened(object sender, RoutedEventArgs e)
        {
            // The sender is the _image bitmap, which has now loaded its pixels and can be encoded.
            BitmapImage image = (BitmapImage)sender;

            // Save to isolated storage
            var store = IsolatedStorageFile.GetUserStoreForApplication();
            if (!store.DirectoryExists(FolderPath))
            {
                store.CreateDirectory(FolderPath);
            }
            if (store.FileExists(PromoImagePath))
            {
                store.DeleteFile(PromoImagePath);
            }
            // Re-encoding stores JPEG whatever format was downloaded, at the bitmap's pixel size.
            byte[] jpegData = image.ConvertToBytes();
            var fileStream = store.CreateFile(PromoImagePath);
            fileStream.Write(jpegData, 0, jpegData.Length);           
            fileStream.Close();

            RaiseImageDownloaded(PromoImagePath);
        }

        public static void RaiseImageDownloaded(string imagePath)
        {
            EventHandler<ImageDownloadedEventArgs> handler = ImageDownloaded;
            if (handler != null)
            {
                // The sender is null because the class is static; handlers use ImageFilePath.
                handler(null, new ImageDownloadedEventArgs() { ImageFilePath = imagePath });
            }
        }

        
    }

    /// <summary>
    /// Carries the isolated-storage path of the saved banner image to ImageDownloaded handlers.
    /// </summary>
    public class ImageDownloadedEventArgs : EventArgs
    {
        public string ImageFilePath { get; set; }

        public ImageDownloadedEventArgs()
            : base()
        {
            
        }
    }
}
