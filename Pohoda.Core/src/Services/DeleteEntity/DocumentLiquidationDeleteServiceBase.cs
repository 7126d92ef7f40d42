/*
 * Deletes a liquidation record. Before removal it closes the top detail screen, but only when that
 * screen is the matching liquidation view model. It then hands the entity to the sync manager,
 * either without awaiting or awaiting it, depending on DeleteOnBackground. Any exception is logged
 * under the class name and is not rethrown.
 */
using Pohoda.Core.Logging.Models;
using static Pohoda.Core.Logging.LogProvider;
using Pohoda.Core.DataModels;
using System;
using System.Threading.Tasks;
using Pohoda.Core.ViewModels;

namespace Pohoda.Core.Services.DeleteEntity
{
   public abstract class DocumentLiquidationDeleteServiceBase<TEntity, TLiquidationViewModel> : EntityDeleteServiceBase<TEntity> where TEntity : class, ISyncableEntity, new() where TLiquidationViewModel : class, ISyncableDetailViewModel
   {
      /// <summary>
      /// The confirmation dialog shows a fixed liquidation text and does not describe the entity.
      /// </summary>
      protected override string DeletedEntityDescription => SharedStrings.LiquidationDeleteDialog;

      protected override async Task DeleteEntity()
      {
         try
         {
            IEditableEntityDetailViewModel topDetail = MvvmCross.Mvx.IoCProvider.Resolve<CurrentTopViewModelResolver.ICurrentTopViewModelResolver>().TopDetailViewModel;
            // The base class closes any top detail screen, but here other detail screens stay
            // open.
            if (topDetail is TLiquidationViewModel)
            {
               topDetail.CloseSelf();
            }

            // Record will be deleted without need of sync
            if (DeleteOnBackground)
            {
               _ = SyncManager.Instance.AsyncDeleteItem(Entity);
               return;
            }

            await SyncManager.Instance.SyncDeleteItem(Entity);
         }
         catch (Exception ex)
         {
            ErrorLog.LogError(LoggedError.Create(ex, GetType().Name + ".DeleteEntity"));
         }
      }
   }
}
