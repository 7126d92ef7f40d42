/*
 * Gives the same full-list download as IDownloadableEntityApiClient, but for GeneralListItem types
 * and without requiring a parameterless constructor.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pohoda.Core.Api.Core;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Api.GeneralLists.Clients
{
    public interface IGeneralListApiClient<TEntity>
        where TEntity : GeneralListItem
    {
        Task<ApiResponse<List<TEntity>>> GetAllEntityList(CancellationToken token = default);
    }
}
