/*
 * Scroll listener that reads the first and last visible positions from a LinearLayoutManager after
 * every scroll. It raises FirstItemChanged or LastVisibleItemChanged only when that position
 * differs from the value recorded last time.
 */
using System;
using AndroidX.RecyclerView.Widget;

namespace Pohoda.Droid.Widgets
{
	public class ListOnScrollListener : RecyclerView.OnScrollListener
	{
		public EventHandler<int> FirstItemChanged;
		public EventHandler<int> LastVisibleItemChanged;

		private readonly LinearLayoutManager layoutManager;
		/// <summary>
		/// Both fields start at 0, so a first scroll that leaves item 0 at the top raises no
		/// FirstItemChanged. The positions can be -1 (RecyclerView.NoPosition) when nothing is
		/// visible.
		/// </summary>
		private int firstVisibleItemPosition = 0;
		private int lastItemVisiblePosition = 0;

		public ListOnScrollListener(LinearLayoutManager layoutManager)
		{
			this.layoutManager = layoutManager;
		}

		public override void OnScrolled(RecyclerView recyclerView, int dx, int dy)
		{
			base.OnScrolled(recyclerView, dx, dy);

			var firstVisibleItemPosition = layoutManager.FindFirstVisibleItemPosition();
			if (this.firstVisibleItemPosition != firstVisibleItemPosition)
			{
				FirstItemChanged?.Invoke(this, firstVisibleItemPosition);
				this.firstVisibleItemPosition = firstVisibleItemPosition;
			}

			var lastItemVisiblePosition = layoutManager.FindLastVisibleItemPosition();
			if (this.lastItemVisiblePosition != lastItemVisiblePosition)
			{
				this.lastItemVisiblePosition = lastItemVisiblePosition;
				LastVisibleItemChanged?.Invoke(this, lastItemVisiblePosition);
			}
		}
	}
}
