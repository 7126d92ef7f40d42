/*
 * Supplies default section values for the advance invoice agenda filter. The base provider chain
 * runs first. Then this override fills the advance payment section and the tax documents section,
 * but only where each is still null. This keeps sections a user already configured, so the same
 * path works both for brand-new filters and for topping up existing ones.
 */
using MvvmCross;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Util;

namespace Pohoda.Core.Filters.Providers
{
    public class AdvanceInvoiceAgendaFilterProvider : DocumentWithLiquidationAgendaFilterProvider<AdvanceInvoiceAgendaFilterModel>
    {
        /// <summary>
        /// Each section is created inactive with every status option checked, so turning a section
        /// on starts with nothing excluded.
        /// </summary>
        protected override AdvanceInvoiceAgendaFilterModel CreateDefaultFilter(AdvanceInvoiceAgendaFilterModel filter, FilterAgendaTypeEnum agendaType = FilterAgendaTypeEnum.Unknown)
        {
            var newFilter = base.CreateDefaultFilter(filter);

            // The null check is what lets EnsureFilterSectionsInitialized run on a saved filter
            // without overwriting its payment choices.
            if (newFilter.AdvancePaymentFilterSectionModel is null)
                newFilter.AdvancePaymentFilterSectionModel = new AdvancePaymentFilterSectionModel()
                {
                    IsActive = false,
                    NotPayed = true,
                    IsPayed = true
                };

            if (newFilter.AdvanceInvoiceTaxDocumentsFilterSectionModel is null)
                newFilter.AdvanceInvoiceTaxDocumentsFilterSectionModel = new AdvanceInvoiceTaxDocumentsFilterSectionModel()
                {
                    IsActive = false,
                    IsNotCreatedAfter15Days = true,
                    IsNotCreatedBefore15Days = true,
                    IsCreated = true,
                };

            return newFilter;
        }
    }
}
