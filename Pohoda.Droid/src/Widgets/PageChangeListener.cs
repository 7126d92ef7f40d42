/*
 * Forwards each ViewPager2 page selection to PageChanged with the selected position; nothing
 * happens when no handler is set.
 */
using System;

using AndroidX.ViewPager2.Widget;

namespace Pohoda.Droid.Widgets
{
	public class PageChangeListener : ViewPager2.OnPageChangeCallback
	{
		public EventHandler<int> PageChanged;

		public override void OnPageSelected(int position)
		{
			base.OnPageSelected(position);
			this.PageChanged?.Invoke(this, position);
		}
	}
}
