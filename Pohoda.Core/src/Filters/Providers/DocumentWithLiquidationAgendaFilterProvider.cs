/*
 * Abstract layer for document agendas with liquidation, built on the document defaults. It adds a
 * payment section and a due date section, each only if still null and each starting inactive. Both
 * use an unbounded date range, but the due date section sets UseFullRange to true while the
 * payment section sets it to false.
 */
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.Enums;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionModelFactories;
using MvvmCross;

namespace Pohoda.Core.Filters.Providers;

public abstract class DocumentWithLiquidationAgendaFilterProvider<TDocumentWithLiquidationFilterModel> : DocumentAgendaFilterProvider<TDocumentWithLiquidationFilterModel>
    where TDocumentWithLiquidationFilterModel : DocumentWithLiquidationAgendaFilterModel, new()
{
    protected override TDocumentWithLiquidationFilterModel CreateDefaultFilter(TDocumentWithLiquidationFilterModel filter, FilterAgendaTypeEnum agendaType = FilterAgendaTypeEnum.Unknown)
    {
        // As in the document base, Unknown is passed up in place of the agendaType received.
        TDocumentWithLiquidationFilterModel defaultFilter = base.CreateDefaultFilter(filter, FilterAgendaTypeEnum.Unknown);

        if (defaultFilter.PaymentFilterSectionModel == null)
        {
            // Inactive, with paid, unpaid and overdue all shown and no date bounds, so turning it
            // on does not narrow results until options change.
            defaultFilter.PaymentFilterSectionModel = new PaymentFilterSectionModel
            {
                IsActive = false,
                ShowPaid = true,
                ShowUnpaid = true,
                ShowOverdue = true,
                DateFromToFilter = new DateFromToFilterComponentModel
                {
                    UseFullRange = false,
                    DateFrom = null,
                    DateTo = null,
                    SelectedDateRangeType = PredefinedFilterDateRangeEnum.WithoutLimits
                },
            };
        }

        if (defaultFilter.DueDateFromToFilterSectionModel == null)
        {
            // Unlike the payment section's range, UseFullRange is true here, though both use
            // WithoutLimits with null dates.
            defaultFilter.DueDateFromToFilterSectionModel = new DueDateFromToFilterSectionModel
            {
                IsActive = false,
                DateFromToFilter = new DateFromToFilterComponentModel
                {
                    UseFullRange = true,
                    DateFrom = null,
                    DateTo = null,
                    SelectedDateRangeType = PredefinedFilterDateRangeEnum.WithoutLimits
                },
            };
        }

        return defaultFilter;
    }
}
