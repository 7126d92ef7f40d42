/*
 * An ImageView that ignores requests to bring part of itself on screen. RequestRectangleOnScreen
 * always returns false and does not pass the request to its parents, so scrolling containers do
 * not move to show it.
 */
using Android.Content;
using Android.Graphics;
using Android.Widget;
using Android.Util;

namespace Pohoda.Droid.Widgets
{
	public class PopupAnchorImageButton : ImageView
    {
		public PopupAnchorImageButton(Context context) : base(context)
		{
		}

		public PopupAnchorImageButton(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public PopupAnchorImageButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
		{
		}

		public override bool RequestRectangleOnScreen(Rect rectangle, bool immediate)
		{
			return false;
		}

	}
}
