// Stand-in for Mono.Android's Android.Graphics.Drawables (Drawable, ColorDrawable): kept, not drawn.
using Android.Runtime;

namespace Android.Graphics.Drawables
{
    [Register("android/graphics/drawable/Drawable", DoNotGenerateAcw = true)]
    public abstract class Drawable : Java.Lang.Object
    {
        public virtual int Alpha { get; set; } = 255;
        public virtual void SetColorFilter(ColorFilter colorFilter) { }
        public virtual Rect Bounds { get; set; } = new Rect();
    }

    [Register("android/graphics/drawable/ColorDrawable", DoNotGenerateAcw = true)]
    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color) { Color = color; }

        public Color Color { get; set; }
    }
}
