/*
 * Fills in the default filter for the business partner agenda. It first takes the filter built by
 * the base provider, then adds a preset for each business partner section that is still null.
 * Sections the incoming filter or the base already set are left as they are, so a saved user
 * choice is never overwritten. Only the identification number and address sections start active.
 */
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.Enums;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionModels.BusinessPartnerSections;

namespace Pohoda.Core.Filters.Providers;

public class BusinessPartnerAgendaFilterProvider : AgendaFilterProviderBase<BusinessPartnerAgendaFilterModel>
{
    protected override BusinessPartnerAgendaFilterModel CreateDefaultFilter(
        BusinessPartnerAgendaFilterModel filter,
        FilterAgendaTypeEnum agendaType = FilterAgendaTypeEnum.Unknown)
    {
        // The base result comes first, so the null checks below see whatever sections the base
        // already filled and add presets only where none exist.
        BusinessPartnerAgendaFilterModel defaultFilter = base.CreateDefaultFilter(filter, agendaType);

        // Each check replaces only a missing section, so a partly saved filter keeps its own
        // values and gains defaults just for the sections it lacks.
        if (defaultFilter.BusinessPartnerBusinessRelationFilterSectionModel == null)
        {
            // Starts inactive with neither customer nor supplier picked; IsNotSelected marks that
            // no relation is chosen.
            defaultFilter.BusinessPartnerBusinessRelationFilterSectionModel = new BusinessPartnerBusinessRelationFilterSectionModel
            {
                IsActive = false,
                IsNotSelected = true,
                IsCustomer = false,
                IsSupplier = false,
            };
        }

        // This is one of only two sections here that starts active, so searching by identification
        // number works with no setup.
        if (defaultFilter.BusinessPartnerIdentificationNumberFilterSectionModel == null)
        {
            defaultFilter.BusinessPartnerIdentificationNumberFilterSectionModel = new BusinessPartnerIdentificationNumberFilterSectionModel
            {
                IsActive = true,
            };
        }

        // Active by default, but it searches only the main address; delivery addresses and contact
        // persons have to be switched on.
        if (defaultFilter.BusinessPartnerAddressFilterSectionModel == null)
        {
            defaultFilter.BusinessPartnerAddressFilterSectionModel = new BusinessPartnerAddressFilterSectionModel
            {
                IsActive = true,
                IsSearchingMainAddress = true,
                IsSearchingDeliveryAddress = false,
                IsSearchingContactPerson = false,
            };
        }

        // The search type starts as Empty, so no business data condition is chosen until the user
        // picks one.
        if (defaultFilter.BusinessPartnerBusinessDataFilterSectionModel == null)
        {
            defaultFilter.BusinessPartnerBusinessDataFilterSectionModel = new BusinessPartnerBusinessDataFilterSectionModel
            {
                IsActive = false,
                BusinessDataSearchType = BusinessPartnerFilterBusinessDataSearchTypeEnum.Empty,
            };
        }

        if (defaultFilter.BusinessPartnerPaymentDataFilterSectionModel == null)
        {
            defaultFilter.BusinessPartnerPaymentDataFilterSectionModel = new BusinessPartnerPaymentDataFilterSectionModel
            {
                IsActive = false,
            };
        }

        if (defaultFilter.BusinessPartnerAdditionalDataFilterSectionModel == null)
        {
            defaultFilter.BusinessPartnerAdditionalDataFilterSectionModel = new BusinessPartnerAdditionalDataFilterSectionModel
            {
                IsActive = false,
            };
        }

        if (defaultFilter.BusinessPartnerCenterAndActivityFilterSectionModel == null)
        {
            defaultFilter.BusinessPartnerCenterAndActivityFilterSectionModel = new BusinessPartnerCenterAndActivityFilterSectionModel
            {
                IsActive = false,
            };
        }

        // Every duplicate criterion starts off, so turning on the section alone picks no duplicate
        // rule.
        if (defaultFilter.BusinessPartnerDuplicateRecordFilterSectionModel == null)
        {
            defaultFilter.BusinessPartnerDuplicateRecordFilterSectionModel = new BusinessPartnerDuplicateRecordFilterSectionModel
            {
                IsActive = false,
                IsCompanyDuplicate = false,
                IsIdentificationNumberDuplicate = false,
                IsStreetDuplicate = false,
                IsAddressDuplicate = false,
            };
        }

        // The date range has no bounds (WithoutLimits, both dates null), so choosing a usage type
        // alone does not limit results by date.
        if (defaultFilter.BusinessPartnerAddressUsageFilterSectionModel == null)
        {
            defaultFilter.BusinessPartnerAddressUsageFilterSectionModel = new BusinessPartnerAddressUsageFilterSectionModel
            {
                IsActive = false,
                AddressUsageSearchType = BusinessPartnerFilterAddressUsageSearchTypeEnum.NotSelected,
                DateFromToFilter = new DateFromToFilterComponentModel
                {
                    UseFullRange = false,
                    DateFrom = null,
                    DateTo = null,
                    SelectedDateRangeType = PredefinedFilterDateRangeEnum.WithoutLimits
                },
            };
        }

        // The same instance the base returned is handed back, now with every section listed above
        // set.
        return defaultFilter;
    }
}
