/*
 * Binds the registration-number filter service base to the transfer variant of its model and adds
 * no members.
 */
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.SectionViewModels;

namespace Pohoda.Core.Filters.Services
{
    public class RegistrationNumberTransferAgendaFilterService : RegistrationNumberAgendaFilterServiceBase<RegistrationNumberTransferAgendaFilterModel>
    {
    }
}
