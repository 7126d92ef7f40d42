/*
 * Builds the default issued offer filter on the shared document defaults and adds a status section
 * if missing. The status section starts active and hides finished and rejected offers, so the
 * default list shows offers that still need attention.
 */
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.SectionModels;

namespace Pohoda.Core.Filters.Providers;

public class IssuedOfferAgendaFilterProvider : DocumentAgendaFilterProvider<IssuedOfferAgendaFilterModel>
{
    protected override IssuedOfferAgendaFilterModel CreateDefaultFilter(
        IssuedOfferAgendaFilterModel filter,
        FilterAgendaTypeEnum agendaType = FilterAgendaTypeEnum.Unknown)
    {
        // The agendaType is passed on here, but the document base above still replaces it with
        // Unknown.
        IssuedOfferAgendaFilterModel defaultFilter = base.CreateDefaultFilter(filter, agendaType);

        if (defaultFilter.IssuedOfferStatusFilterSectionModel == null)
        {
            // Active from the start: finished and rejected offers are hidden, while partly
            // finished, permanent, unfinished, past end date and sent for approval offers are
            // shown.
            defaultFilter.IssuedOfferStatusFilterSectionModel = new IssuedOfferStatusFilterSectionModel
            {
                IsActive = true,
                ShowFinished = false,
                ShowPartiallyFinished = true,
                ShowPermanentDocument = true,
                ShowUnfinished = true,
                ShowUnfinishedAfterEndDate = true,
                ShowRejected = false,
                ShowSentForApproval = true,
            };
        }

        return defaultFilter;
    }
}
