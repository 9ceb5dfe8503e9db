/* Stand-in for the Xamarin.Controls.SignaturePad control (not served here): the finger strokes that the
   typed command "draw" gives it, rendered to an image with SkiaSharp. */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.Graphics;
using Android.Views;
using SkiaSharp;

namespace Xamarin.Controls
{
    public enum SignatureImageFormat
    {
        Jpeg = 0,
        Png = 1
    }

    public class SignaturePadView : ViewGroup
    {
        private const float width = 800, height = 400, strokeWidth = 2;
        private List<SKPoint[]> strokes = new List<SKPoint[]>();

        public bool IsBlank
        {
            get { return strokes.Count == 0; }
        }

        internal void addStroke(IEnumerable<float[]> points)
        {
            strokes.Add(points.Select(p => new SKPoint(p[0], p[1])).ToArray());
        }

        /// <summary>
        /// keepAspectRatio is ignored here, and an uncropped image covers a fixed 800 by 400 area
        /// rather than the view's own size.
        /// </summary>
        public Task<Stream> GetImageStreamAsync(SignatureImageFormat format, Color strokeColor, Color fillColor, float scale, bool shouldCrop, bool keepAspectRatio)
        {
            SKRect area = new SKRect(0, 0, width, height);
            if (shouldCrop && !IsBlank)
            {
                SKPoint[] all = strokes.SelectMany(s => s).ToArray();
                area = new SKRect(all.Min(p => p.X), all.Min(p => p.Y), all.Max(p => p.X), all.Max(p => p.Y));
                area.Inflate(strokeWidth, strokeWidth);
            }
            using (SKSurface surface = SKSurface.Create(new SKImageInfo((int)(area.Width * scale) + 1, (int)(area.Height * scale) + 1)))
            using (var paint = new SKPaint { Color = new SKColor(strokeColor.R, strokeColor.G, strokeColor.B), StrokeWidth = strokeWidth, IsStroke = true, IsAntialias = true, StrokeCap = SKStrokeCap.Round })
            {
                surface.Canvas.Clear(new SKColor(fillColor.R, fillColor.G, fillColor.B));
                surface.Canvas.Scale(scale);
                surface.Canvas.Translate(-area.Left, -area.Top);
                foreach (SKPoint[] stroke in strokes)
                {
                    surface.Canvas.DrawPoints(stroke.Length == 1 ? SKPointMode.Points : SKPointMode.Polygon, stroke, paint);
                }
                using (SKImage image = surface.Snapshot())
                {
                    SKData data = image.Encode(format == SignatureImageFormat.Png ? SKEncodedImageFormat.Png : SKEncodedImageFormat.Jpeg, 100);
                    return Task.FromResult<Stream>(new MemoryStream(data.ToArray()));
                }
            }
        }
    }
}
