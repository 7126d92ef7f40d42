/*
 * Warehouse picker for the registration number transfer filter; all behaviour comes from
 * WarehouseFilterViewModelBase.
 */
using Pohoda.Core.Filters.AgendaFilterModels;

namespace Pohoda.Core.ViewModels.Warehouse
{
    public class ItemTemplateRegistrationNumberTransferWarehouseFilterViewModel : WarehouseFilterViewModelBase<RegistrationNumberTransferAgendaFilterModel>
    {
        public ItemTemplateRegistrationNumberTransferWarehouseFilterViewModel() : base()
        {
        }
    }
}
