/*
 * Supplies the layout and bindings for a document filter's summary section. Derived factories fix
 * only the summary model type and may override either currency section. AddSpecificViews binds the
 * home rows, then the visibility of the foreign container, then the foreign rows. All rows go
 * through InitTextAndAmount, which binds a row's title and amount and, for VAT rows, its
 * visibility.
 */
using System;
using System.Linq.Expressions;
using Android.Content;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Plugin.Visibility;
using Pohoda.Core.Converters;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Droid.Views.BindingContext;

namespace Pohoda.Droid.Views.Filters.ViewFactories
{
    /// <summary>
    /// Summary card of a document filter: a header that recomputes the totals, the home currency
    /// rows (total, VAT, without VAT) and the same rows in the foreign currency, shown only when
    /// the summary has a foreign currency. Each row is a title and an amount; rows missing from a
    /// derived factory's layout are skipped.
    /// </summary>
    public abstract class DocumentFilterSummarySectionViewFactoryBase<TDocumentFilterSummaryModel>
        : FilterSectionViewFactoryBase<DocumentFilterSummaryViewModel<TDocumentFilterSummaryModel>>
        where TDocumentFilterSummaryModel : DocumentFilterSummaryModel, new()
    {
        /// <summary>
        /// Every derived factory uses this one layout, and the row ids looked up below refer to it.
        /// </summary>
        protected override int SectionViewId => Resource.Layout.partial_filter_section_document_filter_summary;

        /// <summary>
        /// Tapping the header layout runs TitleRowClickCommand, while the header image has its own
        /// RecomputeSummaryClickCommand.
        /// </summary>
        protected override void CreateAndBindTitleRow(MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, DocumentFilterSummaryViewModel<TDocumentFilterSummaryModel>> set, View view)
        {
            var headerLayout = view.FindViewById<LinearLayout>(Resource.Id.summaryHeaderLinearLayout);
            var headerTextView = view.FindViewById<TextView>(Resource.Id.summaryHeaderTextView);
            var recomputeImageView = view.FindViewById<ImageView>(Resource.Id.summaryHeaderImageView);

            set.Bind(headerTextView).For(v => v.BindText()).To(vm => vm.FilterTitle);
            set.Bind(headerLayout).For(v => v.BindClick()).To(vm => vm.TitleRowClickCommand);
            set.Bind(recomputeImageView).For(v => v.BindClick()).To(vm => vm.RecomputeSummaryClickCommand);
        }

        protected override void AddSpecificViews(Context context, View view, CommonBindingContextOwner commonBindingContextOwner, MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, DocumentFilterSummaryViewModel<TDocumentFilterSummaryModel>> set)
        {
            CreateAndBindHomeCurrencySection(view, set);

            var foreignLinearLayout = view.FindViewById<LinearLayout>(Resource.Id.foreignLinearLayout);
            // A layout without the foreign container gets no visibility binding, but any foreign
            // rows it has are still bound below.
            if (foreignLinearLayout != null)
            {
                // MvxVisibilityValueConverter turns the flag into Visible or Gone. A Gone
                // container also hides every foreign row inside it, whatever their own visibility.
                set.Bind(foreignLinearLayout).For(v => v.Visibility)
                    .To(vm => vm.DocumentFilterSummary.IsForeignCurrencySectionVisible)
                    .WithConversion<MvxVisibilityValueConverter>();
            }

            CreateAndBindForeignCurrencySection(view, set);
        }

        /// <summary>
        /// Virtual, so a derived factory can bind other or extra rows. The three base rows are
        /// bound only if the override calls the base.
        /// </summary>
        protected virtual void CreateAndBindHomeCurrencySection(View view, MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, DocumentFilterSummaryViewModel<TDocumentFilterSummaryModel>> set)
        {
            // The total row passes no VAT flag, so it gets no visibility binding and stays as the
            // layout sets it.
            InitTextAndAmount(view.FindViewById(Resource.Id.totalPriceFilterTextAndAmount), set,
                vm => vm.DocumentFilterSummary.TotalPrice, vm => vm.DocumentFilterSummary.TotalPriceTitle);

            var totalVatRow = view.FindViewById(Resource.Id.totalVatFilterTextAndAmount);
            // The VAT and without-VAT rows pass true, so they hide when
            // AreVatPayerDependentPropertiesVisible is false.
            InitTextAndAmount(totalVatRow, set,
                vm => vm.DocumentFilterSummary.TotalVat, vm => vm.DocumentFilterSummary.TotalVatTitle, true);

            var totalPriceWithoutVatRow = view.FindViewById(Resource.Id.totalPriceWithoutVatFilterTextAndAmount);
            InitTextAndAmount(totalPriceWithoutVatRow, set,
                vm => vm.DocumentFilterSummary.TotalPriceWithoutVat, vm => vm.DocumentFilterSummary.TotalPriceWithoutVatTitle, true);
        }

        /// <summary>
        /// Mirrors the home section, using the Foreign amount and title properties.
        /// </summary>
        protected virtual void CreateAndBindForeignCurrencySection(View view, MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, DocumentFilterSummaryViewModel<TDocumentFilterSummaryModel>> set)
        {
            InitTextAndAmount(view.FindViewById(Resource.Id.foreignTotalPriceFilterTextAndAmount), set,
                vm => vm.DocumentFilterSummary.ForeignTotalPrice, vm => vm.DocumentFilterSummary.ForeignTotalPriceTitle);

            InitTextAndAmount(view.FindViewById(Resource.Id.foreignTotalVatFilterTextAndAmount), set,
                vm => vm.DocumentFilterSummary.ForeignTotalVat, vm => vm.DocumentFilterSummary.ForeignTotalVatTitle, true);

            InitTextAndAmount(view.FindViewById(Resource.Id.foreignTotalPriceWithoutVatFilterTextAndAmount), set,
                vm => vm.DocumentFilterSummary.ForeignTotalPriceWithoutVat, vm => vm.DocumentFilterSummary.ForeignTotalPriceWithoutVatTitle, true);
        }

        /// <summary>
        /// Binds one summary row: its amountTitleTextView to the title and its amountTextView to
        /// the amount with two decimals. A row that the layout lacks is skipped; a VAT row hides
        /// for companies that do not pay VAT.
        /// </summary>
        protected void InitTextAndAmount(View totalAmountRow,
            MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, DocumentFilterSummaryViewModel<TDocumentFilterSummaryModel>> set,
            Expression<Func<DocumentFilterSummaryViewModel<TDocumentFilterSummaryModel>, object>> amountExpression,
            Expression<Func<DocumentFilterSummaryViewModel<TDocumentFilterSummaryModel>, object>> titleExpression,
            bool isVatPayerDependent = false)
        {
            // Derived layouts may omit any row, and a missing one simply gets no bindings.
            if (totalAmountRow == null)
                return;

            // Each row includes its own amountTitleTextView and amountTextView, so lookups start
            // from the row and not from the whole view.
            var titleTextView = totalAmountRow.FindViewById<TextView>(Resource.Id.amountTitleTextView);
            var amountTextView = totalAmountRow.FindViewById<TextView>(Resource.Id.amountTextView);

            // The title text comes straight from the expression, with no converter.
            set.Bind(titleTextView).For(v => v.BindText()).To(titleExpression);
            set.Bind(amountTextView).For(v => v.BindText()).To(amountExpression)
                .WithConversion<PriceWithoutCurrencySymbolValueConverter>();

            if (isVatPayerDependent)
            {
                // In the foreign section, a VAT row shows only while both the container and this
                // flag allow it.
                set.Bind(totalAmountRow).For(v => v.BindVisible())
                    .To(vm => vm.DocumentFilterSummary.AreVatPayerDependentPropertiesVisible);
            }
        }
    }
}
