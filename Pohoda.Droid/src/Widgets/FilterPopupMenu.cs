/*
 * A PopupMenu whose next Dismiss can be skipped once. When FromItem is true, Dismiss clears the
 * flag and returns without closing the menu; the call after that closes it normally.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Pohoda.Droid.Widgets
{
	class FilterPopupMenu : PopupMenu
	{
		public bool FromItem
		{
			get;
			set;
		}
		public FilterPopupMenu(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public FilterPopupMenu(Context context, View anchor) : base(context, anchor) { }

		public FilterPopupMenu(Context context, View anchor, GravityFlags gravity) : base(context, anchor, gravity) { }

		public FilterPopupMenu(Context context, View anchor, GravityFlags gravity, int popupStyleAttr, int popupStyleRes) : base(context, anchor, gravity, popupStyleAttr, popupStyleRes) { }

		/// <summary>
		/// Passes straight through to PopupMenu.Inflate.
		/// </summary>
		public override void Inflate(int menuRes)
		{
			base.Inflate(menuRes);
		}

		public override void Dismiss()
		{
			if (FromItem)
			{
				FromItem = false;
				return;
			}
			base.Dismiss();
		}
	}
}
