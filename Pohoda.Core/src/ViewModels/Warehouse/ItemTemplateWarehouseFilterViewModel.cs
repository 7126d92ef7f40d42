/*
 * Warehouse picker for the item template filter, inheriting everything from its base.
 */
using Pohoda.Core.Filters.AgendaFilterModels;

namespace Pohoda.Core.ViewModels.Warehouse
{
    public class ItemTemplateWarehouseFilterViewModel : WarehouseFilterViewModelBase<ItemTemplateAgendaFilterModel>
    {
        public ItemTemplateWarehouseFilterViewModel() : base()
        {
        }
    }
}
