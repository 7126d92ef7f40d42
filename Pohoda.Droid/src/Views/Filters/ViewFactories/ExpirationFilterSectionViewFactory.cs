/*
 * Adds the expiration filter section. A spinner for choosing the expiration date type is built in
 * code, padded, given display and dropdown item templates, and placed in its holder layout. Its
 * list, its selection and its enabled state are bound to the view model. InitDateFromToSpinner
 * then sets up the date-range spinner. A DateFromToComponentViewFactory resolved from the IoC
 * container binds the from/to date part into the same binding set and view.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using Pohoda.Core.Filters.SectionModels.ItemTemplateSections;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Droid.Views.BindingContext;

namespace Pohoda.Droid.Views.Filters.ViewFactories
{
	public class ExpirationFilterSectionViewFactory : FilterSectionWithToggleSupportViewFactoryBase<ExpirationFilterSectionViewModel>
	{
		protected override int SectionViewId => Resource.Layout.include_expiration_filter_section;

		protected override void AddSpecificViews(Context context, View view, CommonBindingContextOwner commonBindingContextOwner, MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, ExpirationFilterSectionViewModel> fluentBindingDescriptionSet)
		{
			var expirationDateTypeHolderView = view.FindViewById<LinearLayout>(Resource.Id.expirationFilterExpirationDateTypeHolderView);

			var expirationDateTypeSpinner = new MvxAppCompatSpinner(context, null, new MvxAdapter(context, commonBindingContextOwner.AndroidBindingContext));
			// Only the left edge gets padding (ElementMarginMedium); the top, right and bottom
			// stay at zero.
			expirationDateTypeSpinner.SetPadding(ElementMarginMedium, 0, 0, 0);
			// The closed spinner uses the display template, while its open list uses the separate
			// dropdown template on the next line.
			expirationDateTypeSpinner.ItemTemplateId = Resource.Layout.spinner_item_template_filter_display;
			expirationDateTypeSpinner.DropDownItemTemplateId = Resource.Layout.spinner_item_template_filter_dropdown;
			expirationDateTypeHolderView.AddView(expirationDateTypeSpinner);

			fluentBindingDescriptionSet.Bind(expirationDateTypeSpinner).For(v => v.ItemsSource).To(vm => vm.Filter.ExpirationDateTypes);
			fluentBindingDescriptionSet.Bind(expirationDateTypeSpinner).For(v => v.SelectedItem).To(vm => vm.Filter.SelectedExpirationDate);
			// The spinner is disabled, not hidden, when IsExpirationRangeEnabled is false.
			fluentBindingDescriptionSet.Bind(expirationDateTypeSpinner).For(v => v.Enabled).To(vm => vm.IsExpirationRangeEnabled);

			// The date-range spinner takes its list, its selection and its enabled flag from
			// Filter.DateFromToFilter and Filter.IsDateFromToPartEnabled.
			InitDateFromToSpinner(context, commonBindingContextOwner, view, fluentBindingDescriptionSet, vm => vm.Filter.DateFromToFilter.DateRangeTypes, vm => vm.Filter.DateFromToFilter.SelectedDateRangeType, vm => vm.Filter.IsDateFromToPartEnabled);

			// DateFromToComponentViewFactory must be registered with the MvvmCross IoC container,
			// or Resolve fails. The generic arguments tie the component to this section's model
			// and view model types.
			Mvx.IoCProvider.Resolve<DateFromToComponentViewFactory>().BindComponent<ExpirationFilterSectionModel, ExpirationFilterSectionViewModel>(fluentBindingDescriptionSet, view);
		}
	}
}
