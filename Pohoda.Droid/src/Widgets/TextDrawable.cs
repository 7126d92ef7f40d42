/*
 * Drawable that paints a fixed string in black, anti-aliased, size-32 text, placed relative to the
 * top-left of its bounds. Alpha and the color filter are stored on the same paint used for
 * drawing.
 */
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Pohoda.Droid.Widgets
{
	public class TextDrawable : Drawable
	{
		private readonly string _text;
		private readonly Paint _paint;

		public TextDrawable(string text)
		{
			this._text = text;
			this._paint = new Paint()
			{
				Color = Color.Black,
				AntiAlias = true,
				TextAlign = Paint.Align.Left,
			};
		}

		public override void Draw(Canvas canvas)
		{
			// Saving and restoring the canvas undoes the translation, so later drawing on the same
			// canvas is not shifted.
			var save = canvas.Save();
			canvas.Translate((float)base.Bounds.Left, (float)base.Bounds.Top);
			this._paint.TextSize = 32f;
			// The text starts 40 units left of the bounds' left edge, with its baseline 16 below
			// the top, so part of it can land outside the bounds.
			canvas.DrawText(this._text, -40f, 16f, this._paint);
			canvas.RestoreToCount(save);
		}

		public override void SetAlpha(int alpha)
		{
			Alpha = alpha;
		}

		public override int Alpha
		{
			get
			{
				return this._paint.Alpha;
			}
			set
			{
				this._paint.Alpha = value;
			}
		}

		public override void SetColorFilter(ColorFilter colorFilter)
		{
			this._paint.SetColorFilter(colorFilter);
		}

		public override int Opacity
		{
			get
			{
				return -3;
			}
		}
	}
}
