/*
 * Adds an issue-slip status list that, without overridden checks, never affects the computed
 * filter status.
 */
using System.Collections.Generic;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.Filters.SectionModels;

namespace Pohoda.Core.Filters.AgendaFilterModels
{
    public class IssueSlipAgendaFilterModel : DocumentAgendaFilterModel
    {
        public List<IssueSlipStatusComboItem> IssueSlipStatusList { get; set; }
    }
}
