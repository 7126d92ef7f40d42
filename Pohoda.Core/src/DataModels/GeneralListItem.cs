/*
 * Base for key-value list entries stored with the string key as primary key. ToString returns the
 * value for display, and the modified date is zone-adjusted when set.
 */
using System;
using SQLite;
using Velsara.Common.Extensions;

namespace Pohoda.Core.DataModels
{
    public abstract class GeneralListItem : RecordBase
    {
        private DateTimeOffset modifiedDate;

        public DateTimeOffset ModifiedDate
        {
            get { return modifiedDate; }
            set { modifiedDate = value.AdjustZoneForDateWithTime(); }
        }

        [PrimaryKey]
        public string Key { get; set; }

        public string Value { get; set; }

        public override string ToString()
        {
            return Value;
        }
    }
}
