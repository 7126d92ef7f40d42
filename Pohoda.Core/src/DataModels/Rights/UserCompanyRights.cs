/*
 * Holds one user's rights within one company and compares two such records to report what changed.
 * Warehouse rights are kept in a list that the SQLite mapping ignores, so they have to be filled
 * and stored apart from this row. DetermineRightsForWarehousesChanges combines the admin flags and
 * warehouse lists of both records into a WarehouseChanges result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;
using Velsara.Common.Extensions;
using Velsara.Common.Util;

namespace Pohoda.Core.DataModels.Rights
{
    public class UserCompanyRights : DataMemberWithGuid
    {
        private DateTimeOffset modifiedDateOfRights;

		public Guid UserGuid { get; set; }

        public Guid CompanyGuid { get; set; }

        public bool IsAdmin { get; set; }

        public bool IsReadOnly { get; set; }

        public bool HasAccessToDashboard { get; set; }

        public bool HasAccessToDocumentsOfOtherUsers { get; set; }

        /// <summary>
        /// The Ignore attribute keeps this list out of the table, so a record read from the
        /// database has it unset until it is filled separately.
        /// </summary>
        [Ignore]
        public List<WarehouseRight> WarehouseRights { get; set; }

        /// <summary>
        /// Every assigned value passes through AdjustZoneForDateWithTime before it is stored.
        /// </summary>
        public DateTimeOffset ModifiedDateOfRights
        {
            get => modifiedDateOfRights;
            set => modifiedDateOfRights = value.AdjustZoneForDateWithTime();
        }

        public bool IsHasAccessToDocumentsOfOtherUsersRightChanged(UserCompanyRights other)
            => HasAccessToDocumentsOfOtherUsers != other.HasAccessToDocumentsOfOtherUsers;

        /// <summary>
        /// The admin flags decide first: with no other record, or with both records admin, nothing
        /// changed; when only this record is admin, warehouses count as added; when only the other
        /// is admin, the remove-all result is returned. The distinct warehouse guids are compared
        /// only when neither record is admin, and a missing list counts as empty.
        /// </summary>
        public WarehouseChanges DetermineRightsForWarehousesChanges(UserCompanyRights otherCompanyRights)
        {
            if (otherCompanyRights == null || otherCompanyRights.IsAdmin && IsAdmin)
                return new WarehouseChanges(false, false);

            if (!otherCompanyRights.IsAdmin && IsAdmin)
                return new WarehouseChanges(true, false);

            if (otherCompanyRights.IsAdmin && !IsAdmin)
                return new WarehouseChanges(true);

            var otherItemsWarehouseGuids = otherCompanyRights.WarehouseRights?.Select(r => r.WarehouseDivisionGuid).Distinct() ?? Enumerable.Empty<Guid>();
            var thisItemsWarehouseGuids = WarehouseRights?.Select(r => r.WarehouseDivisionGuid).Distinct() ?? Enumerable.Empty<Guid>();

            var changes = thisItemsWarehouseGuids.DetermineChangesFrom(otherItemsWarehouseGuids, g => g);

            return new WarehouseChanges(
                changes.NewItems.Any(),
                changes.RemovedItems
            );
        }
    }
}
