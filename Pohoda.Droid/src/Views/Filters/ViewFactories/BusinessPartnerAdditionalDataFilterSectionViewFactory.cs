/*
 * Builds the business partner additional data filter section. The base inflates the layout named
 * by SectionViewId, then AddSpecificViews labels three multi-line text fields and binds each
 * field's Text to the Group, Key and Message of the section's Filter.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using Pohoda.Core;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Droid.Views.BindingContext;
using Pohoda.Droid.Widgets;

namespace Pohoda.Droid.Views.Filters.ViewFactories
{
    public class BusinessPartnerAdditionalDataFilterSectionViewFactory : FilterSectionWithToggleSupportViewFactoryBase<BusinessPartnerAdditionalDataFilterSectionViewModel>
    {
        protected override int SectionViewId => Resource.Layout.view_filter_section_business_partner_additional_data_list;

        protected override void AddSpecificViews(Context context, View view, CommonBindingContextOwner commonBindingContextOwner, MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, BusinessPartnerAdditionalDataFilterSectionViewModel> set)
        {
            var group = view.FindViewById<MultiLineTextView>(Resource.Id.sectionBusinessPartnerAdditionalDataFilterGroup);
            var key = view.FindViewById<MultiLineTextView>(Resource.Id.sectionBusinessPartnerAdditionalDataFilterKey);
            var message = view.FindViewById<MultiLineTextView>(Resource.Id.sectionBusinessPartnerAdditionalDataFilterMessage);

            // Hints are set in code from shared strings, with the message field reusing the
            // general Message string rather than a filter-specific one.
            group.Hint = SharedStrings.BusinessPartnerFilterAdditionalDataGroup;
            key.Hint = SharedStrings.BusinessPartnerFilterAdditionalDataKey;
            message.Hint = SharedStrings.Message;

            // Each field is described on the shared set and mapped to the Filter property of the
            // same meaning.
            set.Bind(group).For(v => v.Text).To(vm => vm.Filter.Group);
            set.Bind(key).For(v => v.Text).To(vm => vm.Filter.Key);
            set.Bind(message).For(v => v.Text).To(vm => vm.Filter.Message);
        }
    }
}
