/*
 * Builds the default issue slip filter from the shared document defaults. If the status list is
 * missing, it is filled with every IssueSlipStatusComboItem value, so all statuses start selected.
 */
using System.Collections.Generic;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.SectionModels;

namespace Pohoda.Core.Filters.Providers;

public class IssueSlipAgendaFilterProvider : DocumentAgendaFilterProvider<IssueSlipAgendaFilterModel>
{
    protected override IssueSlipAgendaFilterModel CreateDefaultFilter(
        IssueSlipAgendaFilterModel filter,
        FilterAgendaTypeEnum agendaType = FilterAgendaTypeEnum.Unknown)
    {
        IssueSlipAgendaFilterModel defaultFilter = base.CreateDefaultFilter(filter, FilterAgendaTypeEnum.Unknown);

        if (defaultFilter.IssueSlipStatusList == null)
        {
            // The values are copied into a new list, so adding or removing statuses in one filter
            // does not change the shared Values collection.
            defaultFilter.IssueSlipStatusList = new List<IssueSlipStatusComboItem>(IssueSlipStatusComboItem.Values);
        }

        return defaultFilter;
    }
}
