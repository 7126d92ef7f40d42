/*
 * Builds the sales overview filter section. It sets three captions, creates two
 * MvxAppCompatSpinner controls in code, places them into containers from the layout, and binds
 * each spinner's items and selection to the filter. One spinner picks the with-movement option,
 * and the other picks the date range type of the filter's DateFromToFilter. The date fields
 * themselves are bound by a DateFromToComponentViewFactory taken from the IoC container. Both
 * spinners use an MvxAdapter built on the caller's Android binding context.
 */
using Android.Content;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Core;
using Pohoda.Droid.Views.BindingContext;
using Android.Widget;
using MvvmCross;
using MvvmCross.Platforms.Android.Binding.Views;
using Pohoda.Core.Filters.SectionModels.ItemTemplateSections;

namespace Pohoda.Droid.Views.Filters.ViewFactories
{
    public class SalesOverviewFilterSectionViewFactory : FilterSectionWithToggleSupportViewFactoryBase<SalesOverviewFilterSectionViewModel>
    {
        protected override int SectionViewId => Resource.Layout._view_filter_section_sales_overview;

        protected override void AddSpecificViews(Context context, View view, CommonBindingContextOwner commonBindingContextOwner, MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, SalesOverviewFilterSectionViewModel> set)
        {
            // These views must all exist in the passed view. A null result makes the caption
            // assignments or the AddView calls below throw.
            var dateLiquidationCaptionView = view.FindViewById<TextView>(Resource.Id.sectionFilterLiquidationTextView);
            var quantityCaptionView = view.FindViewById<TextView>(Resource.Id.sectionFilterIntervalTextView);
            var intervalSalesViewContainer = view.FindViewById<LinearLayout>(Resource.Id.sectionFilterIntervalSalesContainer);
            var withMovementContainer = view.FindViewById<LinearLayout>(Resource.Id.sectionOtherOptionsSpinnerContainer);
            var withMovementCaptionView = view.FindViewById<TextView>(Resource.Id.sectionOtherOptionsSpinnerLabel);
            
            dateLiquidationCaptionView.Text = SharedStrings.LiqDate;
            quantityCaptionView.Text = SharedStrings.Interval;
            withMovementCaptionView.Text = SharedStrings.ItemTemplateWithMovement;

            // The spinner is built in code and added to a layout container. Null stands for no
            // attribute set, and the adapter takes the common binding context so that the
            // filter_spinner_item templates set below are inflated within it.
            var withMovementSpinner = new MvxAppCompatSpinner(context, null , new MvxAdapter(context, commonBindingContextOwner.AndroidBindingContext));
            withMovementSpinner.SetPadding(ElementMarginMedium, 0, 0, 0);
            withMovementSpinner.ItemTemplateId = Resource.Layout.filter_spinner_item;
            withMovementSpinner.DropDownItemTemplateId = Resource.Layout.filter_spinner_dropdown_item;
            
            withMovementContainer.AddView(withMovementSpinner);

            // ItemsSource supplies the options from ShowItemTemplateWithMovementList, and
            // SelectedItem ties the chosen entry to SelectedShowItemTemplateWithMovement.
            set.Bind(withMovementSpinner)
                .For(v => v.ItemsSource).To(vm => vm.Filter.ShowItemTemplateWithMovementList);

            set.Bind(withMovementSpinner)
                .For(v => v.SelectedItem).To(vm => vm.Filter.SelectedShowItemTemplateWithMovement);

            // Set up the same way as the first spinner, but its list and selection come from the
            // nested DateFromToFilter rather than from the filter itself.
            var intervalSalesSpinner = new MvxAppCompatSpinner(context, null, new MvxAdapter(context, commonBindingContextOwner.AndroidBindingContext));
            intervalSalesSpinner.SetPadding(ElementMarginMedium, 0, 0, 0);
            intervalSalesSpinner.ItemTemplateId = Resource.Layout.filter_spinner_item;
            intervalSalesSpinner.DropDownItemTemplateId = Resource.Layout.filter_spinner_dropdown_item;

            intervalSalesViewContainer.AddView(intervalSalesSpinner);

            set.Bind(intervalSalesSpinner)
                .For(v => v.ItemsSource).To(vm => vm.Filter.DateFromToFilter.DateRangeTypes);

            set.Bind(intervalSalesSpinner)
                .For(v => v.SelectedItem).To(vm => vm.Filter.DateFromToFilter.SelectedDateRangeType);

            // Resolve needs DateFromToComponentViewFactory to be available from the MvvmCross
            // container. BindComponent then receives the same set and view, typed by the section
            // model and view model pair.
            var dateFromToComponentViewFactory = Mvx.IoCProvider.Resolve<DateFromToComponentViewFactory>();
            
            dateFromToComponentViewFactory.BindComponent<SalesOverviewFilterSectionModel, SalesOverviewFilterSectionViewModel>(set, view);
        }
    }
}
