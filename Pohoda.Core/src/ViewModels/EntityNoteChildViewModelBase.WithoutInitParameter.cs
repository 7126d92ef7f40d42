/*
 * Ties a note screen's editability to its parent entity's edit mode and shows how that entity
 * stands in synchronization. The sync state loads when the view appears and again when the
 * parent's data object changes, using the EntitySynchronizationInfoService resolved from the IoC
 * container. An entity with no SyncDate gets None without calling the service. A change of the
 * parent's IsInEditMode re-raises both editability properties, and the command hands the parent's
 * Data over through NavigationStaticCache before opening the sync info screen.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross;
using MvvmCross.Commands;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.ViewModels.Messaging;
using Velsara.Common.Extensions;

namespace Pohoda.Core.ViewModels
{
    public abstract class EntityNoteChildViewModelBase<TSyncableViewModel, TSyncableRecord> : NoteChildViewModelBase<TSyncableViewModel>
        where TSyncableViewModel : SyncableEntityViewModelBase<TSyncableRecord, NavigationParentItemDetail>
        where TSyncableRecord : DataModels.SyncableEntityBase, new()
    {
        /// <summary>
        /// Backing field for the sync state; the setter raises a change only when the value
        /// actually differs.
        /// </summary>
        private EntitySynchronizationInfoTypeEnum entitySynchronizationInfoType;
        public EntitySynchronizationInfoTypeEnum EntitySynchronizationInfoType
        {
            get => entitySynchronizationInfoType;
            set
            {
                if (entitySynchronizationInfoType == value) return;
                entitySynchronizationInfoType = value;
                RaisePropertyChanged(nameof(EntitySynchronizationInfoType));
            }
        }

        /// <summary>
        /// Both editability flags mirror the parent's IsInEditMode;
        /// OnParentViewModelPropertyChanged re-raises them when that flag changes, so bindings
        /// refresh.
        /// </summary>
        public virtual bool IsNoteEditable => ((EntityViewModelBase<TSyncableRecord, NavigationParentItemDetail>)Parent).IsInEditMode;

        public virtual bool IsInternalNoteEditable => ((EntityViewModelBase<TSyncableRecord, NavigationParentItemDetail>)Parent).IsInEditMode;

        protected EntityNoteChildViewModelBase(TSyncableViewModel parent) : base(parent) { }

        /// <summary>
        /// A new command is built on each get; the navigation parameter carries no entity data, so
        /// the entity travels only through NavigationStaticCache, which must be set before
        /// NavigateTo.
        /// </summary>
        public ICommand ShowEntitySynchronizationInfoCommand => new MvxCommand(() =>
        {
            NavigationStaticCache.CachedObject = ((EntityViewModelBase<TSyncableRecord, NavigationParentItemDetail>)Parent).Data;
            NavigateTo<EntitySynchronizationInfoViewModel>(new NavigationParentItemDetail());
        });

        protected override async Task ViewAppearedAsync()
        {
            await base.ViewAppearedAsync();

            await LoadEntitySynchronizationInfoAsync();
        }

        /// <summary>
        /// Fire-and-forget wrapper that lets the synchronous HandleParentChange start the load
        /// without awaiting it.
        /// </summary>
        private async void LoadEntitySynchronizationInfo()
        {
            await LoadEntitySynchronizationInfoAsync();
        }
        
        private async Task LoadEntitySynchronizationInfoAsync()
        {
            // A null Parent, null Data or null SyncDate all yield None and skip the service call.
            if (((EntityViewModelBase<TSyncableRecord, NavigationParentItemDetail>)Parent)?.Data?.SyncDate == null)
            {
                EntitySynchronizationInfoType = EntitySynchronizationInfoTypeEnum.None;
                return;
            }
            
            // The service gets a default, never-cancelled token, so this lookup cannot be aborted.
            EntitySynchronizationInfoType = await Mvx.IoCProvider.Resolve<EntitySynchronizationInfoService>()
                                      .GetEntitySynchronizationInfoTypeForEntityAsync<TSyncableRecord>(((EntityViewModelBase<TSyncableRecord, NavigationParentItemDetail>)Parent).Data, new System.Threading.CancellationToken());
        }
        
        public override void HandleParentChange(AppMessages.ParentDataObjectChanged message)
        {
            base.HandleParentChange(message);

            LoadEntitySynchronizationInfo();
        }

        public override void OnParentViewModelPropertyChanged(System.ComponentModel.PropertyChangedEventArgs args)
        {
            base.OnParentViewModelPropertyChanged(args);
            
            // Only IsInEditMode matters here; every other parent property change is passed to the
            // base and ignored.
            if (args.PropertyName.In(nameof(EntityViewModelBase<TSyncableRecord, NavigationParentItemDetail>.IsInEditMode)))
            {
                RaisePropertyChanged(nameof(IsNoteEditable));
                RaisePropertyChanged(nameof(IsInternalNoteEditable));
            }
        }
    }
}
