using System;
using GallaTra.Codes;
using SkiaSharp;
using Xamarin.Forms;

[assembly: Dependency(typeof(MediaService))]
namespace GallaTra.Codes
{
    /// <summary>
    /// Scales an image down to fit inside width x height, keeping its proportions, and returns it
    /// as JPEG bytes. A smaller image keeps its size.
    /// </summary>
    public class MediaService : IMediaService
    {
        public byte[] ResizeImage(byte[] imageData, float width, float height, string imagePath)
        {
            using (SKBitmap original = SKBitmap.Decode(imageData))
            {
                float ratio = Math.Min(1, Math.Min(width / original.Width, height / original.Height));
                var info = new SKImageInfo(Math.Max(1, (int)Math.Round(original.Width * ratio)), Math.Max(1, (int)Math.Round(original.Height * ratio)));
                using (SKBitmap resized = original.Resize(info, SKFilterQuality.High))
                using (SKImage image = SKImage.FromBitmap(resized))
                using (SKData data = image.Encode(SKEncodedImageFormat.Jpeg, 90))
                {
                    return data.ToArray();
                }
            }
        }
    }
}
