/*
 * Transfer variant that adds a selected-registration-number section, which the inherited status
 * checks leave out.
 */
using Pohoda.Core.Filters.SectionModels.RegistrationNumberSections;

namespace Pohoda.Core.Filters.AgendaFilterModels
{
    public class RegistrationNumberTransferAgendaFilterModel : RegistrationNumberAgendaFilterModelBase
    {
        public SelectedRegistrationNumberFilterSectionModel SelectedRegistrationNumberFilterSectionModel { get; set; }
    }
}
