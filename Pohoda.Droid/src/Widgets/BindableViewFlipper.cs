/*
 * A ViewFlipper that slides children in from the left and out to the right. After each ShowNext or
 * ShowPrevious it raises DisplayedChildChanged, so listeners can read the new DisplayedChild;
 * setting DisplayedChild directly raises no event.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace Pohoda.Droid.Widgets
{
	public class BindableViewFlipper : ViewFlipper
	{
		public event EventHandler DisplayedChildChanged;

		protected BindableViewFlipper(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
			SetAnimation();
		}

		public BindableViewFlipper(Context context) : base(context)
		{
			SetAnimation();
		}

		public BindableViewFlipper(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			SetAnimation();
		}

		/// <summary>
		/// Runs from every constructor, including the handle constructor, so every instance gets
		/// the same animations.
		/// </summary>
		private void SetAnimation()
		{
			SetInAnimation(Context, global::Android.Resource.Animation.SlideInLeft);
			SetOutAnimation(Context, global::Android.Resource.Animation.SlideOutRight);
		}

		public override void ShowNext()
		{
			base.ShowNext();

			// Raised after the base call, so handlers already see the new child.
			DisplayedChildChanged?.Invoke(this, new EventArgs());
		}

		public override void ShowPrevious()
		{
			base.ShowPrevious();

			DisplayedChildChanged?.Invoke(this, new EventArgs());
		}
	}
}
