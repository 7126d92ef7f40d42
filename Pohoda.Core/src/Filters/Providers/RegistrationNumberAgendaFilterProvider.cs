/*
 * Concrete registration number filter provider using the base defaults unchanged.
 */
using Pohoda.Core.Filters.AgendaFilterModels;

namespace Pohoda.Core.Filters.Providers
{
    public class RegistrationNumberAgendaFilterProvider : RegistrationNumberAgendaFilterProviderBase<RegistrationNumberAgendaFilterModel>
    {
    }
}
