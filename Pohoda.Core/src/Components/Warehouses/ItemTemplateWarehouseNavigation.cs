/*
 * Drives warehouse navigation for the item template agenda filter under the fixed ItemTemplate
 * agenda type.
 */
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Filters.AgendaFilterModels;

namespace Pohoda.Core.Components.Warehouses
{
    public class ItemTemplateWarehouseNavigation : WarehouseNavigationBase<ItemTemplateAgendaFilterModel>
    {
        protected override FilterAgendaTypeEnum AgendaType => FilterAgendaTypeEnum.ItemTemplate;
    }
}
