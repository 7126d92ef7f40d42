/*
 * Per-agenda tally of current and maximum record counts; the unique SQLite index on AgendaType
 * allows only one row per agenda type.
 */
using Pohoda.Core.DataModels.Validation.Common;
namespace Pohoda.Core.DataModels
{
    using Pohoda.Core.DataModels.Enums;
    using SQLite;
    using Velsara.Common.Attributes;

    public class AgendaRecordCount : DataMemberWithGuid
    {
        [Indexed(Unique = true)]
        [RangeEnum(typeof(AgendaTypeEnum))]
        public AgendaTypeEnum AgendaType { get; set; }

        public int CurrentCount { get; set; }

        public int MaxCount { get; set; }
    }
}
