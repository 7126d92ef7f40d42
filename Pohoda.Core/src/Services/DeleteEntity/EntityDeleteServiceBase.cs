/*
 * Base flow for deleting a synced entity after user confirmation. ShowDeleteConfirmDialog stores
 * the entity, runs CanDeleteEntity and shows a yes/no dialog. On confirmation it calls
 * DeleteEntity, which closes the top detail screen and passes the entity to the sync manager.
 * Subclasses override the description, the checks and the delete step. All of these read Entity,
 * so they depend on ShowDeleteConfirmDialog setting it first.
 */
using static Pohoda.Core.Logging.LogProvider;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.DataModels;
using System;
using System.Threading.Tasks;
using Pohoda.Core.ViewModels;
using Pohoda.Core.Util;
using Pohoda.Core.Services.CurrentTopViewModelResolver;
using Pohoda.Core.Services.UserCompanyRightsCheck;

namespace Pohoda.Core.Services.DeleteEntity
{
   [IocRegisterIncludingInterfacesAsMultiInstance]
   public abstract class EntityDeleteServiceBase<TEntity> : IEntityDeleteService<TEntity> where TEntity : class, ISyncableEntity, new()
   {
      /// <summary>
      /// Set only by ShowDeleteConfirmDialog and used by the later steps of that call.
      /// </summary>
      protected TEntity Entity { get; private set; }

      /// <summary>
      /// True by default, so the delete is started without being awaited unless
      /// SetDeleteOnBackground changes it.
      /// </summary>
      protected bool DeleteOnBackground { get; set; } = true;

      protected abstract string DeletedEntityDescription { get; }

      protected virtual string DialogDeleteText => string.Format(SharedStrings.DialogDeleteText, DeletedEntityDescription);

      /// <summary>
      /// Returns this so the setting can be chained before ShowDeleteConfirmDialog.
      /// </summary>
      public IEntityDeleteService<TEntity> SetDeleteOnBackground(bool passedDeleteOnBackground)
      {
         DeleteOnBackground = passedDeleteOnBackground;
         return this;
      }

      public async Task ShowDeleteConfirmDialog(TEntity entity)
      {
         Entity = entity;
         if (!await CanDeleteEntity())
         {
            // A failed check ends the flow silently here; any message to the user comes from the
            // check itself.
            return;
         }

         bool confirmed = await MvvmCross.Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowYesNoDialogAsync(SharedStrings.DialogDeleteTitle, DialogDeleteText);
         if (confirmed)
         {
            await DeleteEntity();
         }
      }

      protected virtual async Task<bool> CanDeleteEntity()
      {
         bool canDelete = Entity.IsDeletable;
         // Company rights are queried only when the entity itself is deletable.
         if (canDelete)
         {
            canDelete = await MvvmCross.Mvx.IoCProvider.Resolve<IUserCompanyRightsCheckService>().CanDeleteEntity();
         }

         return canDelete;
      }

      protected virtual async Task DeleteEntity()
      {
         try
         {
            CloseDetailViewModelIfAvailable();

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
            // Failures are logged and not rethrown, so callers get a completed task either way.
            ErrorLog.LogError(LoggedError.Create(ex, GetType().Name + ".DeleteEntity"));
         }
      }

      protected void CloseDetailViewModelIfAvailable()
      {
         MvvmCross.Mvx.IoCProvider.Resolve<ICurrentTopViewModelResolver>().TopDetailViewModel?.CloseSelf();
      }
   }
}
