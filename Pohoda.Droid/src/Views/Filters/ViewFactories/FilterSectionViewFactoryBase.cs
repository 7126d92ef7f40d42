/*
 * Base for factories that each build one filter section: a layout is inflated into the filter's
 * LinearLayout and bound to a section view model of type TFilterSectionViewModel.
 * InflateSectionFilter fixes the order of work. It reads the margin dimensions, inflates and
 * appends the view, and then, inside a delayed binding, lets the subclass add its title-row and
 * control bindings to one shared set. The base then adds the section's visibility binding and
 * applies the set. Subclasses call the protected InitCheckbox and InitSpinner helpers from
 * AddSpecificViews to fill that set.
 */
using System;
using System.Linq.Expressions;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.Plugin.Visibility;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Core.Util;
using Pohoda.Droid.Views.BindingContext;
using Pohoda.Droid.Widgets;

namespace Pohoda.Droid.Views.Filters.ViewFactories
{
    [IocRegisterIncludingInterfacesAsMultiInstance]
    public abstract class FilterSectionViewFactoryBase<TFilterSectionViewModel> : IFilterSectionViewFactory<TFilterSectionViewModel> where TFilterSectionViewModel : IFilterSectionViewModel
    {
        protected abstract int SectionViewId { get; }

        protected abstract void CreateAndBindTitleRow(MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, TFilterSectionViewModel> set, View view);
        
        /// <summary>
        /// Subclass hook that finds or creates its controls inside view and adds their bindings to
        /// set. Bindings added here only take effect when the base calls Apply afterwards.
        /// </summary>
        protected abstract void AddSpecificViews(Context context, View view, CommonBindingContextOwner commonBindingContextOwner, MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, TFilterSectionViewModel> set);

        /// <summary>
        /// These are pixel margins filled by InitLayoutProperties. They stay 0 until
        /// InflateSectionFilter has run, so helpers that use them are reliable only when called
        /// from the hooks it invokes.
        /// </summary>
        protected int ElementMarginSmall { get; private set; }
        protected int ElementMarginMedium { get; private set; }
        protected int ElementMarginLarge { get; private set; }

        public void InflateSectionFilter(Context context, LinearLayout filterMainLinearLayout, CommonBindingContextOwner bindingOwner)
        {
            InitLayoutProperties(context);
            
            // The view is inflated with no parent and then appended, so each section becomes the
            // last child of the filter layout at the time it is added.
            var view = bindingOwner.BindingInflate(SectionViewId, null);
            filterMainLinearLayout.AddView(view);

            // The binding set is built inside DelayBind, so it is created when the binding owner
            // runs its delayed bindings rather than during this call.
            bindingOwner.DelayBind(() =>
            {
                var set = bindingOwner.CreateBindingSet<IMvxBindingContextOwner, TFilterSectionViewModel>();
                CreateAndBindTitleRow(set, view);
                AddSpecificViews(context, view, bindingOwner, set);
                // This binding is added after the subclass bindings, so the whole section follows
                // IsFilterVisible. The converter maps true to Visible and false to Gone.
                set.Bind(view).For(v => v.Visibility).To(vm => vm.IsFilterVisible).WithConversion<MvxVisibilityValueConverter>();
                set.Apply();
            });
        }

        private void InitLayoutProperties(Context context)
        {
            // GetDimension returns a float in pixels, and Convert.ToInt32 rounds half to even:
            // 12.5 px becomes 12 and 13.5 px becomes 14.
            ElementMarginSmall = Convert.ToInt32(context.Resources.GetDimension(Resource.Dimension.element_margin_small));
            ElementMarginMedium = Convert.ToInt32(context.Resources.GetDimension(Resource.Dimension.element_margin_medium));
            ElementMarginLarge = Convert.ToInt32(context.Resources.GetDimension(Resource.Dimension.element_margin_large));
        }

        /// <summary>
        /// Expects view to be a row that contains textView_text and checkbox. The label is set
        /// once, directly, while the checked state stays bound to sourceExpression.
        /// </summary>
        protected void InitCheckbox(View view, string checkboxText, MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, TFilterSectionViewModel> set, Expression<Func<TFilterSectionViewModel, object>> sourceExpression)
        {
            var textView = view.FindViewById<TextView>(Resource.Id.textView_text);
            var checkbox = view.FindViewById<CheckBox>(Resource.Id.checkbox);

            textView.Text = checkboxText;
            set.Bind(checkbox).For(v => v.BindChecked()).To(sourceExpression);
        }

        /// <summary>
        /// Same row as the plain overload, but the checkbox's Enabled state is also bound, to
        /// enabledExpression.
        /// </summary>
        protected void InitCheckbox(View view, string checkboxText, MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, TFilterSectionViewModel> set, Expression<Func<TFilterSectionViewModel, object>> sourceExpression, Expression<Func<TFilterSectionViewModel, object>> enabledExpression)
        {
            var textView = view.FindViewById<TextView>(Resource.Id.textView_text);
            var checkbox = view.FindViewById<CheckBox>(Resource.Id.checkbox);

            textView.Text = checkboxText;
            set.Bind(checkbox).For(v => v.BindChecked()).To(sourceExpression);
            set.Bind(checkbox).For(v => v.Enabled).To(enabledExpression);
        }

        /// <summary>
        /// For rows that also carry imageView_icon. The icon is set once from a drawable resource
        /// and is not bound.
        /// </summary>
        protected void InitCheckbox(View view, int imageId, string checkboxText, MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, TFilterSectionViewModel> set, Expression<Func<TFilterSectionViewModel, object>> sourceExpression)
        {
            var imageView = view.FindViewById<ImageView>(Resource.Id.imageView_icon);
            var textView = view.FindViewById<TextView>(Resource.Id.textView_text);
            var checkbox = view.FindViewById<CheckBox>(Resource.Id.checkbox);

            textView.Text = checkboxText;
            imageView.SetImageResource(imageId);
            set.Bind(checkbox).For(v => v.BindChecked()).To(sourceExpression);
        }

        protected void InitSpinner(Context context, LinearLayout hostLinearLayout, CommonBindingContextOwner commonBindingContextOwner, MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, TFilterSectionViewModel> set, Expression<Func<TFilterSectionViewModel, object>> sourceExpressionItemSource, Expression<Func<TFilterSectionViewModel, object>> sourceExpressionSelectedItem)
        {
            // The spinner is created in code with an MvxAdapter on the owner's Android binding
            // context, so its rows are inflated from the item templates set below. It is indented
            // by the medium margin and appended to hostLinearLayout.
            var spinner = new MvxAppCompatSpinner(context, null, new MvxAdapter(context, commonBindingContextOwner.AndroidBindingContext));
            spinner.SetPadding(ElementMarginMedium, 0, 0, 0);
            spinner.ItemTemplateId = Resource.Layout.mvxspinner_filter_item_simple;
            spinner.DropDownItemTemplateId = Resource.Layout.mvxspinner_filter_dropdown_item_simple;
            hostLinearLayout.AddView(spinner);

            set.Bind(spinner).For(v => v.ItemsSource).To(sourceExpressionItemSource);
            set.Bind(spinner).For(v => v.SelectedItem).To(sourceExpressionSelectedItem);
        }
    }
}
