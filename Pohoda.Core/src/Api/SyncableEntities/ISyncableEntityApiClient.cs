/*
 * Generic server contract for entities that carry a sync status. It fetches by one Guid or a batch
 * of Guids, and fetches entities modified relative to a date, with take/skip or row-id paging. It
 * can PUT an entity, delete one by instance or Guid, and list Guids deleted relative to a date.
 * CreatePutEntityRequestDto returns an IReturn<TEntity>, the shape that
 * ICommonApiClient.SendPutRequestAsync accepts.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels;
using ServiceStack;
using Velsara.Common.Models.Dtos;

namespace Pohoda.Core.Api.SyncableEntities
{
    public interface ISyncableEntityApiClient<TEntity>
        where TEntity : ISyncStatusSupport
    {
        Task<ApiResponse<GetEntityListByGuidsResponseDto<TEntity>>> GetEntityListByGuids(IEnumerable<Guid> entityGuids, CancellationToken token = default);

        Task<ApiResponse<List<TEntity>>> GetModifiedEntityList(DateTimeOffset? modifiedDate, int? take, int? skip, CancellationToken token = default);

        Task<ApiResponse<TEntity>> GetEntity(Guid entityGuid, CancellationToken token = default);

        Task<ApiResponse<TEntity>> PutEntity(TEntity entity, CancellationToken token = default);

        IReturn<TEntity> CreatePutEntityRequestDto(TEntity entity);

        Task<ApiResponse<List<Guid>>> GetDeletedEntityList(DateTimeOffset? modifiedDate, CancellationToken token = default);

        Task<ApiResponse> DeleteEntity(TEntity entity, CancellationToken token = default);

        Task<ApiResponse> DeleteEntity(Guid entityGuid, CancellationToken token = default);

        /// <summary>
        /// Row-id paging variant: the caller passes a nullable last row id and a page size instead
        /// of take/skip, and each result item is wrapped in PaginatedEntityDto.
        /// </summary>
        Task<ApiResponse<List<PaginatedEntityDto<TEntity>>>> GetModifiedEntityListWithRowIdPagination(DateTimeOffset? modifiedDate, long? lastRowId, int size, CancellationToken token = default);
    }
}
