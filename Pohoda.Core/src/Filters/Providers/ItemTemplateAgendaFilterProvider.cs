/*
 * Fills in the item template agenda's filter defaults on top of those from
 * ItemTemplateAgendaFilterProviderBase. It first lets the base build or complete the model, then
 * adds the sales, registration number, stock status, blocked item and sales overview sections.
 * Each section is created only when it is still null, so sections already present on the model
 * returned by the base call keep their values.
 */
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionModels.ItemTemplateSections;

namespace Pohoda.Core.Filters.Providers
{
    public class ItemTemplateAgendaFilterProvider : ItemTemplateAgendaFilterProviderBase<ItemTemplateAgendaFilterModel>
    {
        #region [PROTECTED]

        /// <summary>
        /// The caller's agendaType is not forwarded: the base chain always receives Unknown, so
        /// these defaults come out the same for every agenda type.
        /// </summary>
        protected override ItemTemplateAgendaFilterModel CreateDefaultFilter(ItemTemplateAgendaFilterModel filter, FilterAgendaTypeEnum agendaType = FilterAgendaTypeEnum.Unknown)
        {
            var newFilter = base.CreateDefaultFilter(filter, FilterAgendaTypeEnum.Unknown);

            if (newFilter.SalesFilterSectionModel is null)
            {
                newFilter.SalesFilterSectionModel = new SalesFilterSectionModel
                {
                    IsActive = false,
                    HasOffer = true,
                    HasNotOffer = true
                };
            }

            if (newFilter.RegistrationNumberFilterSectionModel is null)
            {
                newFilter.RegistrationNumberFilterSectionModel = new RegistrationNumberFilterSectionModel
                {
                    IsActive = false,
                    RegistrationNumber = string.Empty,
                    HasSerialNumber = true,
                    HasBatch = true,
                    IsWithoutRegistrationNumber = true
                };
            }

            // Stock status is the only section added here that starts active, with no quantity
            // bounds and both the zero-stock and negative-stock switches off.
            if (newFilter.StockStatusFilterSectionModel is null)
            {
                newFilter.StockStatusFilterSectionModel = new StockStatusFilterSectionModel()
                {
                    IsActive = true,
                    QuantityFrom = null,
                    QuantityTo = null,
                    HasItemsWithZero = false,
                    HasItemsWithNegativeStock = false
                };
            }

            if (newFilter.BlockedItemTemplateFilterSectionModel is null)
            {
                // Blocked item starts inactive but with all four of its states ticked: unblocked,
                // reserved, complained and ordered.
                newFilter.BlockedItemTemplateFilterSectionModel = new BlockedItemTemplateFilterSectionModel()
                {
                    IsActive = false,
                    UnblockedItemTemplate = true,
                    IsReserved = true,
                    IsComplained = true,
                    IsOrdered = true
                };
            }

            // The sales overview starts inactive with movement mode None and an open date range:
            // no bounds, UseFullRange off and WithoutLimits selected.
            if (newFilter.SalesOverviewFilterSectionModel is null)
            {
                newFilter.SalesOverviewFilterSectionModel = new SalesOverviewFilterSectionModel()
                {
                    IsActive = false,
                    SelectedShowItemTemplateWithMovement = ShowItemTemplateWithMovementEnum.None,
                    DateFromToFilter = new DateFromToFilterComponentModel()
                    {
                        DateFrom = null,
                        DateTo = null,
                        UseFullRange = false,
                        SelectedDateRangeType = Filters.Enums.PredefinedFilterDateRangeEnum.WithoutLimits,
                    }
                };
            }

            return newFilter;
        }

        #endregion [PROTECTED]
    }
}
