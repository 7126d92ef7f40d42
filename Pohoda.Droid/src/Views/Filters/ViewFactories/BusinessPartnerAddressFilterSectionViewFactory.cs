/*
 * Builds the business partner address filter section. The base inflates the SectionViewId layout,
 * and AddSpecificViews finds the section's fields in it, sets their labels and binds them to the
 * section view model. Five text fields map onto the Filter's company, name, street, city and zip
 * properties. A spinner lists Countries and tracks SelectedCountry, and two checkboxes bind the
 * flags for searching the main address and the delivery address.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using Pohoda.Core;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Droid.Views.BindingContext;
using Pohoda.Droid.Widgets;

namespace Pohoda.Droid.Views.Filters.ViewFactories
{
    public class BusinessPartnerAddressFilterSectionViewFactory : FilterSectionWithToggleSupportViewFactoryBase<BusinessPartnerAddressFilterSectionViewModel>
    {
        protected override int SectionViewId => Resource.Layout.view_filter_section_business_partner_address;

        protected override void AddSpecificViews(Context context, View view, CommonBindingContextOwner commonBindingContextOwner, MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, BusinessPartnerAddressFilterSectionViewModel> set)
        {
            var company = view.FindViewById<MultiLineTextView>(Resource.Id.filterSectionAddressCompany);
            var name = view.FindViewById<MultiLineTextView>(Resource.Id.filterSectionAddressName);
            var street = view.FindViewById<MultiLineTextView>(Resource.Id.filterSectionAddressStreet);
            var city = view.FindViewById<MultiLineTextView>(Resource.Id.filterSectionAddressCity);
            var zip = view.FindViewById<MultiLineTextView>(Resource.Id.filterSectionAddressZip);
            // The country spinner has no hint, so a separate text view carries its label.
            var countryText = view.FindViewById<TextView>(Resource.Id.filterSectionAddressCountryText);
            var country = view.FindViewById<MvxAppCompatSpinner>(Resource.Id.filterSectionAddressCountry);

            company.Hint = SharedStrings.BPCompany;
            name.Hint = SharedStrings.BPName;
            street.Hint = SharedStrings.BPStreet;
            city.Hint = SharedStrings.BPCity;
            zip.Hint = SharedStrings.BPZIP;
            countryText.Text = SharedStrings.BPCountry;

            set.Bind(company).For(v => v.Text).To(vm => vm.Filter.Company);
            set.Bind(name).For(v => v.Text).To(vm => vm.Filter.Name);
            set.Bind(street).For(v => v.Text).To(vm => vm.Filter.Street);
            set.Bind(city).For(v => v.Text).To(vm => vm.Filter.City);
            set.Bind(zip).For(v => v.Text).To(vm => vm.Filter.Zip);
            // The spinner's entries come from the view model's Countries, and the chosen entry is
            // bound to SelectedCountry, not directly to a Filter property.
            set.Bind(country).For(v => v.ItemsSource).To(vm => vm.Countries);
            set.Bind(country).For(v => v.SelectedItem).To(vm => vm.SelectedCountry);

            var isSearchingMainAddress = view.FindViewById(Resource.Id.filterSectionAddressIsSearchingMainAddress);
            var isSearchingDeliveryAddress = view.FindViewById(Resource.Id.filterSectionAddressIsSearchingDeliveryAddress);

            // This InitCheckbox overload takes no icon, unlike the calls in the tax documents
            // section.
            InitCheckbox(isSearchingMainAddress, SharedStrings.BusinessPartnerFilterIsSearchingMainAddress, set, vm => vm.Filter.IsSearchingMainAddress);
            InitCheckbox(isSearchingDeliveryAddress, SharedStrings.BusinessPartnerFilterIsSearchingDeliveryAddress, set, vm => vm.Filter.IsSearchingDeliveryAddress);
        }
    }
}
