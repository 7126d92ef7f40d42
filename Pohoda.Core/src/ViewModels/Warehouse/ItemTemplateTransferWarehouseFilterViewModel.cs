/*
 * Warehouse picker for the item template transfer filter, with no behaviour of its own.
 */
using Pohoda.Core.Filters.AgendaFilterModels;

namespace Pohoda.Core.ViewModels.Warehouse
{
    public class ItemTemplateTransferWarehouseFilterViewModel : WarehouseFilterViewModelBase<ItemTemplateTransferAgendaFilterModel>
    {
        public ItemTemplateTransferWarehouseFilterViewModel() : base()
        {
        }
    }
}
