/*
 * Serves as the base for note tabs on a syncable record's detail screen. It tracks a
 * synchronization-info type for the parent's record and exposes note editability taken from the
 * parent's edit mode. The type is loaded when the view appears and again whenever the parent's
 * data object changes. When the parent has no SyncDate, the type is set to None without asking the
 * service. The command passes the parent's record to the synchronization-info screen through
 * NavigationStaticCache before navigating there.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.ViewModels.Messaging;
using Velsara.Common.Extensions;

namespace Pohoda.Core.ViewModels
{
    public abstract class EntityNoteChildViewModelBase<TSyncableViewModel, TSyncableRecord, TInitParameter> : NoteChildViewModelBase<TSyncableViewModel>
        where TSyncableViewModel : SyncableEntityViewModelBase<TSyncableRecord, TInitParameter>
        where TSyncableRecord : SyncableEntityBase, new()
        where TInitParameter : NavigationParentItemDetail, new()
    {
        /// <summary>
        /// Backing field for the summary shown for the parent record. It holds None until a load
        /// sets it.
        /// </summary>
        private EntitySynchronizationInfoTypeEnum entitySynchronizationInfoType;

        public EntitySynchronizationInfoTypeEnum EntitySynchronizationInfoType
        {
            get { return entitySynchronizationInfoType; }
            set
            {
                if (entitySynchronizationInfoType == value)
                    return;

                entitySynchronizationInfoType = value;

                RaisePropertyChanged(() => EntitySynchronizationInfoType);
            }
        }

        /// <summary>
        /// Both flags mirror the parent's edit mode, and derived tabs may override them.
        /// OnParentViewModelPropertyChanged re-raises them so that bindings follow edit-mode
        /// toggles.
        /// </summary>
        public virtual bool IsNoteEditable => Parent.IsInEditMode;
        public virtual bool IsInternalNoteEditable => Parent.IsInEditMode;

        /// <summary>
        /// A new command object is built on each read of this property. The record travels through
        /// the static cache, so the navigation parameter stays empty.
        /// </summary>
        public ICommand ShowEntitySynchronizationInfoCommand => new MvxCommand(() =>
                                                               {
                                                                   // This must be set before navigating, because
                                                                   // EntitySynchronizationInfoViewModel.Prepare reads
                                                                   // the cache and then clears it.
                                                                   NavigationStaticCache.CachedObject = Parent.Data;
                                                                   NavigateTo<EntitySynchronizationInfoViewModel>(new NavigationParentItemDetail());
                                                               });

        protected override async Task ViewAppearedAsync()
        {
            await base.ViewAppearedAsync();

            await LoadEntitySynchronizationInfoAsync();
        }

        /// <summary>
        /// This is an async void wrapper so that the synchronous HandleParentChange can start the
        /// load. The caller does not wait, so the type may update after HandleParentChange has
        /// returned.
        /// </summary>
        private async void LoadEntitySynchronizationInfo()
        {
            await LoadEntitySynchronizationInfoAsync();
        }

        private async Task LoadEntitySynchronizationInfoAsync()
        {
            // A missing parent, missing data or null SyncDate means the record was never
            // synchronized. In that case the result is None and the service is not called.
            if (Parent?.Data?.SyncDate == null)
            {
                EntitySynchronizationInfoType = EntitySynchronizationInfoTypeEnum.None;
                return;
            }
            
            // The service is resolved from the container on each load and asked for the type of
            // this TSyncableRecord.
            EntitySynchronizationInfoType = await Mvx.IoCProvider.Resolve<EntitySynchronizationInfoService>().GetEntitySynchronizationInfoTypeForEntityAsync<TSyncableRecord>(Parent.Data);
        }

        public override void HandleParentChange(AppMessages.ParentDataObjectChanged message)
        {
            base.HandleParentChange(message);

            // A new parent data object can have a different SyncDate, so the type is derived
            // again.
            LoadEntitySynchronizationInfo();
        }

        public override void OnParentViewModelPropertyChanged(System.ComponentModel.PropertyChangedEventArgs args)
        {
            base.OnParentViewModelPropertyChanged(args);

            // Only the parent's IsInEditMode change leads to the two editability notifications.
            // Other parent properties pass through to the base class only.
            if (args.PropertyName.In(nameof(EntityViewModelBase<TSyncableRecord, TInitParameter>.IsInEditMode)))
            {
                RaisePropertyChanged(() => IsNoteEditable);
                RaisePropertyChanged(() => IsInternalNoteEditable);
            }
        }
    }
}
