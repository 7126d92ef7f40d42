/*
 * Base for transfer warehouse navigations. Every Initialize clears the stacked path and then
 * always rebuilds it from the cached filter, so no path is carried over from an earlier call.
 */
using System.Threading.Tasks;
using Pohoda.Core.Filters.AgendaFilterModels;

namespace Pohoda.Core.Components.Warehouses
{
    public abstract class ItemTransferWarehouseNavigationBase<TFilterModel>
        : WarehouseNavigationBase<TFilterModel>
        where TFilterModel : class, IWarehouseNavigationSupportAgendaFilterModel
    {
        public sealed override Task Initialize()
        {
            ResetState();
            return base.Initialize();
        }

        public sealed override bool SkipInitialization()
        {
            return false;
        }
    }
}
