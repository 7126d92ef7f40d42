/*
 * Deletes a received order. Orders with any item created from an issued offer item go through
 * ReceivedOrderViewModelService after the detail screen is closed, and all others go through the
 * generic document deletion.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Liquidations;
using MvvmCross;
using Pohoda.Core.Services.ViewModelServices;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Pohoda.Core.Services.DeleteEntity.Documents
{
    public class ReceivedOrderDeleteService : DocumentDeleteService<ReceivedOrder, ReceivedOrderItem>
    {
        /// <summary>
        /// Title string given to the shared delete flow.
        /// </summary>
        protected override string DeletedEntityTitle => SharedStrings.ReceivedOrderDeleteText;

        protected override async Task DeleteEntity()
        {
            // One item with an issued offer item Guid is enough to take the linked path.
            if (Entity.Items.Where(x => x.IssuedOfferItemGuid.HasValue).Any())
            {
                CloseDetailViewModelIfAvailable();
                await Mvx.IoCProvider.Resolve<ReceivedOrderViewModelService>().DeleteReceivedOrderWithRelationToDocumentsAsync(Entity);
            }
            else
            {
                await base.DeleteEntity();
            }
        }
    }
}
