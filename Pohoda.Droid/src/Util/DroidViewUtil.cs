using Android.Content.Res;
using Android.Views;
using Android.Widget;

namespace Pohoda.Droid.Util
{
	/// <summary>
	/// View helpers shared by the screens.
	/// </summary>
	public static class DroidViewUtil
	{
		/// <summary>
		/// Points the arrow of a selling price panel up while the panel is expanded and down while
		/// it is collapsed. The view is the arrow image itself or a layout holding it; a missing
		/// view is left alone.
		/// </summary>
		public static void UpdateSellingPriceViewArrow(this View sellingPriceView, Resources resources, bool isExpanded)
		{
			var arrow = sellingPriceView as ImageView ?? FindImageView(sellingPriceView as ViewGroup);

			arrow?.SetImageDrawable(resources.GetDrawable(isExpanded
				? Resource.Drawable.material_icon_top_arrow
				: Resource.Drawable.material_icon_bottom_arrow));
		}

		private static ImageView FindImageView(ViewGroup viewGroup)
		{
			for (var i = 0; viewGroup != null && i < viewGroup.ChildCount; i++)
			{
				var found = viewGroup.GetChildAt(i) as ImageView ?? FindImageView(viewGroup.GetChildAt(i) as ViewGroup);
				if (found != null)
					return found;
			}

			return null;
		}
	}
}
