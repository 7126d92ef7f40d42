/*
 * Abstract base that gives every document agenda its common default sections. The generic type
 * must be a DocumentAgendaFilterModel with a parameterless constructor. It calls the base
 * provider, then sets issue date, amount, partner search, sync status, centre and activity, and
 * document number sections only where they are null. Only the issue date and amount sections start
 * active. The issue date lower bound comes from a service resolved from the MvvmCross container.
 */
using System;
using Pohoda.Core.Services;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.Enums;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionModels.SearchFilterSections;
using MvvmCross;

namespace Pohoda.Core.Filters.Providers;

public abstract class DocumentAgendaFilterProvider<TDocumentFilterModel> : AgendaFilterProviderBase<TDocumentFilterModel>
    where TDocumentFilterModel : DocumentAgendaFilterModel, new()
{
    protected override TDocumentFilterModel CreateDefaultFilter(TDocumentFilterModel filter, FilterAgendaTypeEnum agendaType = FilterAgendaTypeEnum.Unknown)
    {
        // The agendaType received here is not passed on; the base always gets Unknown, so derived
        // providers that forward their own type end up with Unknown at this level.
        TDocumentFilterModel defaultFilter = base.CreateDefaultFilter(filter, FilterAgendaTypeEnum.Unknown);

        if (defaultFilter.IssueDateFromToFilterSectionModel == null)
        {
            // Active by default with a custom range: it starts at the configured default date, and
            // a null DateTo leaves the end open, so new documents keep showing.
            defaultFilter.IssueDateFromToFilterSectionModel = new IssueDateFromToFilterSectionModel
            {
                IsActive = true,
                DateFromToFilter = new DateFromToFilterComponentModel
                {
                    UseFullRange = false,
                    DateFrom = GetDateFrom(),
                    DateTo = null,
                    SelectedDateRangeType = PredefinedFilterDateRangeEnum.CustomLimits
                },
            };
        }

        if (defaultFilter.AmountFromToFilterSectionModel == null)
        {
            defaultFilter.AmountFromToFilterSectionModel = new AmountFromToFilterSectionModel
            {
                IsActive = true,
            };
        }

        if (defaultFilter.BusinessPartnerSearchedTextFilterSectionModel == null)
        {
            defaultFilter.BusinessPartnerSearchedTextFilterSectionModel = new BusinessPartnerSearchFilterSectionModel
            {
                IsActive = false,
            };
        }

        if (defaultFilter.SynchronizationStatusFilterSectionModel == null)
        {
            // Inactive, with all three sync states ticked, so turning it on shows every record
            // until a state is cleared.
            defaultFilter.SynchronizationStatusFilterSectionModel = new SynchronizationStatusFilterSectionModel
            {
                IsActive = false,
                NotSynchronized = true,
                IsSynchronized = true,
                Paused = true,
            };
        }

        if (defaultFilter.DocumentCenterAndActivityFilterSectionModel == null)
        {
            defaultFilter.DocumentCenterAndActivityFilterSectionModel = new DocumentCenterAndActivityFilterSectionModel
            {
                IsActive = false,
                Contract = string.Empty,
            };
        }

        if (defaultFilter.DocumentNumberFromToFilterSectionModel == null)
        {
            // Null bounds mean no number range applies, even after the section is turned on, until
            // text is entered.
            defaultFilter.DocumentNumberFromToFilterSectionModel = new TextFromToFilterSectionModel
            {
                IsActive = false,
                TextFrom = null,
                TextTo = null,
            };
        }

        return defaultFilter;
    }

    /// <summary>
    /// Resolves the provider on each call, so the default start date reflects its current value;
    /// derived providers can reuse this.
    /// </summary>
    protected DateTime GetDateFrom()
    {
        return Mvx.IoCProvider.Resolve<IDocumentIssueDateDefaultFilterValuesProvider>().DefaultDateFrom;
    }
}
