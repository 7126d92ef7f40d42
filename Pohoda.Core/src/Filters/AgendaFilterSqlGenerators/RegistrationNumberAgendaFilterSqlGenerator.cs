/*
 * Concrete registration number agenda generator; all of its behavior comes from the registration
 * number base, used with the plain registration number filter model.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;

namespace Pohoda.Core.Filters.AgendaFilterSqlGenerators
{
    public class RegistrationNumberAgendaFilterSqlGenerator : RegistrationNumberAgendaFilterSqlGeneratorBase<RegistrationNumberAgendaFilterModel>
    {
    }
}
