/*
 * Adds the blocked item template filter section. Four checkboxes, for unblocked, reserved,
 * complained and ordered stock, are found in the supplied view. Each one is passed to InitCheckbox
 * with its shared-string label and one Filter property of the section view model.
 */
using Android.Content;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using Pohoda.Core;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Droid.Views.BindingContext;

namespace Pohoda.Droid.Views.Filters.ViewFactories
{
	public class BlockedItemTemplateFilterSectionViewFactory : FilterSectionWithToggleSupportViewFactoryBase<BlockedItemTemplateFilterSectionViewModel>
	{
		protected override int SectionViewId => Resource.Layout.include_blocked_item_template_filter_section;

		protected override void AddSpecificViews(Context context, View view, CommonBindingContextOwner commonBindingContextOwner, MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, BlockedItemTemplateFilterSectionViewModel> fluentBindingDescriptionSet)
		{
			// The non-generic FindViewById returns a plain View, and InitCheckbox takes that view
			// as found. These ids must exist in the section layout.
			var isUnblockedCheckbox = view.FindViewById(Resource.Id.blockedItemTemplateFilterUnblockedCheckbox);
			var isReservedCheckbox = view.FindViewById(Resource.Id.blockedItemTemplateFilterIsReservedCheckbox);
			var isComplainedCheckbox = view.FindViewById(Resource.Id.blockedItemTemplateFilterIsComplainedCheckbox);
			var isOrderedCheckbox = view.FindViewById(Resource.Id.blockedItemTemplateFilterIsOrderedCheckbox);

			// All four calls go through InitCheckbox, so labelling and binding stay in one place.
			// A new checkbox needs an id in the layout, a label and a Filter property.
			InitCheckbox(isUnblockedCheckbox, SharedStrings.UnblockedStocks, fluentBindingDescriptionSet, vm => vm.Filter.UnblockedItemTemplate);
			InitCheckbox(isReservedCheckbox, SharedStrings.Reserved, fluentBindingDescriptionSet, vm => vm.Filter.IsReserved);
			InitCheckbox(isComplainedCheckbox, SharedStrings.Complained, fluentBindingDescriptionSet, vm => vm.Filter.IsComplained);
			InitCheckbox(isOrderedCheckbox, SharedStrings.Ordered, fluentBindingDescriptionSet, vm => vm.Filter.IsOrdered);
		}
	}
}
