/*
 * Downloads the full list of one entity type in a single call, wrapped in ApiResponse. TEntity
 * must derive from DataMemberWithGuid and have a parameterless constructor.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pohoda.Core.Api.Core;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Api.DownloadableEntities
{
    public interface IDownloadableEntityApiClient<TEntity>
        where TEntity : DataMemberWithGuid, new()
    {
        Task<ApiResponse<List<TEntity>>> GetAllEntityList(CancellationToken token = default);
    }
}
