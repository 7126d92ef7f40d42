/*
 * A LinearLayoutManager whose SmoothScrollToPosition runs a LinearSmoothScroller aimed at the
 * requested position.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace Pohoda.Droid.Widgets
{
	public class LinearLayoutManagerWithSmoothScrolling : LinearLayoutManager
	{
		protected LinearLayoutManagerWithSmoothScrolling(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public LinearLayoutManagerWithSmoothScrolling(Context context) : base(context)
		{
		}

		public LinearLayoutManagerWithSmoothScrolling(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
		{
		}

		public LinearLayoutManagerWithSmoothScrolling(Context context, int orientation, bool reverseLayout) : base(context, orientation, reverseLayout)
		{
		}

		public override void SmoothScrollToPosition(RecyclerView recyclerView, RecyclerView.State state, int position)
		{
			// A new scroller is created for each request. TargetPosition is the adapter position
			// the scroll ends on, and StartSmoothScroll hands the scroller to this layout manager,
			// which runs it over the RecyclerView.
			LinearSmoothScroller scroller = new LinearSmoothScroller(recyclerView.Context)
			{
				TargetPosition = position
			};

			scroller.CalculateDyToMakeVisible(recyclerView, LinearSmoothScroller.SnapToEnd);
			StartSmoothScroll(scroller);
		}
	}
}
