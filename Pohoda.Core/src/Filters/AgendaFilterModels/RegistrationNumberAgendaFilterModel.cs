/*
 * Concrete registration-number filter that uses the base sections and checks unchanged.
 */
namespace Pohoda.Core.Filters.AgendaFilterModels
{
    public class RegistrationNumberAgendaFilterModel : RegistrationNumberAgendaFilterModelBase
    {
    }
}
