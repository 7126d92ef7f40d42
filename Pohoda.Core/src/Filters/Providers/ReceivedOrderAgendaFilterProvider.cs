/*
 * Adds received order defaults on top of DocumentAgendaFilterProvider: an order date section and
 * an order status section, each created only when still null. The base is called with Unknown, so
 * the result does not depend on the agendaType argument.
 */
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.Enums;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.DataModels.Enums;
using Velsara.Common.Extensions;
using Velsara.Common.Util;

namespace Pohoda.Core.Filters.Providers
{
    public class ReceivedOrderAgendaFilterProvider : DocumentAgendaFilterProvider<ReceivedOrderAgendaFilterModel>
    {
        #region [PROTECTED]

        protected override ReceivedOrderAgendaFilterModel CreateDefaultFilter(ReceivedOrderAgendaFilterModel filter, FilterAgendaTypeEnum agendaType = FilterAgendaTypeEnum.Unknown)
        {
            var newFilter = base.CreateDefaultFilter(filter, FilterAgendaTypeEnum.Unknown);

            if (newFilter.OrderDateFromToFilterSectionModel is null)
            {
                // The order date section starts inactive with no bounds and WithoutLimits
                // selected.
                newFilter.OrderDateFromToFilterSectionModel = new OrderDateFromToFilterSectionModel()
                {
                    IsActive = false,
                    DateFromToFilter = new DateFromToFilterComponentModel()
                    {
                        UseFullRange = false,
                        DateFrom = null,
                        DateTo = null,
                        SelectedDateRangeType = PredefinedFilterDateRangeEnum.WithoutLimits,
                    }
                };
            }

            if (newFilter.OrderStatusFilterSectionModel is null)
            {
                // Order status is active by default and ticks every state except ShowFinished,
                // including permanent orders and unfinished ones past their end date;
                // PaymentTypeId null sets no payment type.
                newFilter.OrderStatusFilterSectionModel = new OrderStatusFilterSectionModel()
                {
                    IsActive = true,
                    PaymentTypeId = null,
                    ShowFinished = false,
                    ShowPartiallyFinished = true,
                    ShowPermanentOrder = true,
                    ShowUnfinished = true,
                    ShowUnfinishedAfterEndDate = true,
                };
            }

            return newFilter;
        }

        #endregion [PROTECTED]
    }
}
