/*
 * Scales encoded image bytes so the fitted side matches the expected size and returns them
 * re-encoded as PNG. The bytes are decoded to an Android bitmap and one scaled copy is made, with
 * bitmaps recycled once they are no longer needed. Any failure is tracked and turned into an empty
 * array, so an empty result is the failure signal.
 */
using Clarity.Services.DependencyServices;
using Clarity.Services.TrackingService;
using System;
using System.IO;
using Clarity.Services.Abstractions;

namespace Base.Droid.Services
{
    public sealed class ImageResizerService : IImageResizerService
    {
        public byte[] ResizeImage(byte[] originalData, int expectedWidth, int expectedHeight)
        {
            try
            {
                if (originalData == null)
                {
                    throw new ArgumentNullException(nameof(originalData));
                }

                var originalImage = Android.Graphics.BitmapFactory.DecodeByteArray(originalData, 0, originalData.Length);

                if (originalImage == null)
                {
                    throw new ArgumentNullException(nameof(originalImage));
                }

                int height, width;
                var originalImageHeight = originalImage.Height;
                var originalImageWidth = originalImage.Width;

                // Portrait images are fitted to expectedHeight; landscape and square ones to
                // expectedWidth. The other side keeps the aspect ratio, truncated. Example: 3000
                // wide by 2000 high with expectedWidth 800 gives ratio 3.75 and height 533.
                if (originalImageHeight > originalImageWidth)
                {
                    height = expectedHeight;

                    // An expected side of 0 makes the ratio infinite and the computed other side
                    // 0.
                    var ratio = (double)originalImageHeight / expectedHeight;
                    width = (int)(originalImageWidth / ratio);
                }
                else
                {
                    width = expectedWidth;

                    var ratio = (double)originalImageWidth / expectedWidth;
                    height = (int)(originalImageHeight / ratio);
                }

                var resizedImage = Android.Graphics.Bitmap.CreateScaledBitmap(originalImage, width, height, true);

                if (resizedImage == null)
                {
                    throw new ArgumentNullException(nameof(resizedImage));
                }

                // Recycled as soon as the scaled copy exists to free native bitmap memory early;
                // an image already at the size comes back as itself and is kept for compressing.
                if (resizedImage != originalImage)
                {
                    originalImage.Recycle();
                }

                using MemoryStream memoryStream = new();
                resizedImage.Compress(Android.Graphics.Bitmap.CompressFormat.Png, 100, memoryStream);
                // The PNG bytes are already in the stream, so the scaled bitmap can be freed
                // before returning.
                resizedImage.Recycle();

                return memoryStream.ToArray();
            }
            catch (Exception exc)
            {
                TrackingService.Instance.TrackError(exc);
                return Array.Empty<byte>();
            }
        }
    }
}
