/*
 * Moves a floating button or menu out of the way of snackbars and slides it off screen while
 * content scrolls. Snackbar changes and removals recompute an upward offset from every overlapping
 * snackbar. Vertical nested scrolls move the view down by a distance that the subclass supplies,
 * and move it back to zero when the scroll reverses. Both paths write TranslationY, but
 * mTranslationY records only the last snackbar offset.
 */
using Android.Content;
using Android.OS;
using Android.Util;
using AndroidX.Core.View;
using AndroidX.CoordinatorLayout.Widget;
using AndroidX.Core.View;
using AndroidX.CoordinatorLayout.Widget;
using Android.Views;
using Google.Android.Material.Snackbar;
using Android.Animation;

using Math = Java.Lang.Math;
using View = Android.Views.View;
using Java.Lang;
using Android.Views.Animations;

namespace Pohoda.Droid.Widgets.FloatingActionBehaviors
{
	public abstract class FloatingActionBehaviourBase<TView> : CoordinatorLayout.Behavior where TView : View
	{
		/// <summary>
		/// Last offset applied for snackbars; compared against each new offset to skip tiny changes
		/// and to pick animation or a direct set.
		/// </summary>
		private float mTranslationY;
		protected FloatingActionBehaviourBase(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public override bool LayoutDependsOn(CoordinatorLayout parent, Object child, View dependency)
		{
			return dependency is Snackbar.SnackbarLayout;
		}

		public override bool OnDependentViewChanged(CoordinatorLayout parent, Object child, View dependency)
		{
			if (dependency is Snackbar.SnackbarLayout)
			{
				UpdateTranslation(parent, (View) child, dependency);
			}
			return false;
		}

		public override void OnDependentViewRemoved(CoordinatorLayout parent, Object child, View dependency)
		{
			if (dependency is Snackbar.SnackbarLayout)
			{
				UpdateTranslation(parent, (View) child, dependency);
			}
		}

		private void UpdateTranslation(CoordinatorLayout parent, View child, View dependency)
		{
			float desiredTranslation = GetTranslationY(parent, child);
			// Changes under 0.05 px are ignored, so repeated dependent-view callbacks don't
			// restart the movement.
			if (Math.Abs(desiredTranslation - mTranslationY) < 0.05)
			{
				return;
			}

			ViewCompat.Animate(child).Cancel();
			// A jump equal to the snackbar's full height is animated. For example, going from 0 to
			// -48 with a 48 px snackbar animates, while going from 0 to -20 is set directly.
			if (Math.Abs(Math.Abs(desiredTranslation - mTranslationY) - dependency.Height) < 0.05)
			{
				ViewCompat.Animate(child)
					.TranslationY(desiredTranslation)
					.SetListener(null);
			}
			else {
				child.TranslationY = desiredTranslation;
			}
			mTranslationY = desiredTranslation;
		}

		private float GetTranslationY(CoordinatorLayout parent, View child)
		{
			float minOffset = 0;
			var dependencies = parent.GetDependencies(child);
			for (int i = 0, z = dependencies.Count; i < z; i++)
			{
				View view = dependencies[i];
				if (view is Snackbar.SnackbarLayout && parent.DoViewsOverlap(child, view))
				{
					// Each offset is the snackbar's translation minus its height, so a fully shown
					// 48 px snackbar gives -48. The most negative overlapping one wins, and with
					// none the result stays 0.
					minOffset = Math.Min(minOffset, view.TranslationY - view.Height);
				}
			}

			return minOffset;
		}

		public override bool OnStartNestedScroll(CoordinatorLayout coordinatorLayout, Object child, View directTargetChild, View target, int axes, int type)
		{
			// Only vertical nested scrolls are followed; horizontal ones are declined.
			return axes == ViewCompat.ScrollAxisVertical;
		}

		public override void OnNestedScroll(CoordinatorLayout coordinatorLayout, Object child, View target, int dxConsumed, int dyConsumed, int dxUnconsumed, int dyUnconsumed, int type, int[] consumed)
		{
			base.OnNestedScroll(coordinatorLayout, child, target, dxConsumed, dyConsumed, dxUnconsumed, dyUnconsumed, type, consumed);
			var floatingActionButton = child as TView;
			if (floatingActionButton == null)
			{
				return;
			}
			// Hides the view when it is not already pushed down (TranslationY <= 0, which includes
			// a snackbar lift) and part of a downward scroll went unconsumed.
			if (floatingActionButton.TranslationY <= 0 && dyUnconsumed > 0)
			{
				CoordinatorLayout.LayoutParams lp = (CoordinatorLayout.LayoutParams) floatingActionButton.LayoutParameters;
				if (lp == null)
				{ return; }
				floatingActionButton.Animate()
						?.TranslationY(CalculateTranslation(floatingActionButton, lp.BottomMargin, coordinatorLayout.Bottom))
						?.SetInterpolator(new LinearInterpolator())
						?.Start();
			}
			else {
				// Brings a pushed-down view back to 0 on any upward scroll, whether the content
				// consumed it or not.
				if (floatingActionButton.TranslationY > 0
						&& (dyConsumed < 0 || dyUnconsumed < 0))
				{
					floatingActionButton.Animate()
						?.TranslationY(0)
							?.SetInterpolator(new LinearInterpolator())
							?.Start();
				}
			}
		}

		/// <summary>
		/// Returns the positive TranslationY the view animates to when scrolling hides it.
		/// </summary>
		protected abstract float CalculateTranslation(TView floatingActionButton, int layoutParamsBottomMargin, int coordinatorLayoutBottom);
	}
}
