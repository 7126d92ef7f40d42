/*
 * Detail screen base for syncable entities, driven by the main FAB, which toggles edit mode.
 * Leaving edit mode with changes, or with a record never saved, validates the entity and saves it
 * locally. A record with an empty Guid is inserted; any other record is marked changed and
 * updated. The item is then sent through SyncManager. While SyncManager is busy, the action is
 * refused with a message. Edits are tracked by a PropertyChanged handler attached on entering edit
 * mode.
 */
using MvvmCross;
using Pohoda.Core.Api.Core;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Extensions;
using Pohoda.Core.EntityService;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.ViewModels.InitParameters;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.ViewModels
{
    public abstract class SyncableEntityViewModelBase<TEntity, TInitParameter> : EntityViewModelBase<TEntity, TInitParameter>, ISyncableDetailViewModel
        where TEntity : SyncableEntityBase, new()
        where TInitParameter : DetailViewModelInitParameterBase, new()
    {
        protected override bool ShouldCheckEntityDisplayability => true;

        protected override async Task<bool> CheckCanExecuteMainFabAction()
        {
            // Showing the message and returning false makes MainFabActionSafeAsync stop before
            // MainFabActionAsync runs.
            if (SyncManager.IsBusy)
            {
                await UserInteractionService.ShowMessageAsync(SharedStrings.SyncInProgressError);
            }
            return !SyncManager.IsBusy;
        }

        public override async Task MainFabActionAsync()
        {
            // A new record (Guid.Empty) is saved even when nothing was changed.
            if (IsInEditMode && (WasChanged || Data.Guid == Guid.Empty))
            {
                Errors.Clear();
                var results = new List<ValidationResult>();
                if (await ValidateEntity(results))
                {
                    NotifyHideKeyboard();

                    // Any earlier token source is cancelled, and a new one is made before
                    // SaveEntity, which reads its Token.
                    MainFabCommandTokenSource?.Cancel();
                    MainFabCommandTokenSource = new CancellationTokenSource();
                    await SaveEntity();

                    ApiResponse<TEntity> response = await SyncManager.SyncSendItem(Data);
                    WasChanged = false;
                    IsConcept = false;
                }
                else
                {
                    // Returning here skips the toggle at the end, so the screen stays in edit mode
                    // with the errors displayed.
                    AttachErrors(results);
                    await RaisePropertyChanged(() => Errors);
                    NotifyErrorEvent();
                    return;
                }
            }
            else if (SyncManager.IsBusy)
            {
                await UserInteractionService.ShowMessageAsync(SharedStrings.SyncInProgressError);
                return;
            }

            if (!IsInEditMode)
            {
                // Removing before adding ensures that repeated entries into edit mode leave
                // exactly one subscription.
                Data.PropertyChanged -= Data_PropertyChanged;
                Data.PropertyChanged += Data_PropertyChanged;
            }
            // After a successful save this leaves edit mode; from view mode it enters edit mode.
            IsInEditMode = !IsInEditMode;
        }

        protected virtual async Task SaveEntity()
        {
            if (Data.Guid == Guid.Empty)
            {
                await Mvx.IoCProvider.Resolve<IEntityService<TEntity>>().InsertEntityAsync(Data, MainFabCommandTokenSource.Token);
            }
            else
            {
                Data.Changed();
                await Mvx.IoCProvider.Resolve<IEntityService<TEntity>>().UpdateEntityAsync(Data, MainFabCommandTokenSource.Token);
            }
        }

        public async Task SyncEntity()
        {
            await SyncEntity(Data);
        }

        protected async Task SyncEntity(TEntity entity)
        {
            // Data is assigned and flagged as syncing before the send, so the screen holds this
            // entity during the call.
            Data = entity;
            entity.Changed();
            entity.IsSyncing = true;
            ApiResponse<TEntity> result = await SyncManager.Instance.SyncSendItem(entity);

            // A null result returns with Data still set to the entity that was sent.
            if (result == null)
            {
                return;
            }

            if (result.IsSuccess)
            {
                // On success, Data is replaced by the copy returned from the sync response.
                Data = result.Data!;
            }
            else
            {
                await UserInteractionService.ShowMessageAsync(result.ErrorMessage);
            }
        }

        protected virtual void Data_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Changes made outside edit mode do not mark the record as changed.
            if (IsInEditMode)
            {
                WasChanged = true;
            }
        }
    }
}
