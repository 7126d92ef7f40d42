/*
 * Stops deletion of a document that is settled against a cash transaction, showing a message, and
 * otherwise runs the document deletion checks of the base class. The settlement lookup uses the
 * Guid of Entity, so Entity must already be set, as ShowDeleteConfirmDialog does, before
 * CanDeleteEntity runs.
 */
using IDocumentWithLiquidations = Pohoda.Core.DataModels.Interfaces.IDocumentWithLiquidations;
using System.Linq;
using System.Threading.Tasks;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Interfaces;
using Pohoda.Core.EntityService.Services.Documents;
using MvvmCross;
using Pohoda.Core.Services;
using Pohoda.Core.DataModels.Liquidations;

namespace Pohoda.Core.Services.DeleteEntity.Documents
{
   public abstract class DocumentWithLiquidationDeleteService<TDocumentWithLiquidations, TLiquidation, TDocumentWithLiquidationItem> : DocumentDeleteService<TDocumentWithLiquidations, TDocumentWithLiquidationItem>
      where TDocumentWithLiquidations : Document<TDocumentWithLiquidationItem>, IDocumentWithLiquidations, new()
      where TLiquidation : class, ISyncableEntity, ILiquidation, new()
      where TDocumentWithLiquidationItem : DocumentItem
   {
      /// <summary>
      /// Each concrete service supplies the wording shown when a settled document cannot be
      /// deleted.
      /// </summary>
      protected abstract string CannotDeleteLiquidatedDocumentMessage { get; }

      /// <summary>
      /// The settlement check comes before the general checks, so a settled document reports that
      /// reason first.
      /// </summary>
      protected override async Task<bool> CanDeleteEntity()
      {
         if (await IsDocumentLiquidated())
         {
            await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowMessageAsync(CannotDeleteLiquidatedDocumentMessage);
            // Returning here skips the rights and stock checks, so no second message follows.
            return false;
         }

         return await base.CanDeleteEntity();
      }

      /// <summary>
      /// Example: two settlement rows with no cash transaction give false; if one of them has a
      /// cash transaction, the result is true.
      /// </summary>
      protected async Task<bool> IsDocumentLiquidated()
      {
         // Counts as settled only when a settlement row is linked to a cash transaction.
         return (await Mvx.IoCProvider.Resolve<IDocumentLiquidationService<TLiquidation>>().LoadDocumentLiquidationGridDataAsync(Entity.Guid)).Any(i => i.CashTransactionGuid.HasValue);
      }
   }
}
