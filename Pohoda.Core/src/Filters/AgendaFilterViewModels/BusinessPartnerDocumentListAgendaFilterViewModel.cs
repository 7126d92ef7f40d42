/*
 * Builds the filter for a business partner's document list from two section view models, one for
 * document type and one for payment state. Each section is bound to its section of FilterModel and
 * appended after the base sections. InitializeFilterViewModel creates both sections, and
 * CreateFilters and the reload both read them, so it must run first.
 */
namespace Pohoda.Core.Filters.AgendaFilterViewModels;

using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.SectionViewModels;

using System.Collections.Generic;
using System.Threading.Tasks;

public class BusinessPartnerDocumentListAgendaFilterViewModel : AgendaFilterViewModelBase<BusinessPartnerDocumentListAgendaFilterModel>
{
    public BusinessPartnerDocumentListDocumentTypeFilterSectionViewModel BusinessPartnerDocumentListDocumentTypeFilterSectionViewModel { get; set; }

    public BusinessPartnerDocumentListDocumentPaymentStateFilterSectionViewModel
        BusinessPartnerDocumentListDocumentPaymentStateFilterSectionViewModel
    { get; set; }

    /// <summary>
    /// The method contains no await, so its task completes synchronously once both sections are
    /// assigned.
    /// </summary>
    protected override async Task InitializeFilterViewModel()
    {
        this.BusinessPartnerDocumentListDocumentTypeFilterSectionViewModel = new BusinessPartnerDocumentListDocumentTypeFilterSectionViewModel
        {
            FilterTitle = SharedStrings.FilterDocumentType,
            Filter = this.FilterModel.BusinessPartnerDocumentListDocumentTypeFilterSectionModel
        };

        this.BusinessPartnerDocumentListDocumentPaymentStateFilterSectionViewModel = new BusinessPartnerDocumentListDocumentPaymentStateFilterSectionViewModel
        {
            FilterTitle = SharedStrings.FilterDocumentState,
            Filter = this.FilterModel.BusinessPartnerDocumentListDocumentPaymentStateFilterSectionModel
        };
    }

    protected override List<IFilterSectionViewModel> CreateFilters()
    {
        var filters = base.CreateFilters();

        filters.Add(this.BusinessPartnerDocumentListDocumentTypeFilterSectionViewModel);
        filters.Add(this.BusinessPartnerDocumentListDocumentPaymentStateFilterSectionViewModel);

        return filters;
    }

    /// <summary>
    /// Only rebinds each section to FilterModel's current section object; unlike the business
    /// partner agenda filter, no combo selection is reset here.
    /// </summary>
    protected override void ReloadFilterSectionViewModelFilterStates()
    {
        this.BusinessPartnerDocumentListDocumentTypeFilterSectionViewModel.Filter = this.FilterModel.BusinessPartnerDocumentListDocumentTypeFilterSectionModel;
        this.BusinessPartnerDocumentListDocumentPaymentStateFilterSectionViewModel.Filter = this.FilterModel.BusinessPartnerDocumentListDocumentPaymentStateFilterSectionModel;
    }
}
