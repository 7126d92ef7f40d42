/*
 * Pairs an agenda type with its display name.
 */
using Pohoda.Core.DataModels.Enums;

namespace Pohoda.Core.DataTypes
{
    public class AgendaInfo
    {
        public AgendaTypeEnum AgendaType { get; set; }
        public string AgendaName { get; set; }
    }
}
