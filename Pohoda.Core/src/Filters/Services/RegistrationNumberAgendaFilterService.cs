/*
 * Binds the registration-number filter service base to its concrete model type and adds no
 * behaviour.
 */
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Filters.AgendaFilterModels;

namespace Pohoda.Core.Filters.Services
{
    public class RegistrationNumberAgendaFilterService : RegistrationNumberAgendaFilterServiceBase<RegistrationNumberAgendaFilterModel>
    { }
}
