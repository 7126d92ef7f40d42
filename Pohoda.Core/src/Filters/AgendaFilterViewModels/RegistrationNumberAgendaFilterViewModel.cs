/*
 * Closes the shared registration-number filter base over RegistrationNumberAgendaFilterModel
 * without adding any behavior.
 */
using Pohoda.Core.Filters.AgendaFilterModels;

namespace Pohoda.Core.Filters.AgendaFilterViewModels
{
    public class RegistrationNumberAgendaFilterViewModel : RegistrationNumberAgendaFilterViewModelBase<RegistrationNumberAgendaFilterModel>
    {
    }
}
