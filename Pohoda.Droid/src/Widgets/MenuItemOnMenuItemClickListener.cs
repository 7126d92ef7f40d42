/*
 * Click listener for a drawer menu entry. It runs its action and then closes the drawers, except
 * when the entry's MenuItemInfo reports it as already selected; in that case the tap is ignored
 * and the drawer stays open.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Views;
using AndroidX.DrawerLayout.Widget;
using Pohoda.Core.DataTypes;
using Java.Lang;

namespace Pohoda.Droid.Widgets
{
	public class MenuItemOnMenuItemClickListener : Java.Lang.Object, View.IOnClickListener
	{
		private readonly Action action;
		private readonly DrawerLayout drawerLayout;
		private readonly MenuItemInfo menuItemInfo;

		public MenuItemOnMenuItemClickListener() { }

		public MenuItemOnMenuItemClickListener(Action action, DrawerLayout drawerLayout, MenuItemInfo menuItemInfo)
		{
			this.action = action;
			this.drawerLayout = drawerLayout;
			this.menuItemInfo = menuItemInfo;
		}

		public void OnClick(View item)
		{
			if (menuItemInfo.IsMenuItemSelected)
			{
				return;
			}

			action?.Invoke();
			// Closing happens after the action has run.
			drawerLayout.CloseDrawers();
		}
	}
}
