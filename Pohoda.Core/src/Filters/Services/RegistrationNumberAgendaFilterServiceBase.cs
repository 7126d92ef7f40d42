/*
 * Restricts the generic agenda filter service to registration-number filter models and adds no
 * behaviour beyond the generic JSON load and save.
 */
using Pohoda.Core.Filters.AgendaFilterModels;

namespace Pohoda.Core.Filters.Services
{
    public abstract class RegistrationNumberAgendaFilterServiceBase<TRegistrationNumberAgendaFilterModel> :
        AgendaFilterServiceBase<TRegistrationNumberAgendaFilterModel>
        where TRegistrationNumberAgendaFilterModel : RegistrationNumberAgendaFilterModelBase, new()
    {
    }
}
