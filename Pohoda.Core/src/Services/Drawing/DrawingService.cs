/*
 * Decodes image bytes with SkiaSharp, transforms them and encodes the result back to bytes: a
 * plain resize, a copy with a caption strip added below, and one image drawn onto another. The two
 * drawing methods render onto a surface cleared to white and share GetBytesFromSurface, which
 * snapshots that surface as PNG. Every Skia object is disposed through using blocks before the
 * bytes are returned.
 */
using SkiaSharp;
using Velsara.Common.Drawing;

namespace Pohoda.Core.Services.Drawing
{
    public class DrawingService : IDrawingService
    {
        /// <summary>
        /// The parameter order is height, then width, while SKImageInfo takes width first, so a
        /// request for height 100 and width 200 yields a 200-wide, 100-tall bitmap. Output uses SkiaSharp's
        /// default encoding.
        /// </summary>
        public byte[] Resize(byte[] bitmap, int height, int width)
        {
            using (var original = SKBitmap.Decode(bitmap))
            using (var scaled = new SKBitmap(new SKImageInfo(width, height)))
            {
                // Linear filtering with the nearest mipmap level fills the target size exactly, so
                // the image is stretched to it with no aspect-ratio correction.
                original.ScalePixels(scaled, new SKSamplingOptions(SKFilterMode.Linear, SKMipmapMode.Nearest));

                using (var image = SKImage.FromBitmap(scaled))
                using (var data = image.Encode())
                {
                    return data.ToArray();
                }
            }
        }

        public byte[] DrawWithBottomTextToPng(byte[] bitmap, string text, int textSize)
        {
            using (var original = SKBitmap.Decode(bitmap))
            {
                // Adds a strip twice the text size high below the picture, so a 100 by 50 image
                // with textSize 20 gives a 100 by 90 canvas.
                var newHeight = original.Height + textSize * 2;
                var imageInfo = new SKImageInfo(original.Width, newHeight);

                using (var surface = SKSurface.Create(imageInfo))
                using (var canvas = surface.Canvas)
                using (var paint = new SKPaint
                {
                    IsAntialias = true,
                    IsStroke = false,
                    Color = SKColors.Black
                })
                using (var font = new SKFont(SKTypeface.FromFamilyName("Arial", SKFontStyleWeight.ExtraBold, SKFontStyleWidth.SemiExpanded, SKFontStyleSlant.Upright), textSize))
                {
                    canvas.Clear(SKColors.White);
                    canvas.DrawBitmap(original, 0, 0);

                    var xText = original.Width / 2f;
                    // The baseline sits the font size plus two pixels above the bottom edge, which
                    // is 68 in that example, and the text is centred at x 50.
                    var yText = newHeight - font.Size - 2;
                    canvas.DrawText(text, xText, yText, SKTextAlign.Center, font, paint);

                    return GetBytesFromSurface(surface);
                }
            }
        }

        public byte[] DrawIntoAnotherImageToPng(byte[] insertedBitmap, byte[] baseBitmap, float innerBitmapCoordinateCoefficient = 0f)
        {
            using (var inner = SKBitmap.Decode(insertedBitmap))
            using (var outer = SKBitmap.Decode(baseBitmap))
            using (var surface = SKSurface.Create(outer.Info))
            using (var canvas = surface.Canvas)
            {
                canvas.Clear(SKColors.White);
                canvas.DrawBitmap(outer, 0, 0);

                // The coefficient scales both axes alike, so 0.25 on a 400 by 200 base puts the
                // inner image's top-left corner at (100, 50), and the default 0 puts it at the
                // origin. The surface takes the base image's size, so any part of the inner image
                // beyond its edges is cut off.
                var x = outer.Width * innerBitmapCoordinateCoefficient;
                var y = outer.Height * innerBitmapCoordinateCoefficient;
                canvas.DrawBitmap(inner, x, y);

                return GetBytesFromSurface(surface);
            }
        }

        private byte[] GetBytesFromSurface(SKSurface surface)
        {
            using (var image = surface.Snapshot())
            using (var data = image.Encode(SKEncodedImageFormat.Png, 100))
            {
                return data.ToArray();
            }
        }
    }
}
