/*
 * Builds defaults for the item template transfer agendas, where the result depends on which agenda
 * the transfer serves. CreateDefaultFilter forwards agendaType to the item template base and then
 * adds the stocked item template and other options sections when they are null.
 * GetDefaultAgendaTypeIfNotSpecified rejects Unknown, so a concrete agenda type has to be given.
 */
using System;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.Enums;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionModels.ItemTemplateSections;
using Pohoda.Core.DataModels.Enums;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Filters.Providers
{
    public class ItemTemplateTransferAgendaFilterProvider : ItemTemplateAgendaFilterProviderBase<ItemTemplateTransferAgendaFilterModel>
    {
        #region [PROTECTED]

        protected override ItemTemplateTransferAgendaFilterModel CreateDefaultFilter(ItemTemplateTransferAgendaFilterModel filter, FilterAgendaTypeEnum agendaType = FilterAgendaTypeEnum.Unknown)
        {
            var defaultFilter = base.CreateDefaultFilter(filter, agendaType);

            // False for four transfer targets; for example ItemTemplateTransferForReceivedOrder
            // gives false here, while the next flag stays true for it.
            var isStockedItemTemplateFilterSectionVisible = !agendaType.In(
                FilterAgendaTypeEnum.ItemTemplateTransferForAdvanceInvoice, 
                FilterAgendaTypeEnum.ItemTemplateTransferForReceivedOrder, 
                FilterAgendaTypeEnum.ItemTemplateTransferForExpenseCashTransaction,
                FilterAgendaTypeEnum.ItemTemplateTransferForReceivedInvoice);

            // False only for the expense cash transaction and received invoice transfers, a subset
            // of the four above.
            var isStockedItemTemplateFilterSectionActive = !agendaType.In(FilterAgendaTypeEnum.ItemTemplateTransferForExpenseCashTransaction, FilterAgendaTypeEnum.ItemTemplateTransferForReceivedInvoice);

            if (defaultFilter.StockedItemTemplateFilterSectionModel is null)
            {
                // The first flag feeds ShowStockedItemTemplate and the second feeds IsVisible; the
                // section itself always starts active.
                defaultFilter.StockedItemTemplateFilterSectionModel = new StockedItemTemplateFilterSectionModel()
                {
                    IsActive = true,
                    ShowStockedItemTemplate = isStockedItemTemplateFilterSectionVisible,
                    IsVisible = isStockedItemTemplateFilterSectionActive,
                };
            }

            if (defaultFilter.OtherOptionsFilterSectionModel is null)
            {
                defaultFilter.OtherOptionsFilterSectionModel = new OtherOptionsFilterSectionModel()
                {
                    IsActive = false,
                    Quantity = null,
                    MeasureUnit = null,
                };
            }

            return defaultFilter;
        }

        protected override FilterAgendaTypeEnum GetDefaultAgendaTypeIfNotSpecified(FilterAgendaTypeEnum agendaType)
        {
            // Unknown is refused with an ArgumentException instead of being replaced by a default.
            if (agendaType == FilterAgendaTypeEnum.Unknown)
            {
                throw new ArgumentException("Parameter agendaType must be set.");
            }

            return agendaType;
        }

        #endregion [PROTECTED]
    }
}
