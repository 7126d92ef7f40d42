/*
 * Builds the registration number section for the registration number filter, using the same layout
 * as RegistrationNumberFilterSectionViewFactory. Beyond that factory's text and checkbox bindings,
 * it shows or hides the checkbox for items without a registration number by a view model flag. It
 * also passes InitCheckbox an extra view model expression, IsHasSerialNumberEnabled, for two of
 * the three checkboxes.
 */
using Android.Content;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Core;
using Pohoda.Droid.Views.BindingContext;
using Pohoda.Droid.Widgets;
using MvvmCross.Plugin.Visibility;

namespace Pohoda.Droid.Views.Filters.ViewFactories
{
    public class RegistrationNumberForRegistrationNumberFilterSectionViewFactory : FilterSectionWithToggleSupportViewFactoryBase<RegistrationNumberForRegistrationNumberFilterSectionViewModel>
    {
        protected override int SectionViewId => Resource.Layout._view_filter_section_registration_number;

        protected override void AddSpecificViews(Context context, View view, CommonBindingContextOwner commonBindingContextOwner, MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, RegistrationNumberForRegistrationNumberFilterSectionViewModel> set)
        {
            var registrationNumberView = view.FindViewById<MultiLineTextView>(Resource.Id.filterOptionsItemNumberEditText);
            var serialNumberView = view.FindViewById<View>(Resource.Id.hasSerialNumberFilterCheckboxWithoutImage);
            var batchView = view.FindViewById<View>(Resource.Id.hasBatchFilterCheckboxWithoutImage);
            var withoutRegistrationNumberView = view.FindViewById<View>(Resource.Id.isWithoutRegistrationNumberCheckboxWithoutImage);

            set.Bind(registrationNumberView).For(v => v.Text)
               .To(vm => vm.Filter.RegistrationNumber);
            set.Bind(registrationNumberView).For(v => v.Enabled)
                .To(vm => vm.CanEditRegistrationNumberText);
            // MvxVisibilityValueConverter maps true to Visible and false to Gone. When
            // IsWithoutRegistrationNumberVisible is false, the checkbox takes no space in the
            // layout.
            set.Bind(withoutRegistrationNumberView).For(v => v.Visibility)
                .To(vm => vm.IsWithoutRegistrationNumberVisible).WithConversion<MvxVisibilityValueConverter>();
            // Only these two checkboxes get the extra IsHasSerialNumberEnabled expression. The
            // last checkbox gets none and relies on the visibility binding above.
            InitCheckbox(serialNumberView, SharedStrings.RegistrationNumberTypeSerialNumber, set, vm => vm.Filter.HasSerialNumber, vm => vm.IsHasSerialNumberEnabled);
            InitCheckbox(batchView, SharedStrings.RegistrationNumberTypeBatch, set, vm => vm.Filter.HasBatch, vm => vm.IsHasSerialNumberEnabled);
            InitCheckbox(withoutRegistrationNumberView, SharedStrings.RegistrationNumberTypeNone, set, vm => vm.Filter.IsWithoutRegistrationNumber);
        }
    }
}
