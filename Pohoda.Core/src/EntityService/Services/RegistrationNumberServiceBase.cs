/*
 * Abstract base that binds the registration number entity to the filterable service for any
 * matching repository and filter model pair.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Repository.Repositories;

namespace Pohoda.Core.EntityService.Services
{
    /// <summary>
    /// Declares no members of its own; everything comes from the filterable base.
    /// </summary>
    public abstract class RegistrationNumberServiceBase<TRegistrationNumberRepository, TRegistrationNumberAgendaFilterModel>
        : FilterableEntityServiceBase<RegistrationNumber, TRegistrationNumberRepository, TRegistrationNumberAgendaFilterModel>
        where TRegistrationNumberRepository : RegistrationNumberRepositoryBase<TRegistrationNumberAgendaFilterModel>
        where TRegistrationNumberAgendaFilterModel: RegistrationNumberAgendaFilterModelBase
    {
    }
}
