using System;
using Android.Graphics;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Pohoda.Core.View;

namespace Pohoda.Droid.Widgets
{
	/// <summary>
	/// Section headers of a list: the section provider groups the adapter's items (rows with equal
	/// section id form one section), a header with the section title is drawn above the first row of
	/// each section, and the title of the section at the top stays pinned until the next header
	/// pushes it up. Without a provider the list has no sections.
	/// </summary>
	public class StickyHeaderDecoration : RecyclerView.ItemDecoration
	{
		private readonly MvxRecyclerViewAdapterWithMenu adapter;
		private readonly IListSectionInfoProvider listSectionInfoProvider;
		private readonly Paint textPaint = new Paint { AntiAlias = true, Color = Color.Black };
		private readonly Paint backgroundPaint = new Paint { Color = new Color(unchecked((int)0xFFEEEEEE)) };
		private int? headerHeight;

		public StickyHeaderDecoration(MvxRecyclerViewAdapterWithMenu adapter, IListSectionInfoProvider listSectionInfoProvider = null, bool enableFastScroll = true)
		{
			this.adapter = adapter;
			this.listSectionInfoProvider = listSectionInfoProvider;
			IsFastScrollEnabled = enableFastScroll;
		}

		/// <summary>
		/// Whether the list may be scrolled fast by dragging its section titles.
		/// </summary>
		public bool IsFastScrollEnabled { get; }

		/// <summary>
		/// The section of the item at position, or null for an item outside any section.
		/// </summary>
		public ListSectionInfo GetSectionInfo(int position)
		{
			if (adapter == null || listSectionInfoProvider == null || position < 0 || position >= adapter.ItemCount)
				return null;

			var item = adapter.GetItem(position);
			return listSectionInfoProvider.CanProvideSectionInfo(item) ? listSectionInfoProvider.GetSectionInfo(item) : null;
		}

		/// <summary>
		/// True for the first item of a section: the first item of the list, or one whose section
		/// differs from the item's before it.
		/// </summary>
		public bool IsSectionStart(int position)
		{
			var sectionInfo = GetSectionInfo(position);
			if (sectionInfo == null)
				return false;

			return position == 0 || GetSectionInfo(position - 1)?.Id != sectionInfo.Id;
		}

		public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
		{
			outRect.Top = IsSectionStart(parent.GetChildAdapterPosition(view)) ? HeaderHeight(parent) : 0;
		}

		public override void OnDrawOver(Canvas c, RecyclerView parent, RecyclerView.State state)
		{
			var height = HeaderHeight(parent);
			var left = parent.PaddingLeft;
			var right = parent.Width - parent.PaddingRight;

			for (var i = 0; i < parent.ChildCount; i++)
			{
				var child = parent.GetChildAt(i);
				var position = parent.GetChildAdapterPosition(child);
				var sectionInfo = GetSectionInfo(position);
				if (sectionInfo == null || (i > 0 && !IsSectionStart(position)))
					continue;

				// The top row's header is pinned at the top of the list; the next section's header
				// pushes it up when it reaches it.
				var top = Math.Max(0, child.Top - height);
				if (i == 0 && i + 1 < parent.ChildCount)
				{
					var next = parent.GetChildAt(i + 1);
					if (IsSectionStart(parent.GetChildAdapterPosition(next)))
						top = Math.Min(top, next.Top - 2 * height);
				}

				c.DrawRect(new Rect(left, top, right, top + height), backgroundPaint);
				c.DrawText(sectionInfo.Title ?? string.Empty, left + height / 2f, top + height * 0.7f, textPaint);
			}
		}

		/// <summary>
		/// Forgets the measured header height, so the next drawing measures it again (after a
		/// configuration change).
		/// </summary>
		public void ClearHeaderCache()
		{
			headerHeight = null;
		}

		private int HeaderHeight(RecyclerView parent)
		{
			if (headerHeight == null)
			{
				textPaint.TextSize = parent.Context.Resources.GetDimension(Resource.Dimension.global_margin_medium);
				headerHeight = (int)(textPaint.TextSize * 2);
			}

			return headerHeight.Value;
		}
	}
}
