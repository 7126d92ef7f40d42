/*
 * Builds the Android filter-summary section for cash transaction documents. It supplies a layout
 * resource and wires that layout's views to a DocumentFilterSummaryViewModel through an MvvmCross
 * fluent binding set. The title-row method binds the home and foreign header rows. In each header,
 * the arrow icon and the visibility of the child layout both follow a single active flag, so one
 * value drives both. Each currency-section method binds six rows, a receipt group and an issue
 * group, each with an amount, a VAT and a price-without-VAT row. It then hands the same view and
 * set to the base implementation.
 */
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Plugin.Visibility;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Droid.Converters.Filters;

namespace Pohoda.Droid.Views.Filters.ViewFactories
{
	/// <summary>
	/// Fills in the hooks of DocumentFilterSummarySectionViewFactoryBase for
	/// CashTransactionFilterSummaryModel. Bindings are only added to the set passed in, and nothing
	/// in this class applies that set.
	/// </summary>
	public class CashTransactionFilterSummarySectionViewFactory : DocumentFilterSummarySectionViewFactoryBase<CashTransactionFilterSummaryModel>
	{
		/// <summary>
		/// Layout inflated for this section. Every Resource.Id looked up below must exist in it,
		/// because each lookup result goes straight into a binding or a SetPadding call.
		/// </summary>
		protected override int SectionViewId => Resource.Layout.partial_filter_section_cash_transaction_document_filter_summary;

		protected override void CreateAndBindTitleRow(MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, DocumentFilterSummaryViewModel<CashTransactionFilterSummaryModel>> set, View view)
		{
			var homeSummaryRow = view.FindViewById<LinearLayout>(Resource.Id.home_summary_row);
			var homeFilterTextView = view.FindViewById<TextView>(Resource.Id.home_filter_TextView);
			var homeFilterImageView = view.FindViewById<ImageView>(Resource.Id.home_filter_ImageView);
			var homeExpandChildrenLayout = view.FindViewById<LinearLayout>(Resource.Id.home_expand_children_layout);
			var recomputeSummaryImageView = view.FindViewById<ImageView>(Resource.Id.recompute_summary_ImageView);

			// Both the whole home row and its arrow icon are bound to HomeTitleRowClickCommand, so
			// a tap on either runs the same command.
			set.Bind(homeSummaryRow).For((v) => v.BindClick()).To(vm => vm.DocumentFilterSummary.HomeTitleRowClickCommand);
			set.Bind(homeFilterTextView).For((v) => v.BindText()).To(vm => vm.DocumentFilterSummary.HomeFilterTitle);
			// The arrow drawable comes from the same IsHomeSummaryActive flag that sets the
			// children layout's visibility below, which keeps the icon and the content in step.
			set.Bind(homeFilterImageView).For((v) => v.BindDrawableId())
				.To(vm => vm.DocumentFilterSummary.IsHomeSummaryActive)
				.WithConversion<FilterArrowIconValueConverter>();
			set.Bind(homeFilterImageView).For((v) => v.BindClick()).To(vm => vm.DocumentFilterSummary.HomeTitleRowClickCommand);
			// MvxVisibilityValueConverter maps true to visible and false to gone, so the home
			// children layout collapses entirely while the flag is false.
			set.Bind(homeExpandChildrenLayout).For((v) => v.Visibility)
				.To(vm => vm.DocumentFilterSummary.IsHomeSummaryActive)
				.WithConversion<MvxVisibilityValueConverter>();

			// The recompute command is taken from the section view model itself, not from
			// DocumentFilterSummary like every other binding in this method.
			set.Bind(recomputeSummaryImageView).For((v) => v.BindClick()).To(vm => vm.RecomputeSummaryClickCommand);

			var foreignSummaryRow = view.FindViewById<LinearLayout>(Resource.Id.foreign_summary_row);
			// The foreign text and icon are searched inside foreignSummaryRow rather than the
			// whole view, so in the layout they must be descendants of that row.
			var foreignFilterTextView = foreignSummaryRow.FindViewById<TextView>(Resource.Id.foreign_filter_TextView);
			var foreignFilterImageView = foreignSummaryRow.FindViewById<ImageView>(Resource.Id.foreign_filter_ImageView);
			var foreignExpandChildrenLayout = view.FindViewById<LinearLayout>(Resource.Id.foreign_expand_children_layout);

			set.Bind(foreignFilterTextView).For((v) => v.BindText()).To(vm => vm.DocumentFilterSummary.ForeignFilterTitle);

			set.Bind(foreignFilterImageView).For((v) => v.BindDrawableId())
				.To(vm => vm.DocumentFilterSummary.IsForeignSummaryActive)
				.WithConversion<FilterArrowIconValueConverter>();
			// Unlike the home header, only the foreign arrow icon gets a click binding;
			// foreignSummaryRow itself is used just as a lookup root.
			set.Bind(foreignFilterImageView).For((v) => v.BindClick()).To(vm => vm.DocumentFilterSummary.ForeignTitleRowClickCommand);
			set.Bind(foreignExpandChildrenLayout).For((v) => v.Visibility)
				.To(vm => vm.DocumentFilterSummary.IsForeignSummaryActive)
				.WithConversion<MvxVisibilityValueConverter>();
		}

		protected override void CreateAndBindHomeCurrencySection(View view, MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, DocumentFilterSummaryViewModel<CashTransactionFilterSummaryModel>> set)
		{
			// The row found by total_count_row is bound to the receipt total amount and its title,
			// and opens the receipt group of three rows.
			var totalCountRow = view.FindViewById<View>(Resource.Id.total_count_row);

			InitTextAndAmount(
				totalAmountRow: totalCountRow,
				set: set,
				amountExpression: vm => vm.DocumentFilterSummary.TotalAmountReceipt,
				titleExpression: vm => vm.DocumentFilterSummary.TotalAmountReceiptTitle);

			// Celkova DPH
			var totalVatRow = view.FindViewById<View>(Resource.Id.total_vat_row);

			InitTextAndAmount(
				totalAmountRow: totalVatRow,
				set: set,
				amountExpression: vm => vm.DocumentFilterSummary.TotalVatReceipt,
				titleExpression: vm => vm.DocumentFilterSummary.TotalVatTitle);

			// This VAT row and the price-without-VAT rows are visible only while
			// AreVatPayerDependentPropertiesVisible is true. The receipt and issue total rows have
			// no visibility binding and always stay shown.
			set.Bind(totalVatRow).For((v) => v.BindVisible()).To(vm => vm.DocumentFilterSummary.AreVatPayerDependentPropertiesVisible);

			// Cena celkem bez DPH
			var totalPriceWithoutVatRow = view.FindViewById<View>(Resource.Id.total_price_without_vat_row);
			// Bottom padding of ElementMarginSmall is set in code on the last row of each group,
			// which spaces that group off from what follows.
			totalPriceWithoutVatRow.SetPadding(0, 0, 0, ElementMarginSmall);

			InitTextAndAmount(
				totalAmountRow: totalPriceWithoutVatRow,
				set: set,
				amountExpression: vm => vm.DocumentFilterSummary.TotalPriceWithoutVatReceipt,
				titleExpression: vm => vm.DocumentFilterSummary.TotalPriceWithoutVatTitle);

			set.Bind(totalPriceWithoutVatRow).For((v) => v.BindVisible()).To(vm => vm.DocumentFilterSummary.AreVatPayerDependentPropertiesVisible);

			// Cena celkem s DPH
			var totalAmountRow = view.FindViewById<View>(Resource.Id.total_amount_row);

			// The issue group starts here and mirrors the three receipt rows, using the Issue
			// properties instead of the Receipt ones.
			InitTextAndAmount(
				totalAmountRow: totalAmountRow,
				set: set,
				amountExpression: vm => vm.DocumentFilterSummary.TotalAmountIssue,
				titleExpression: vm => vm.DocumentFilterSummary.TotalAmountIssueTitle);

			// Celkova DPH
			var totalVatRow2 = view.FindViewById<View>(Resource.Id.total_vat_row2);

			// Both VAT rows reuse TotalVatTitle as their title, so only the bound amount tells the
			// receipt VAT apart from the issue VAT.
			InitTextAndAmount(
			totalAmountRow: totalVatRow2,
			set: set,
			amountExpression: vm => vm.DocumentFilterSummary.TotalVatIssue,
			titleExpression: vm => vm.DocumentFilterSummary.TotalVatTitle);

			set.Bind(totalVatRow2).For((v) => v.BindVisible()).To(vm => vm.DocumentFilterSummary.AreVatPayerDependentPropertiesVisible);

			// Cena celkem bez DPH
			var totalPriceWithoutVatRow2 = view.FindViewById<View>(Resource.Id.total_price_without_vat_row2);
			totalPriceWithoutVatRow2.SetPadding(0, 0, 0, ElementMarginSmall);

			InitTextAndAmount(
				totalAmountRow: totalPriceWithoutVatRow2,
				set: set,
				amountExpression: vm => vm.DocumentFilterSummary.TotalPriceWithoutVatIssue,
				titleExpression: vm => vm.DocumentFilterSummary.TotalPriceWithoutVatTitle);

			set.Bind(totalPriceWithoutVatRow2).For((v) => v.BindVisible()).To(vm => vm.DocumentFilterSummary.AreVatPayerDependentPropertiesVisible);

			// The base implementation runs only after all six rows are bound, and it receives the
			// same view and binding set.
			base.CreateAndBindHomeCurrencySection(view, set);
		}

		/// <summary>
		/// Has the same six-row structure as the home section, but uses foreign_-prefixed ids and
		/// the Foreign-prefixed properties of DocumentFilterSummary.
		/// </summary>
		protected override void CreateAndBindForeignCurrencySection(View view, MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, DocumentFilterSummaryViewModel<CashTransactionFilterSummaryModel>> set)
		{
			var totalCountRow = view.FindViewById<View>(Resource.Id.foreign_total_count_row);

			InitTextAndAmount(
				totalAmountRow: totalCountRow,
				set: set,
				amountExpression: vm => vm.DocumentFilterSummary.ForeignTotalAmountReceipt,
				titleExpression: vm => vm.DocumentFilterSummary.ForeignTotalAmountReceiptTitle);

			// Celkova DPH
			var totalVatRow = view.FindViewById<View>(Resource.Id.foreign_total_vat_row);

			InitTextAndAmount(
				totalAmountRow: totalVatRow,
				set: set,
				amountExpression: vm => vm.DocumentFilterSummary.ForeignTotalVatReceipt,
				titleExpression: vm => vm.DocumentFilterSummary.ForeignTotalVatTitle);

			set.Bind(totalVatRow).For((v) => v.BindVisible()).To(vm => vm.DocumentFilterSummary.AreVatPayerDependentPropertiesVisible);

			// Cena celkem bez DPH
			var totalPriceWithoutVatRow = view.FindViewById<View>(Resource.Id.foreign_total_price_without_vat_row);
			totalPriceWithoutVatRow.SetPadding(0, 0, 0, ElementMarginSmall);

			InitTextAndAmount(
				totalAmountRow: totalPriceWithoutVatRow,
				set: set,
				amountExpression: vm => vm.DocumentFilterSummary.ForeignTotalPriceWithoutVatReceipt,
				titleExpression: vm => vm.DocumentFilterSummary.ForeignTotalPriceWithoutVatTitle);

			set.Bind(totalPriceWithoutVatRow).For((v) => v.BindVisible()).To(vm => vm.DocumentFilterSummary.AreVatPayerDependentPropertiesVisible);

			// Cena celkem s DPH
			var totalAmountRow = view.FindViewById<View>(Resource.Id.foreign_total_amount_row);

			InitTextAndAmount(
				totalAmountRow: totalAmountRow,
				set: set,
				amountExpression: vm => vm.DocumentFilterSummary.ForeignTotalAmountIssue,
				titleExpression: vm => vm.DocumentFilterSummary.ForeignTotalAmountIssueTitle);

			// Celkova DPH
			var totalVatRow2 = view.FindViewById<View>(Resource.Id.foreign_total_vat_row2);

			// Like the home issue VAT row, this one shares ForeignTotalVatTitle with the receipt
			// VAT row above.
			InitTextAndAmount(
			totalAmountRow: totalVatRow2,
			set: set,
			amountExpression: vm => vm.DocumentFilterSummary.ForeignTotalVatIssue,
			titleExpression: vm => vm.DocumentFilterSummary.ForeignTotalVatTitle);

			set.Bind(totalVatRow2).For((v) => v.BindVisible()).To(vm => vm.DocumentFilterSummary.AreVatPayerDependentPropertiesVisible);

			// Cena celkem bez DPH
			var totalPriceWithoutVatRow2 = view.FindViewById<View>(Resource.Id.foreign_total_price_without_vat_row2);
			totalPriceWithoutVatRow2.SetPadding(0, 0, 0, ElementMarginSmall);

			InitTextAndAmount(
				totalAmountRow: totalPriceWithoutVatRow2,
				set: set,
				amountExpression: vm => vm.DocumentFilterSummary.ForeignTotalPriceWithoutVatIssue,
				titleExpression: vm => vm.DocumentFilterSummary.ForeignTotalPriceWithoutVatTitle);

			set.Bind(totalPriceWithoutVatRow2).For((v) => v.BindVisible()).To(vm => vm.DocumentFilterSummary.AreVatPayerDependentPropertiesVisible);

			// As in the home section, the base call comes last, after the foreign rows have been
			// added to the set.
			base.CreateAndBindForeignCurrencySection(view, set);
		}
	}
}
