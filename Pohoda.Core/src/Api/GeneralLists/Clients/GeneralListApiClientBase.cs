using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pohoda.Core.Api.Core;
using Pohoda.Core.DataModels;
using ServiceStack;
using Pohoda.Core.Api.Core.Clients;
using Pohoda.Core.Util;

namespace Pohoda.Core.Api.GeneralLists.Clients
{
    /// <summary>
    /// Část implementace klienta používané jako centrála pro získávání dat z obecního seznamu prvku zadané entitní třídy.
    /// </summary>
    /// <typeparam name="TEntity">Typ entitní třídy.</typeparam>
    [IocRegisterIncludingInterfacesAsSingleton]
    public abstract class GeneralListApiClientBase<TEntity> : ApiClientBase, IGeneralListApiClient<TEntity>
        where TEntity : GeneralListItem
    {
        /// <summary>
        /// Vytvoří dto pro získání kompletního seznamu prvku entitní třídy.
        /// </summary>
        /// <returns>Dto pro získání kompletního seznamu prvku entitní třídy.</returns>
        protected abstract IReturn<List<TEntity>> CreateAllEntityListRequestDto();

        /// <summary>
        /// Získat kompletní seznam entitních tříd.
        /// </summary>
        /// <param name="token">Token.</param>
        /// <returns>Výsledek se seznamem prvků entitní třídy.</returns>
        public Task<ApiResponse<List<TEntity>>> GetAllEntityList(CancellationToken token = default)
        {
            // A new request DTO is obtained from the subclass on every call. The full list is
            // fetched each time, with no change filter.
            return SendAuthenticatedApiRequest<List<TEntity>>(CreateAllEntityListRequestDto(), token);
        }
    }
}
