/*
 * Adds the item template type filter section. Six checkboxes are found in the supplied view, one
 * each for card, text, service, complete, product and suite types. Each one is passed to
 * InitCheckbox with its shared-string label and a matching boolean-named Filter property. The
 * checkboxes are independent of one another, so any combination of types can be selected.
 */
using Android.Content;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using Pohoda.Core;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Droid.Views.BindingContext;

namespace Pohoda.Droid.Views.Filters.ViewFactories
{
	public class ItemTemplateTypeFilterSectionViewFactory : FilterSectionWithToggleSupportViewFactoryBase<ItemTemplateTypeFilterSectionViewModel>
	{
		protected override int SectionViewId => Resource.Layout.include_item_template_type_filter_section;

		protected override void AddSpecificViews(Context context, View view, CommonBindingContextOwner commonBindingContextOwner, MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, ItemTemplateTypeFilterSectionViewModel> fluentBindingDescriptionSet)
		{
			// Each id must be present in include_item_template_type_filter_section, since the
			// found view goes straight into InitCheckbox.
			var cardTypeCheckbox = view.FindViewById(Resource.Id.itemTemplateTypeFilterCardTypeCheckbox);
			var textTypeCheckbox = view.FindViewById(Resource.Id.itemTemplateTypeFilterTextTypeCheckbox);
			var serviceTypeCheckbox = view.FindViewById(Resource.Id.itemTemplateTypeFilterServiceTypeCheckbox);
			var completeTypeCheckbox = view.FindViewById(Resource.Id.itemTemplateTypeFilterCompleteTypeCheckbox);
			var productTypeCheckbox = view.FindViewById(Resource.Id.itemTemplateTypeFilterProductTypeCheckbox);
			var suiteTypeCheckbox = view.FindViewById(Resource.Id.itemTemplateTypeFilterSuiteTypeCheckbox);

			// The label and the Filter property in each call must stay paired. Swapping two
			// property expressions would make a checkbox filter on a different type than its label
			// shows.
			InitCheckbox(cardTypeCheckbox, SharedStrings.ITTypeCard, fluentBindingDescriptionSet, vm => vm.Filter.IsCard);
			InitCheckbox(textTypeCheckbox, SharedStrings.ITTypeText, fluentBindingDescriptionSet, vm => vm.Filter.IsText);
			InitCheckbox(serviceTypeCheckbox, SharedStrings.ITTypeService, fluentBindingDescriptionSet, vm => vm.Filter.IsService);
			InitCheckbox(completeTypeCheckbox, SharedStrings.ITTypeComplet, fluentBindingDescriptionSet, vm => vm.Filter.IsComplete);
			InitCheckbox(productTypeCheckbox, SharedStrings.ITTypeProduct, fluentBindingDescriptionSet, vm => vm.Filter.IsProduct);
			InitCheckbox(suiteTypeCheckbox, SharedStrings.ITTypeSuite, fluentBindingDescriptionSet, vm => vm.Filter.IsSuite);
		}
	}
}
