/*
 * Builds the default filter for cash transactions on top of the shared document defaults. The
 * payment date and tax date sections come from section factories resolved from the MvvmCross
 * container, so those factories must be registered before a default filter is made. The payment
 * section starts active. The type and liquidation sections start inactive with both of their
 * options already ticked.
 */
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionModelFactories;
using MvvmCross;

namespace Pohoda.Core.Filters.Providers;

public class CashTransactionAgendaFilterProvider : DocumentAgendaFilterProvider<CashTransactionAgendaFilterModel>
{
    protected override CashTransactionAgendaFilterModel CreateDefaultFilter(
        CashTransactionAgendaFilterModel filter,
        FilterAgendaTypeEnum agendaType = FilterAgendaTypeEnum.Unknown)
    {
        // The document base adds the issue date, amount, partner search, sync status, centre and
        // number sections before the cash transaction sections below.
        CashTransactionAgendaFilterModel defaultFilter = base.CreateDefaultFilter(filter, agendaType);

        if (defaultFilter.PaymentDateFromToFilterSectionModel == null)
        {
            // The factory is resolved on each call, not cached, so whatever is registered at that
            // moment supplies the default.
            defaultFilter.PaymentDateFromToFilterSectionModel = Mvx.IoCProvider.Resolve<IFilterSectionModelFactory<PaymentDateFromToFilterSectionModel>>().CreateDefault();
        }

        if (defaultFilter.TaxDateFromToFilterSectionModel == null)
        {
            defaultFilter.TaxDateFromToFilterSectionModel = Mvx.IoCProvider.Resolve<IFilterSectionModelFactory<TaxDateFromToFilterSectionModel>>().CreateDefault();
        }

        if (defaultFilter.CashTransactionPaymentFilterSectionModel == null)
        {
            defaultFilter.CashTransactionPaymentFilterSectionModel = new CashTransactionPaymentFilterSectionModel
            {
                IsActive = true,
            };
        }

        if (defaultFilter.CashTransactionTypeFilterSectionModel == null)
        {
            // Inactive, but with receipts and issues both ticked, so turning it on still shows
            // every transaction until one option is cleared.
            defaultFilter.CashTransactionTypeFilterSectionModel = new CashTransactionTypeFilterSectionModel
            {
                IsActive = false,
                IsReceipt = true,
                IsIssue = true,
            };
        }

        // Same pattern as the type section: off, with both liquidations and cash transactions
        // ticked.
        if (defaultFilter.CashTransactionLiquidationTypeFilterSectionModel == null)
        {
            defaultFilter.CashTransactionLiquidationTypeFilterSectionModel = new CashTransactionLiquidationTypeFilterSectionModel
            {
                IsActive = false,
                IsLiquidation = true,
                IsCashTransaction = true,
            };
        }

        return defaultFilter;
    }
}
