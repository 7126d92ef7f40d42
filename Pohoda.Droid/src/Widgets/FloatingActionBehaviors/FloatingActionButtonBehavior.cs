/*
 * Applies the shared snackbar and scroll behaviour to a single floating action button. The
 * Register attribute fixes the Java class name it is exposed under.
 */
using Android.Content;
using Android.Util;
using Java.Lang.Ref;

namespace Pohoda.Droid.Widgets.FloatingActionBehaviors
{
	[Android.Runtime.Register("Pohoda.Droid.Widgets.FloatingActionBehaviors.FloatingActionButtonBehavior")]
	public class FloatingActionButtonBehavior : FloatingActionBehaviourBase<Clans.Fab.FloatingActionButton>
	{
		public FloatingActionButtonBehavior(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		protected override float CalculateTranslation(Clans.Fab.FloatingActionButton floatingActionButton, int layoutParamsBottomMargin, int coordinatorLayoutBottom)
		{
			// The hidden offset is the button height plus its bottom margin, for example 56 + 16 =
			// 72 px.
			return floatingActionButton.Height + layoutParamsBottomMargin;
		}
	}
}
