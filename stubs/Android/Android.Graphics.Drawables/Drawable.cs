// Stand-in for Mono.Android's Android.Graphics.Drawables (Drawable, ColorDrawable): kept, not drawn.
using Android.Runtime;

namespace Android.Graphics.Drawables
{
    [Register("android/graphics/drawable/Drawable", DoNotGenerateAcw = true)]
    public abstract class Drawable : Java.Lang.Object
    {
        public virtual Rect Bounds { get; set; } = new Rect();
        public abstract int Opacity { get; }
        public abstract void Draw(Canvas canvas);
        public abstract void SetAlpha(int alpha);
        public virtual int Alpha { get => 255; set => SetAlpha(value); }
        public abstract void SetColorFilter(ColorFilter colorFilter);
        public virtual int IntrinsicWidth => -1;
        public virtual int IntrinsicHeight => -1;
        public void SetBounds(int left, int top, int right, int bottom) => Bounds = new Rect(left, top, right, bottom);
    }

    [Register("android/graphics/drawable/ColorDrawable", DoNotGenerateAcw = true)]
    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color) { Color = color; }

        public Color Color { get; set; }
        public override int Opacity => Color.A == 255 ? -1 : Color.A == 0 ? -2 : -3;
        public override void Draw(Canvas canvas) { }
        public override void SetAlpha(int alpha) => Color = new Color(alpha, Color.R, Color.G, Color.B);
        public override void SetColorFilter(ColorFilter colorFilter) { }
    }
}
