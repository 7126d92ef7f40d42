/*
 * Row linking a warehouse division guid to the guid of a rights record, indexed on the latter.
 */
using System;
using SQLite;

namespace Pohoda.Core.DataModels.Rights
{
    public class WarehouseRight : DataMemberWithGuid
    {
        [Indexed]
        public Guid UserCompanyRightsGuid { get; set; }
        public Guid WarehouseDivisionGuid { get; set; }
    }
}
