/*
 * Base for filter section factories whose sections can be switched on and off. It binds the title
 * row to the section view model's title, active state and click command. It also offers helpers
 * that build a data-bound spinner for choosing one value from a list. InitDateFromToSpinner labels
 * the interval row and delegates to InitSpinnerWithEnum, which creates the spinner, adds it to the
 * given layout and binds its items, selection and enabled state.
 */
using System;
using System.Linq.Expressions;
using Android.Content;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.Plugin.Visibility;
using Pohoda.Core;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Droid.Converters.Filters;
using Pohoda.Droid.Views.BindingContext;

namespace Pohoda.Droid.Views.Filters.ViewFactories
{
    public abstract class
        FilterSectionWithToggleSupportViewFactoryBase<TFilterSectionViewModel> :
            FilterSectionViewFactoryBase<TFilterSectionViewModel>
        where TFilterSectionViewModel : IFilterSectionWithToggleSupportViewModel
    {
        /// <summary>
        /// The whole title row is clickable. The arrow icon and the changes indicator both follow
        /// IsFilterActive, so toggling through TitleRowClickCommand updates both at once.
        /// </summary>
        protected override void CreateAndBindTitleRow(
            MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, TFilterSectionViewModel> set, View view)
        {
            var itemContentLayout = view.FindViewById<LinearLayout>(Resource.Id.itemContentLayout);
            var sectionTitleTextView = view.FindViewById<TextView>(Resource.Id.sectionTitle);
            var sectionArrowIcon = view.FindViewById<ImageView>(Resource.Id.sectionArrowIcon);
            var headerChangesIndicator = view.FindViewById<LinearLayout>(Resource.Id.headerChangesIndicator);

            set.Bind(sectionTitleTextView).For(v => v.BindText()).To(vm => vm.FilterTitle);
            set.Bind(sectionArrowIcon).For(v => v.BindDrawableId()).To(vm => vm.IsFilterActive)
                .WithConversion<FilterArrowIconValueConverter>();
            // MvxVisibilityValueConverter maps true to visible and false to gone, so the indicator
            // shows only while the filter is active.
            set.Bind(headerChangesIndicator).For(v => v.Visibility).To(vm => vm.IsFilterActive)
                .WithConversion<MvxVisibilityValueConverter>();
            set.Bind(itemContentLayout).For(v => v.BindClick()).To(vm => vm.TitleRowClickCommand);
        }

        /// <summary>
        /// Expects the view to contain dateFromToPartLayout and dateRangeTitle; the spinner is
        /// appended to that layout.
        /// </summary>
        protected void InitDateFromToSpinner(Context context, CommonBindingContextOwner commonBindingContextOwner,
            View view, MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, TFilterSectionViewModel> set,
            Expression<Func<TFilterSectionViewModel, object>> sourceExpressionDateRangeTypes,
            Expression<Func<TFilterSectionViewModel, object>> sourceExpressionSelectedDateRangeType,
            Expression<Func<TFilterSectionViewModel, object>> sourceExpressionIsDateFromToPartEnabled = null)
        {
            var spinnerLayout = view.FindViewById<LinearLayout>(Resource.Id.dateFromToPartLayout);
            var spinnerTitle = view.FindViewById<TextView>(Resource.Id.dateRangeTitle);
            spinnerTitle.Text = SharedStrings.Interval;

            InitSpinnerWithEnum(context, commonBindingContextOwner, spinnerLayout, set,
                sourceExpressionDateRangeTypes, sourceExpressionSelectedDateRangeType,
                sourceExpressionIsDateFromToPartEnabled);
        }

        /// <summary>
        /// Each call creates a new spinner and adds it to linearLayout, so calling it twice for one
        /// layout leaves two spinners there.
        /// </summary>
        protected void InitSpinnerWithEnum(Context context, CommonBindingContextOwner commonBindingContextOwner, LinearLayout linearLayout,
            MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, TFilterSectionViewModel> set,
            Expression<Func<TFilterSectionViewModel, object>> sourceExpressionDateRangeTypes,
            Expression<Func<TFilterSectionViewModel, object>> sourceExpressionSelectedDateRangeType,
            Expression<Func<TFilterSectionViewModel, object>> sourceExpressionIsDateFromToPartEnabled = null)
        {
            // The adapter takes the owner's Android binding context, so item templates inflate and
            // bind within the same context as the section.
            var spinner = new MvxAppCompatSpinner(context, null,
                new MvxAdapter(context, commonBindingContextOwner.AndroidBindingContext))
            {
                ItemTemplateId = Resource.Layout.list_item_pohoda_spinner,
                DropDownItemTemplateId = Resource.Layout.spinner_dropdown_item_pohoda
            };

            // Only left padding is set, indenting the spinner from its title by
            // ElementMarginMedium.
            spinner.SetPadding(ElementMarginMedium, 0, 0, 0);
            linearLayout.AddView(spinner);
            // When no enabled expression is given, the spinner is enabled only while the section
            // is active. DateFromToFilterSectionViewFactory relies on this default.
            if (sourceExpressionIsDateFromToPartEnabled == null)
            {
                sourceExpressionIsDateFromToPartEnabled = vm => vm.IsFilterActive;
            }

            set.Bind(spinner).For(v => v.ItemsSource).To(sourceExpressionDateRangeTypes);
            set.Bind(spinner).For(v => v.SelectedItem).To(sourceExpressionSelectedDateRangeType);

            set.Bind(spinner).For(v => v.Enabled).To(sourceExpressionIsDateFromToPartEnabled);
        }
    }
}
