/*
 * Shows the created, modified and synchronization dates of one record together with its list of
 * synchronization entries. The record arrives through NavigationStaticCache, which the caller
 * fills before navigating. Prepare reads the cache, clears it and copies the dates.
 * InitializeAsync then loads the entries by the record's Guid and derives the summary type from
 * the record and those entries. Each setter raises a change notification only when the value
 * actually differs.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.ViewModels.Messaging;
using Velsara.Common.Extensions;

namespace Pohoda.Core.ViewModels
{
    public class EntitySynchronizationInfoViewModel : ViewModelBase<NavigationParentItemDetail>
    {
        #region fields

        private DateTimeOffset createdDate;
        private DateTimeOffset modifiedDate;
        private DateTimeOffset? syncDate;
        private DataModels.Enums.EntitySynchronizationInfoTypeEnum entitySynchronizationInfoType;
        private List<EntitySynchronizationInfo> entitySynchronizationInfos;

        /// <summary>
        /// The service is resolved once, when the view model is constructed, and is used for
        /// loading the entries.
        /// </summary>
        private readonly EntitySynchronizationInfoService entitySynchronizationInfoService = Mvx.IoCProvider.Resolve<EntitySynchronizationInfoService>();

        /// <summary>
        /// Only Prepare sets this field. It stays null when the cache held nothing of type
        /// SyncableEntityBase, and that null makes InitializeAsync skip loading.
        /// </summary>
        private ISyncableEntity entity;

        #endregion

        #region properties

        public DateTimeOffset CreatedDate
        {
            get { return createdDate; }
            set
            {
                if (createdDate == value)
                    return;

                createdDate = value;

                RaisePropertyChanged(() => CreatedDate);
            }
        }

        public DateTimeOffset ModifiedDate
        {
            get { return modifiedDate; }
            set
            {
                if (modifiedDate == value)
                    return;

                modifiedDate = value;

                RaisePropertyChanged(() => ModifiedDate);
            }
        }

        public DateTimeOffset? SyncDate
        {
            get { return syncDate; }
            set
            {
                if (syncDate == value)
                    return;

                syncDate = value;

                RaisePropertyChanged(() => SyncDate);
            }
        }

        public DataModels.Enums.EntitySynchronizationInfoTypeEnum EntitySynchronizationInfoType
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
        /// The equality check compares list references. Assigning a new list notifies, while adding
        /// items to the same list raises nothing.
        /// </summary>
        public List<EntitySynchronizationInfo> EntitySynchronizationInfos
        {
            get { return entitySynchronizationInfos; }
            set
            {
                if (entitySynchronizationInfos == value)
                    return;

                entitySynchronizationInfos = value;

                RaisePropertyChanged(() => EntitySynchronizationInfos);
            }
        }

        #endregion


        public override void Prepare(NavigationParentItemDetail parameters)
        {
            base.Prepare(parameters);

            // The as cast yields null for an empty cache or for any object that is not a
            // SyncableEntityBase. In that case the cache is left untouched and every date keeps
            // its default.
            entity = NavigationStaticCache.CachedObject as SyncableEntityBase;

            if (entity == null)
                return;

            // The cache is cleared once a record has been taken, so a later navigation cannot pick
            // up the same record.
            NavigationStaticCache.CachedObject = null;

            // Only records implementing ICreatedDateSupport supply a created date. For other
            // records CreatedDate stays default(DateTimeOffset).
            if (entity is ICreatedDateSupport createdAt)
                CreatedDate = createdAt.CreatedDate;

            ModifiedDate = entity.ModifiedDate;

            SyncDate = entity.SyncDate;
        }

        protected override async Task InitializeAsync()
        {
            await base.InitializeAsync();

            // Runs after Prepare. Without a cached record there is nothing to load, so the
            // synchronization entries stay empty.
            if (entity == null)
                return;

            // Entries are looked up by the record's Guid. The list is assigned before the type is
            // derived, because the type calculation reads it.
            EntitySynchronizationInfos = await entitySynchronizationInfoService.GetSynchronizationInfosForEntityAsync(entity.Guid);

            UpdateEntitySynchronizationInfoType();
        }

        /// <summary>
        /// This needs both entity and EntitySynchronizationInfos, so it runs only after the entry
        /// load in InitializeAsync.
        /// </summary>
        private void UpdateEntitySynchronizationInfoType()
        {
            var entitySynchronizationInfoAsyncService = Mvx.IoCProvider.Resolve<EntitySynchronizationInfoService>();
            EntitySynchronizationInfoType = entitySynchronizationInfoAsyncService.GetEntitySynchronizationInfoTypeForEntity(entity, EntitySynchronizationInfos);
        }
    }
}
