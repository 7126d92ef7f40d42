/*
 * Abstract filterable repository that fixes the entity to RegistrationNumber and leaves the filter
 * model open to any RegistrationNumberAgendaFilterModelBase subclass.
 */
#nullable enable
using Pohoda.Core.DataModels;
using Pohoda.Core.Extensions;
using Pohoda.Core.Filters.AgendaFilterModels;

namespace Pohoda.Core.Repository.Repositories
{
    public abstract class RegistrationNumberRepositoryBase<TRegistrationNumberAgendaFilterModel> : FilterableEntityRepositoryBase<RegistrationNumber, TRegistrationNumberAgendaFilterModel>
        where TRegistrationNumberAgendaFilterModel : RegistrationNumberAgendaFilterModelBase
    {
        /// <summary>
        /// Protected, so instances come only through derived repositories.
        /// </summary>
        protected RegistrationNumberRepositoryBase()
        {
        }
    }
}
