// Stand-in of Silverlight's System.Windows.Media.Imaging: bitmaps are decoded and encoded with
// SkiaSharp; a BitmapImage with a UriSource is downloaded over HTTP once it is shown.
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Threading;
using SkiaSharp;

namespace System.Windows.Media.Imaging
{
    public class BitmapSource : ImageSource
    {
        internal SKBitmap Bitmap;
        public int PixelWidth { get { return Bitmap?.Width ?? 0; } }
        public int PixelHeight { get { return Bitmap?.Height ?? 0; } }

        public void SetSource(Stream streamSource)
        {
            var data = new MemoryStream();
            streamSource.CopyTo(data);
            data.Position = 0;
            Bitmap = SKBitmap.Decode(data) ?? throw new Exception("The image could not be decoded.");
        }
    }

    public class BitmapImage : BitmapSource
    {
        private bool _downloading;

        public BitmapImage() { }
        public BitmapImage(Uri uriSource) { UriSource = uriSource; }

        public Uri UriSource { get; set; }
        public event EventHandler<RoutedEventArgs> ImageOpened;
        public event EventHandler<ExceptionRoutedEventArgs> ImageFailed;

        internal void BeginDownload()
        {
            if (UriSource == null || Bitmap != null || _downloading) return;
            _downloading = true;
            Task.Run(async () =>
            {
                try
                {
                    // A relative UriSource fails here and raises ImageFailed, where Silverlight
                    // loads it from the app package.
                    using (var client = new HttpClient())
                    {
                        SetSource(new MemoryStream(await client.GetByteArrayAsync(UriSource)));
                    }
                }
                catch (Exception x)
                {
                    Dispatcher.Current.BeginInvoke(() => ImageFailed?.Invoke(this, new ExceptionRoutedEventArgs { ErrorException = x, OriginalSource = this }));
                    return;
                }
                Dispatcher.Current.BeginInvoke(() => ImageOpened?.Invoke(this, new RoutedEventArgs { OriginalSource = this }));
            });
        }
    }

    public class WriteableBitmap : BitmapSource
    {
        public WriteableBitmap(BitmapSource source) { Bitmap = source.Bitmap.Copy(); }

        /// <summary>The stand-in renderer: a blank white bitmap of the element's size.</summary>
        public WriteableBitmap(UIElement element, Transform transform)
        {
            // The transform is ignored here; Silverlight applies it when rendering.
            var e = (FrameworkElement)element;
            Bitmap = new SKBitmap((int)e.ActualWidth, (int)e.ActualHeight);
            Bitmap.Erase(SKColors.White);
        }
    }

    public static class Extensions
    {
        /// <summary>Encodes the bitmap as a JPEG of the size asked.</summary>
        public static void SaveJpeg(this WriteableBitmap bitmap, Stream targetStream, int targetWidth, int targetHeight, int orientation, int quality)
        {
            using (SKBitmap sized = bitmap.Bitmap.Resize(new SKImageInfo(targetWidth, targetHeight), new SKSamplingOptions(SKFilterMode.Linear)))
            using (SKData jpeg = sized.Encode(SKEncodedImageFormat.Jpeg, quality))
            {
                jpeg.SaveTo(targetStream);
            }
        }
    }
}
