/*
 * Applies the shared snackbar and scroll behaviour to a floating action menu. Its hidden offset
 * also covers the gap between the menu's bottom edge and the coordinator's bottom.
 */
using Android.Content;
using Android.OS;
using Android.Util;
using AndroidX.CoordinatorLayout.Widget;
using Java.Lang.Ref;
using CoordinatorLayoutBehavior = AndroidX.CoordinatorLayout.Widget.CoordinatorLayout.Behavior;

namespace Pohoda.Droid.Widgets.FloatingActionBehaviors
{
	[Android.Runtime.Register("Pohoda.Droid.Widgets.FloatingActionBehaviors.FloatingActionMenuBehavior")]
	public class FloatingActionMenuBehavior : FloatingActionBehaviourBase<Clans.Fab.FloatingActionMenu>
	{
		public FloatingActionMenuBehavior(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		protected override float CalculateTranslation(Clans.Fab.FloatingActionMenu floatingActionButton, int layoutParamsBottomMargin, int coordinatorLayoutBottom)
		{
			// For example, height 300, margin 16, coordinator bottom 1000 and menu bottom 980 give
			// 300 + 16 + 1000 - 980 = 336 px.
			return floatingActionButton.Height + layoutParamsBottomMargin + coordinatorLayoutBottom - floatingActionButton.Bottom;
		}
	}
}
