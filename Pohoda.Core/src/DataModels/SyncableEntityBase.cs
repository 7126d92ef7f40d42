/*
 * Common base for entities stored in SQLite and synchronized with a server: it tracks the creating
 * user, local and server modification times, the last sync time and a sync status, plus in-memory
 * selection and syncing flags. A new instance starts as not yet synced, and IsNotSynced combines
 * the status with the syncing flag.
 */
using Pohoda.Core.Api.Core.SynchronizationInfo;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Interfaces;
using Pohoda.Core.DataTypes;
using SQLite;
using Velsara.Common.Attributes;
using Velsara.Common.Extensions;
using System;
using System.Runtime.Serialization;
using Pohoda.Core.DataModels.Validation.Common;

namespace Pohoda.Core.DataModels
{
    public abstract class SyncableEntityBase : DataMemberWithGuid, ISyncableEntity, ISyncStatusSupport, IModifiedDateSupport, IEntity, IGuidSupport, IAdditionalInfoListSupport, IDeletable
    {
        #region private properties

        private Guid createdBy;
        private DateTimeOffset serverModifiedDate;
        private DateTimeOffset modifiedDate;
        private DateTimeOffset? syncDate;
        private bool _selected;
        private bool _isSyncing;

        #endregion private properties

        /// <summary>
        /// Defaults for a fresh entity: status NEW, modified now in UTC, server date at MinValue
        /// and no sync date; the dates pass through the setters' AdjustZoneForDateWithTime.
        /// </summary>
        protected SyncableEntityBase()
        {
            SyncStatus = ItemSyncStatus.NEW;
            ModifiedDate = DateTimeOffset.UtcNow;
            ServerModifiedDate = DateTimeOffset.MinValue;
            SyncDate = null;
        }

        #region public properties

        /// <summary>
        /// Guid uzivatele kteryvytvoril entitu
        /// </summary>
        public Guid CreatedBy
        {
            get => createdBy;
            set
            {
                if (createdBy == value)
                {
                    return;
                }

                createdBy = value;
                RaisePropertyChanged(nameof(CreatedBy));
            }
        }

        /// <summary>
        /// Datum nejnovější verze na serveru
        /// </summary>
        public DateTimeOffset ServerModifiedDate
        {
            get => serverModifiedDate;
            // Each date setter normalizes through AdjustZoneForDateWithTime and raises no change,
            // unlike CreatedBy.
            set => serverModifiedDate = value.AdjustZoneForDateWithTime();
        }

        /// <summary>
        /// Datum posledni lokalni modifikace
        /// </summary>
        public DateTimeOffset ModifiedDate
        {
            get => modifiedDate;
            set => modifiedDate = value.AdjustZoneForDateWithTime();
        }

        /// <summary>
        /// Informace o externím systému
        /// </summary>
        [Ignore]
        public AdditionalInfoListDto AdditionalInfoList { get; set; }

        [IgnoreDataMember]
        public DateTimeOffset? SyncDate
        {
            get => syncDate;
            set => syncDate = value.AdjustZoneForDateWithTime();
        }

        /// <summary>
        /// A plain auto-property: changing it raises nothing, so readers of IsNotSynced are not
        /// notified.
        /// </summary>
        [IgnoreDataMember]
        [Indexed]
        [RangeEnum(typeof(ItemSyncStatus))]
        public ItemSyncStatus SyncStatus { get; set; }

        [IgnoreDataMember]
        [Ignore]
        public bool Selected
        {
            get => _selected;
            set
            {
                // Selected and IsSyncing raise on every assignment, even of the same value.
                _selected = value;
                RaisePropertyChanged(nameof(Selected));
            }
        }

        [IgnoreDataMember]
        [Ignore]
        public bool IsSyncing
        {
            get => _isSyncing;
            set
            {
                _isSyncing = value;
                RaisePropertyChanged(nameof(IsSyncing));
            }
        }

        /// <summary>
        /// Example: status NEW with IsSyncing false gives true; once IsSyncing is true it gives
        /// false; status OK gives false either way.
        /// </summary>
        [IgnoreDataMember]
        [Ignore]
        public bool IsNotSynced => SyncStatus != ItemSyncStatus.OK && !IsSyncing;

        /// <summary>
        /// Allows deletion by default; a derived type can override this to restrict it.
        /// </summary>
        public virtual bool IsDeletable => true;
        #endregion public properties
    }
}
