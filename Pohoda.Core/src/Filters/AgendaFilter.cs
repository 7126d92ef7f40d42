/*
 * Stores one agenda's filter settings as a JSON string, with the agenda type column indexed by
 * SQLite for lookups.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;

namespace Pohoda.Core.Filters
{
    public class AgendaFilter : DataMemberWithGuid
    {
        public string SettingsJson { get; set; }
        [SQLite.Indexed]
        public FilterAgendaTypeEnum AgendaType { get; set; }
    }
}
