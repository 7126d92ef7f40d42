using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Util;
using Pohoda.Core.Api.Core.Clients;
using Pohoda.Core.DataModels;
using ServiceStack;

namespace Pohoda.Core.Api.DownloadableEntities
{
    /// <summary>
    /// Část implementace klienta používané jako centrála pro stahování prvků zadané entitní třídy.
    /// </summary>
    /// <typeparam name="TEntity">Typ entitní třídy.</typeparam>
    [IocRegisterIncludingInterfacesAsSingleton]
    public abstract class DownloadableEntityApiClientBase<TEntity> : ApiClientBase, IDownloadableEntityApiClient<TEntity>
        where TEntity : DataMemberWithGuid, new()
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
            // TEntity must derive from DataMemberWithGuid and have a parameterless constructor.
            // The whole list is requested on every call.
            return SendAuthenticatedApiRequest<List<TEntity>>(CreateAllEntityListRequestDto(), token);
        }
    }
}
