/*
 * Item decoration that draws the line_divider drawable under every visible row, spanning the
 * list's width inside its left and right padding.
 */
using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Views;

namespace Pohoda.Droid.Widgets
{
	public class SimpleDividerItemDecor : RecyclerView.ItemDecoration
	{
		private readonly Drawable drawable;

		public SimpleDividerItemDecor(Context context)
		{
			drawable = ContextCompat.GetDrawable(context, Resource.Drawable.line_divider);
		}

		public override void OnDraw(Canvas cValue, RecyclerView parent, RecyclerView.State state)
		{
			var left = parent.PaddingLeft;
			var right = parent.Width - parent.PaddingRight;

			var childCount = parent.ChildCount;
			for (var i = 0; i < childCount; i++)
			{
				var child = parent.GetChildAt(i);

				var layoutParams = child?.LayoutParameters as RecyclerView.LayoutParams;

				// The line starts at the row's bottom plus its bottom margin, for example 120 + 4
				// = 124. A row without RecyclerView layout params yields null, which falls back to
				// 0, the top of the list.
				var top = child?.Bottom + layoutParams?.BottomMargin;
				int yPos = top ?? 0;
				var bottom = yPos + drawable.IntrinsicHeight;

				drawable.SetBounds(left, yPos, right, bottom);
				drawable.Draw(cValue);
			}
		}
	}
}
