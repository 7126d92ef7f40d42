/*
 * Click listener that runs the given action on every tap and does nothing when the action is null.
 */
using System;
using Android.Runtime;
using Android.Views;
using Java.Lang;

namespace Pohoda.Droid.Widgets
{
	public class MenuItemOnMenuItemGroupClickListener : Java.Lang.Object, View.IOnClickListener
	{
		private readonly Action action;

		public MenuItemOnMenuItemGroupClickListener(Action action)
		{
			this.action = action;
		}

		public void OnClick(View v)
		{
			action?.Invoke();
		}
	}
}
