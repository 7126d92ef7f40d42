/*
 * Inflates one filter section into the main filter layout and binds it through the supplied owner.
 */
using Android.Content;
using Android.Widget;
using Pohoda.Droid.Views.BindingContext;

namespace Pohoda.Droid.Views.Filters.ViewFactories
{
    public interface IFilterSectionViewFactory
    {
        void InflateSectionFilter(Context context, LinearLayout filterMainLinearLayout, CommonBindingContextOwner bindingOwner);
    }
}
