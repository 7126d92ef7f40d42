/*
 * Produces default filters for picking registration numbers to transfer. The CreateDefaultFilter
 * override sets the stocked-number section by agenda type and makes sure a selected-number section
 * exists. CreateDefaultFilterWithItemTemplate starts from a default and fills it from an item
 * template, already selected ids and the supported number types. It then stores the result through
 * the transfer filter service under the given agenda type rather than returning it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Extensions;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.SectionModels.ItemTemplateSections;
using Pohoda.Core.Filters.SectionModels.RegistrationNumberSections;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Filters.Providers
{
    public class RegistrationNumberTransferAgendaFilterProvider : RegistrationNumberAgendaFilterProviderBase<RegistrationNumberTransferAgendaFilterModel>
    {
        protected override RegistrationNumberTransferAgendaFilterModel CreateDefaultFilter(RegistrationNumberTransferAgendaFilterModel filter,
            FilterAgendaTypeEnum agendaType = FilterAgendaTypeEnum.Unknown)
        {
            var defaultFilter = base.CreateDefaultFilter(filter, agendaType);
            // For the expense cash transaction and received invoice transfer agendas, the stocked
            // section is hidden and its flag is cleared. For every other type, Unknown included,
            // both values are true.
            var showOnlyNew = !agendaType.In(FilterAgendaTypeEnum.RegistrationNumberTransferForExpenseCashTransaction, FilterAgendaTypeEnum.RegistrationNumberTransferForReceivedInvoice);
            var isVisible = !agendaType.In(FilterAgendaTypeEnum.RegistrationNumberTransferForExpenseCashTransaction, FilterAgendaTypeEnum.RegistrationNumberTransferForReceivedInvoice);
            defaultFilter.StockedRegistrationNumberFilterSectionModel.ShowStockedRegistrationNumber = showOnlyNew;
            defaultFilter.StockedRegistrationNumberFilterSectionModel.IsVisible = isVisible;

            // An existing section is kept; one is created only when missing, so SelectedIds can be
            // assigned later without a null check.
            defaultFilter.SelectedRegistrationNumberFilterSectionModel ??= new SelectedRegistrationNumberFilterSectionModel();
            return defaultFilter;
        }
        
        public async Task CreateDefaultFilterWithItemTemplate(ItemTemplate itemTemplate, IReadOnlyCollection<Guid> selectedIds, IEnumerable<RegistrationNumberType> supportedRegistrationNumberTypes, 
            bool isFilterOpenedFromItemTemplateTransferAgenda = true, FilterAgendaTypeEnum agendaType = FilterAgendaTypeEnum.Unknown,
            bool showStockedRegistrationNumber = true, Guid? sellingPriceId = null)
        {
            // The parameterless overload is called without agendaType, so the stocked-number
            // section is set again below from the actual agenda type.
            var defaultFilter = CreateDefaultFilter();
            // A null template leaves the selected warehouse id null.
            defaultFilter.WarehouseFilterSectionModel.SelectedWarehouseId = itemTemplate?.WarehouseDivisionGuid;
            defaultFilter.WarehouseFilterSectionModel.WarehouseWithFollowingNodes.Clear();
            
            // The ids are copied into a new list, so later changes to the caller's collection do
            // not reach the filter. A null selectedIds makes the List constructor throw.
            defaultFilter.SelectedRegistrationNumberFilterSectionModel.SelectedIds = new List<Guid>(selectedIds);
            
            // The list is materialized once, and both flags below derive from it. For example, a
            // list holding only Batch gives HasBatch true and HasSerialNumber false.
            defaultFilter.RegistrationNumberForRegistrationNumberFilterSectionModel.SupportedRegistrationNumberTypes = supportedRegistrationNumberTypes.ToList();
            defaultFilter.RegistrationNumberForRegistrationNumberFilterSectionModel.HasBatch
                = RegistrationNumberType.Batch.In(defaultFilter.RegistrationNumberForRegistrationNumberFilterSectionModel.SupportedRegistrationNumberTypes);
            defaultFilter.RegistrationNumberForRegistrationNumberFilterSectionModel.HasSerialNumber
                = RegistrationNumberType.SerialNumber.In(defaultFilter.RegistrationNumberForRegistrationNumberFilterSectionModel.SupportedRegistrationNumberTypes);

            // Unlike the override, the caller can also switch the stocked filter off:
            // showStockedRegistrationNumber false yields false for any agenda type. Visibility
            // still depends only on the agenda type.
            var showOnlyNew = showStockedRegistrationNumber && !agendaType.In(FilterAgendaTypeEnum.RegistrationNumberTransferForExpenseCashTransaction, FilterAgendaTypeEnum.RegistrationNumberTransferForReceivedInvoice);
            var isVisible = !agendaType.In(FilterAgendaTypeEnum.RegistrationNumberTransferForExpenseCashTransaction, FilterAgendaTypeEnum.RegistrationNumberTransferForReceivedInvoice);
            defaultFilter.StockedRegistrationNumberFilterSectionModel.ShowStockedRegistrationNumber = showOnlyNew;
            defaultFilter.StockedRegistrationNumberFilterSectionModel.IsVisible = isVisible;

            // This always replaces the section. The template code is used as search text across
            // code, EAN and PLU. Editing and visibility both follow whether the filter was opened
            // from the item template transfer agenda.
            defaultFilter.ItemTemplateNameForRegistrationNumberFilterSectionModel = new ItemTemplateNameForRegistrationNumberFilterSectionModel
            {
                IsActive = true,
                IsEditable = isFilterOpenedFromItemTemplateTransferAgenda,
                IsVisible = isFilterOpenedFromItemTemplateTransferAgenda,
                Name = itemTemplate?.Name,
                Text = itemTemplate?.Code,
                ItemTemplateId = itemTemplate?.Guid,
                ShouldSearchInCode = true,
                ShouldSearchInEan = true,
                ShouldSearchInPlu = true,
            };

            // Both amount bounds start empty; only the selling price id is carried in.
            defaultFilter.AmountForRegistrationNumberFilterSectionModel = new AmountForRegistrationNumberFilterSectionModel
            {
                IsActive = true,
                IsEditable = isFilterOpenedFromItemTemplateTransferAgenda,
                IsVisible = isFilterOpenedFromItemTemplateTransferAgenda,
                SellingPriceId = sellingPriceId,
                AmountFrom = null,
                AmountTo = null
            };

            // IsVisible is true only when the template has a batch registration number type. A
            // null template turns the left side into null, which does not equal true, so the
            // section is hidden.
            defaultFilter.ExpirationFilterSectionModel.IsVisible = itemTemplate?.RegistrationNumberType.IsBatch() == true;
            // The status is computed last, after every section has been set.
            defaultFilter.SetAgendaFilterStatus();
            
            // The filter is stored under the passed agenda type; when none is given, that is
            // Unknown.
            await Mvx.IoCProvider.Resolve<Services.RegistrationNumberTransferAgendaFilterService>().InsertOrUpdateAgendaFilter(defaultFilter, agendaType);
        }
    }
}
