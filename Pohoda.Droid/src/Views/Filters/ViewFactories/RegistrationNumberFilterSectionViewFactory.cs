/*
 * Builds the registration number filter section. It looks up a text field and three checkbox views
 * in the view passed in, binds the text to the filter's registration number and its enabled state
 * to the view model, and hands each checkbox to the base class helper InitCheckbox with one
 * boolean filter flag. All bindings go into the set the caller passes, and nothing here applies
 * them.
 */
using Android.Content;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Core;
using Pohoda.Droid.Views.BindingContext;
using Pohoda.Droid.Widgets;

namespace Pohoda.Droid.Views.Filters.ViewFactories
{
    public class RegistrationNumberFilterSectionViewFactory : FilterSectionWithToggleSupportViewFactoryBase<RegistrationNumberFilterSectionViewModel>
    {
        protected override int SectionViewId => Resource.Layout._view_filter_section_registration_number;

        protected override void AddSpecificViews(Context context, View view, CommonBindingContextOwner commonBindingContextOwner, MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, RegistrationNumberFilterSectionViewModel> set)
        {
            var registrationNumberView = view.FindViewById<MultiLineTextView>(Resource.Id.filterOptionsItemNumberEditText);
            var serialNumberView = view.FindViewById<View>(Resource.Id.hasSerialNumberFilterCheckboxWithoutImage);
            var batchView = view.FindViewById<View>(Resource.Id.hasBatchFilterCheckboxWithoutImage);
            var withoutRegistrationNumberView = view.FindViewById<View>(Resource.Id.isWithoutRegistrationNumberCheckboxWithoutImage);

            // The same field gets two bindings. Its Text follows Filter.RegistrationNumber and its
            // Enabled state follows CanEditRegistrationNumberText, so the view model decides when
            // typing is allowed.
            set.Bind(registrationNumberView).For(v => v.Text)
                .To(vm => vm.Filter.RegistrationNumber);
            set.Bind(registrationNumberView).For(v => v.Enabled)
                .To(vm => vm.CanEditRegistrationNumberText);

            InitCheckbox(serialNumberView, SharedStrings.RegistrationNumberTypeSerialNumber, set, vm => vm.Filter.HasSerialNumber);
            InitCheckbox(batchView, SharedStrings.RegistrationNumberTypeBatch, set, vm => vm.Filter.HasBatch);
            InitCheckbox(withoutRegistrationNumberView, SharedStrings.RegistrationNumberTypeNone, set, vm => vm.Filter.IsWithoutRegistrationNumber);
        }
    }
}
