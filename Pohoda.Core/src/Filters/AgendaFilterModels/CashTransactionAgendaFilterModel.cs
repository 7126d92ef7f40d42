/*
 * Filters the cash-transaction agenda by adding tax-date, payment-date, payment, type and
 * liquidation-type sections to the document filter. Their checks are chained after the inherited
 * ones, so the base document sections are tested first.
 */
using MvvmCross;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Filters.SectionModelFactories;
using Pohoda.Core.Filters.SectionModels;

namespace Pohoda.Core.Filters.AgendaFilterModels
{
    public class CashTransactionAgendaFilterModel : DocumentAgendaFilterModel
    {
        public TaxDateFromToFilterSectionModel TaxDateFromToFilterSectionModel { get; set; }

        public PaymentDateFromToFilterSectionModel PaymentDateFromToFilterSectionModel { get; set; }

        public CashTransactionPaymentFilterSectionModel CashTransactionPaymentFilterSectionModel { get; set; }

        public CashTransactionTypeFilterSectionModel CashTransactionTypeFilterSectionModel { get; set; }

        public CashTransactionLiquidationTypeFilterSectionModel CashTransactionLiquidationTypeFilterSectionModel { get; set; }

        protected override bool IsDefault()
        {
            // Because && short-circuits, a false result from an earlier section stops the chain.
            // The payment-date section is tested before the tax-date one, which changes only
            // evaluation order, not the result.
            return base.IsDefault()
                && PaymentDateFromToFilterSectionModel.IsDefault()
                && TaxDateFromToFilterSectionModel.IsDefault()
                && CashTransactionPaymentFilterSectionModel.IsDefault()
                && CashTransactionTypeFilterSectionModel.IsDefault()
                && CashTransactionLiquidationTypeFilterSectionModel.IsDefault();
        }

        protected override bool IsEmpty()
        {
            // This uses the same sections in the same order as IsDefault, so both checks cover
            // identical state.
            return base.IsEmpty()
                && PaymentDateFromToFilterSectionModel.IsEmpty()
                && TaxDateFromToFilterSectionModel.IsEmpty()
                && CashTransactionPaymentFilterSectionModel.IsEmpty()
                && CashTransactionTypeFilterSectionModel.IsEmpty()
                && CashTransactionLiquidationTypeFilterSectionModel.IsEmpty();
        }
    }
}
