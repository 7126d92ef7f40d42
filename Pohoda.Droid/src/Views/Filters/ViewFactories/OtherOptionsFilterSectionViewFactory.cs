/*
 * Builds the Android view for the filter section that shows quantity and measure unit.
 * AddSpecificViews receives the section view and a binding set, gives two captions fixed texts
 * from shared strings, and binds two text widgets to the section's filter model.
 */
using Android.Content;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Core;
using Pohoda.Droid.Views.BindingContext;
using Android.Widget;
using Pohoda.Droid.Widgets;
using Pohoda.Core.Converters.Amounts.Prices;

namespace Pohoda.Droid.Views.Filters.ViewFactories
{
    public class OtherOptionsFilterSectionViewFactory : FilterSectionWithToggleSupportViewFactoryBase<OtherOptionsFilterSectionViewModel>
    {
        protected override int SectionViewId => Resource.Layout._view_filter_section_options;


        protected override void AddSpecificViews(Context context, View view,
            CommonBindingContextOwner commonBindingContextOwner,
            MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, OtherOptionsFilterSectionViewModel> set)
        {
            // Each id must be found in the passed view. FindViewById returns null otherwise, and
            // the caption assignments below then throw a NullReferenceException.
            var quantityCaption = view.FindViewById<TextView>(Resource.Id.titleQuantityTextView);
            var measureUnitCaption = view.FindViewById<TextView>(Resource.Id.titleMeasureUnitTextView);
            var quantityView = view.FindViewById<MultiLineTextView>(Resource.Id.quantityTextView);
            var measureUnitView = view.FindViewById<MultiLineTextView>(Resource.Id.measureUnitTextView);
            quantityCaption.Text = SharedStrings.ItemTemplateQuantityOnDeviceForUse;
            measureUnitCaption.Text = SharedStrings.ITUnit;
            // Quantity reaches the text through the PriceWithMaxFourDecimalPlaces converter, while
            // the measure unit below is bound with no conversion.
            set.Bind(quantityView).For(v => v.BindText())
                .To(vm => vm.Filter.Quantity).WithConversion<PriceWithMaxFourDecimalPlaces>();
            set.Bind(measureUnitView).For(v => v.BindText()).To(vm => vm.Filter.MeasureUnit);
        }
    }
}
