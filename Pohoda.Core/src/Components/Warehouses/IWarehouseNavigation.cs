/*
 * View-model contract for moving through warehouses. It exposes the selected and previous
 * warehouse, ShouldShow flags for bindings, and async commands to step back, jump to the root or
 * select a given WarehouseHolder. TFilterModel is contravariant and must implement
 * IWarehouseNavigationSupportAgendaFilterModel.
 */
using System.Threading.Tasks;
using MvvmCross.Commands;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Filters.AgendaFilterModels;

namespace Pohoda.Core.Components.Warehouses
{
    public interface IWarehouseNavigation<in TFilterModel>
        where TFilterModel : IWarehouseNavigationSupportAgendaFilterModel
    {
        WarehouseHolder PreviousWarehouse { get; }

        WarehouseHolder SelectedWarehouse { get; }

        bool ShouldShowPreviousWarehouse { get; }

        bool ShouldShowMorePreviousWarehouses { get; }

        bool ShouldShowSelectedWarehouse { get; }

        bool ShouldShowWarehouseNavigation { get; }

        IMvxAsyncCommand ShowPreviousWarehouse { get; }

        IMvxAsyncCommand ShowRootWarehouse { get; }

        IMvxAsyncCommand<WarehouseHolder> SetSelectedWarehouse { get; }

        Task Initialize();
    }
}
