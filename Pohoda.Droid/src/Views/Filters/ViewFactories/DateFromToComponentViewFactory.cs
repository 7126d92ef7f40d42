/*
 * Binds the six views of a date from/to block to the filter section view model that is the binding
 * set's source. The method is generic over the section model and view model, so it serves every
 * section whose view model derives from FilterSectionWithDateFromToViewModelBase. It keeps no
 * state between calls.
 */
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding;
using Pohoda.Core.Converters;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Core.Util;
using Pohoda.Droid.Binding;

namespace Pohoda.Droid.Views.Filters.ViewFactories
{
    /// <summary>
    /// The date from/to part of a filter section: each end shows its date, is picked with its
    /// calendar button (enabled while the section's date part is) and is cleared with its clear
    /// button, shown only while that end is set.
    /// </summary>
    [IocRegisterIncludingInterfacesAsSingleton]
    public class DateFromToComponentViewFactory
    {
        public void BindComponent<TFilterSectionModel, TFilterSectionViewModel>(
            MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, TFilterSectionViewModel> set, View view)
            where TFilterSectionModel : FilterWithDateFromToSectionModelBase
            where TFilterSectionViewModel : FilterSectionWithDateFromToViewModelBase<TFilterSectionModel>
        {
            // Views are looked up by id inside the given view, so the same layout block can appear
            // in several sections.
            var dateFromTextView = view.FindViewById<TextView>(Resource.Id.dateFromTextView);
            var dateFromImageButton = view.FindViewById<ImageButton>(Resource.Id.dateFromImageButton);
            var dateFromClearButton = view.FindViewById<View>(Resource.Id.dateFromClearButton);
            var dateToTextView = view.FindViewById<TextView>(Resource.Id.dateToTextView);
            var dateToImageButton = view.FindViewById<ImageButton>(Resource.Id.dateToImageButton);
            var dateToClearButton = view.FindViewById<View>(Resource.Id.dateToClearButton);

            // DateValueConverter turns the date into the shown text.
            set.Bind(dateFromTextView).For(v => v.BindText()).To(vm => vm.Filter.DateFromToFilter.DateFrom).WithConversion<DateValueConverter>();
            // The calendar button is bound to the same DateFrom that the text view shows, so a
            // picked date appears there.
            set.Bind(dateFromImageButton).For(PickDateBinding.PickDate).To(vm => vm.Filter.DateFromToFilter.DateFrom);
            // Both calendar buttons follow the one IsDateFromToPartEnabled flag.
            set.Bind(dateFromImageButton).For(v => v.Enabled).To(vm => vm.Filter.IsDateFromToPartEnabled);
            set.Bind(dateFromClearButton).For(v => v.BindVisible()).To(vm => vm.IsClearDateFromButtonVisible);
            set.Bind(dateFromClearButton).For(v => v.BindClick()).To(vm => vm.ClearDateFromCommand);

            // The to end repeats the from bindings against DateTo and the to-specific clear
            // visibility and command.
            set.Bind(dateToTextView).For(v => v.BindText()).To(vm => vm.Filter.DateFromToFilter.DateTo).WithConversion<DateValueConverter>();
            set.Bind(dateToImageButton).For(PickDateBinding.PickDate).To(vm => vm.Filter.DateFromToFilter.DateTo);
            set.Bind(dateToImageButton).For(v => v.Enabled).To(vm => vm.Filter.IsDateFromToPartEnabled);
            set.Bind(dateToClearButton).For(v => v.BindVisible()).To(vm => vm.IsClearDateToButtonVisible);
            set.Bind(dateToClearButton).For(v => v.BindClick()).To(vm => vm.ClearDateToCommand);
        }
    }
}
