/*
 * Read-only, paged list of stored warehouses. Rows have no selection command, and order changes
 * between reloads are never reported.
 */
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.Messaging;
using Velsara.Common.Util;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.ViewModels.Warehouse
{
    public class WarehouseListViewModel: GeneralListViewModelBase<Storage, NavigationParentItemDetail>
    {
        public override System.Windows.Input.ICommand ItemSelected => null;
        public override string Title => SharedStrings.Warehouses;

        protected override async Task LoadListAsync(int skip, CancellationToken cancelToken)
        {
            var storageService = Mvx.IoCProvider.Resolve<StorageService>();
            // Each call fetches up to Take records starting at skip and passes them, with the same
            // skip, to UpdateRecordListWithLoadedRecords. Unlike the filter picker, it leaves
            // IsListFullyLoaded untouched.
            var list = await storageService.LoadGridDataAsync(skip, Take, cancelToken);
            UpdateRecordListWithLoadedRecords(skip, list);
        }

        public override string GridIsEmptyText => SharedStrings.WarehouseGridIsEmptyText;

        protected override bool CheckItemOrderChange(Storage oldItem, Storage newItem) => false;
    }
}
