/*
 * Deletes advance invoice tax documents. After the inherited checks it closes any open detail
 * screen and delegates the removal, together with the relations to other documents, to a
 * view-model service. After a successful delete it looks up the liquidation of the linked advance
 * invoice and publishes a change message so listeners can refresh it. The lookup is skipped when
 * nothing subscribes.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Messenger;
using Pohoda.Core.Services.ViewModelServices;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using Pohoda.Core.DataModels.Enums;
using System.Threading.Tasks;

namespace Pohoda.Core.Services.DeleteEntity.Documents
{
   public class AdvanceInvoiceTaxDocumentDeleteService : DocumentDeleteService<DataModels.Documents.AdvanceInvoiceTaxDocument, AdvanceInvoiceTaxDocumentItem>
   {
      protected override string DeletedEntityTitle => SharedStrings.AdvanceInvoiceTaxDocumentTextDelete;

      protected override async Task<bool> CanDeleteEntity()
      {
         return await base.CanDeleteEntity() && Entity.IsDeletable;
      }

      protected override async Task DeleteEntity()
      {
         CloseDetailViewModelIfAvailable();

         bool success = await Mvx.IoCProvider.Resolve<AdvanceInvoiceTaxDocumentViewModelService>().DeleteAdvanceInvoiceTaxDocumentWithRelationToDocumentsAsync(Entity);
         // On failure nothing further happens and no message is published.
         if (success)
         {
            // Update liquidation
            IMvxMessenger messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
            // Checking subscriptions first avoids the liquidation lookup when no listener exists
            // for liquidation changes.
            if (messenger.HasSubscriptionsFor<ItemChangedMessage<DataModels.Liquidations.AdvanceInvoiceLiquidation>>())
            {
               DataModels.Liquidations.AdvanceInvoiceLiquidation liquidation = await Mvx.IoCProvider.Resolve<AdvanceInvoiceLiquidationService>().GetLiquidationByInvoiceGuidAsync(Entity.AdvanceInvoiceGuid);
               // If no liquidation is found (null), nothing is published.
               if (liquidation != null)
               {
                  messenger.Publish(new ItemChangedMessage<DataModels.Liquidations.AdvanceInvoiceLiquidation>(this, ItemActionEnum.CHANGE, liquidation));
               }
            }
         }
      }
   }
}
