/*
 * Completes the received invoice filter defaults on top of the document-with-liquidation base,
 * forcing the payment section on and adding a deduction or delivery date section when none exists.
 */
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.Enums;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.DataModels.Enums;

namespace Pohoda.Core.Filters.Providers
{
    public class ReceivedInvoiceAgendaFilterProvider : DocumentWithLiquidationAgendaFilterProvider<ReceivedInvoiceAgendaFilterModel>
    {
        #region [PROTECTED]

        protected override ReceivedInvoiceAgendaFilterModel CreateDefaultFilter(ReceivedInvoiceAgendaFilterModel filter, FilterAgendaTypeEnum agendaType = FilterAgendaTypeEnum.Unknown)
        {
            var newFilter = base.CreateDefaultFilter(filter, FilterAgendaTypeEnum.Unknown);
            // Assumes the base call has already created PaymentFilterSectionModel; IsActive is set
            // to true regardless of its earlier value.
            newFilter.PaymentFilterSectionModel.IsActive = true;

            if (newFilter.DeductionOrDeliveryDateFilterSectionModel is null)
            {
                // Unlike the other date sections in these providers, UseFullRange starts true
                // here, with no bounds and WithoutLimits selected.
                newFilter.DeductionOrDeliveryDateFilterSectionModel = new ReceivedInvoiceDeductionOrDeliveryDateFilterSectionModel()
                {
                    IsActive = false,
                    DateFromToFilter = new DateFromToFilterComponentModel()
                    {
                        UseFullRange = true,
                        DateFrom = null,
                        DateTo = null,
                        SelectedDateRangeType = PredefinedFilterDateRangeEnum.WithoutLimits,
                    }
                };
            }

            return newFilter;
        }

        #endregion [PROTECTED]
    }
}
