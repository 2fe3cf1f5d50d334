/*
 * Encodes an already loaded BitmapImage as a JPEG byte array at its own pixel size and quality
 * 100. It draws the image into a WriteableBitmap, saves that to a memory stream and copies the
 * stream into a new array.
 */
using System.Windows.Media.Imaging;
using System.IO;

namespace DorlaTor.Promo
{
    public static class ExtensionMethods
    {
        // Assumes that the image has already been loaded
        public static byte[] ConvertToBytes(this BitmapImage bitmapImage)
        {
            byte[] returnValue;
            using (var ms = new MemoryStream())
            {
                WriteableBitmap writeableBitmap = new WriteableBitmap(bitmapImage);
                writeableBitmap.SaveJpeg(ms, bitmapImage.PixelWidth, bitmapImage.PixelHeight, 0, 100);
                // SaveJpeg leaves the position at the end, so the stream is rewound to let Read
                // copy from the first byte.
                ms.Seek(0, SeekOrigin.Begin);
                returnValue = new byte[ms.Length];
                ms.Read(returnValue, 0, returnValue.Length);
            }
            return returnValue;
        }
    }
}
