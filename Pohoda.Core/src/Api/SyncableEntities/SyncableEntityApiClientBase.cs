using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ServiceStack;
using Velsara.Common.Models.Dtos;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.Core.Clients;
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Interfaces;
using Pohoda.Core.Util;

namespace Pohoda.Core.Api.SyncableEntities
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public abstract partial class SyncableEntityApiClientBase<TEntity> : ApiClientBase, ISyncableEntityApiClient<TEntity> where TEntity : ISyncStatusSupport, IModifiedDateSupport, IGuidSupport, new()
    {
        /// <summary>
        /// Factory method creating instance of dto for downloading object's list with optional full filling
        /// if entity has more complex structure or it contains some microentities.
        /// </summary>
        protected virtual GetModifiedEntityListRequestDtoBase<TEntity> CreateGetModifiedEntityListRequestDtoInstance() => throw new NotSupportedException($"{GetType().Name} has no request for this operation.");

        /// <summary>
        /// Factory method creating instance of dto for downloading one particular instance 
        /// with optional full filling if entity has more complex structure or it contains some microentities.
        /// </summary>
        protected virtual GetEntityRequestDtoBase<TEntity> CreateGetEntityRequestDtoInstance() => throw new NotSupportedException($"{GetType().Name} has no request for this operation.");

        /// <summary>
        /// Factory method creating instance of dto for uploading one particular instance to Pohoda file.
        /// </summary>
        /// <remarks>
        /// The DTO should return MSXML object as expected response.
        /// </remarks>
        protected virtual PutEntityRequestDtoBase<TEntity> CreatePutEntityRequestDtoInstance() => throw new NotSupportedException($"{GetType().Name} has no request for this operation.");

        /// <summary>
        /// Supplies the request listing guids of entities deleted since a date.
        /// </summary>
        protected virtual GetDeletedEntityListRequestDtoBase CreateGetDeletedEntityListRequestDtoInstance() => throw new NotSupportedException($"{GetType().Name} has no request for this operation.");

        /// <summary>
        /// Supplies the request deleting one entity by its guid.
        /// </summary>
        protected virtual DeleteEntityRequestDtoBase CreateDeleteEntityRequestDtoInstance() => throw new NotSupportedException($"{GetType().Name} has no request for this operation.");

        /// <summary>
        /// Retrieves list of all entities for specified list of guids 
        /// </summary>
        /// <param name="entityGuids">Guids of the entity's instance</param>
        /// <param name="token">Cancellation token</param>
        public async Task<ApiResponse<GetEntityListByGuidsResponseDto<TEntity>>> GetEntityListByGuids(IEnumerable<Guid> entityGuids, CancellationToken token = default)
        {
            // The guid sequence is assigned as given, not copied, so it must not change before the
            // request is serialised.
            var request = CreateGetEntityListByGuidsRequestDto(entityGuids);
            return await SendAuthenticatedApiRequest<GetEntityListByGuidsResponseDto<TEntity>>(request, token);
        }

        private GetEntityListByGuidsRequestDtoBase<TEntity> CreateGetEntityListByGuidsRequestDto(IEnumerable<Guid> entityGuids)
        {
            var request = CreateGetEntityListByGuidsRequestDtoInstance();
            request.EntityGuidList = entityGuids;
            return request;
        }

        /// <summary>
        /// Retrieves list of all entities with specified modified date.
        /// 
        /// Retrieved entities are modified after modified date.
        /// 
        /// </summary>
        /// <param name="modifiedDate">Modified date of the entities to filter. When it's null, app expects to
        /// retrieve all entities from the server.</param>
        /// <param name="skip">Count of rows to skip. Use for result paging. 
        ///  If the parameter is provided it sorts results by modified date and guid</param>
        /// <param name="take">Count of rows to return. Use for result paging. 
        ///  If the parameter is provided it sorts results by modified date and guid</param>
        /// <param name="token">Cancellation token</param>
        /// <returns>List of entities.</returns>
        public async Task<ApiResponse<List<TEntity>>> GetModifiedEntityList(DateTimeOffset? modifiedDate, int? take, int? skip, CancellationToken token = default)
        {
            var request = CreateGetModifiedEntityListRequestDto(modifiedDate, take, skip);
            return await SendAuthenticatedApiRequest<List<TEntity>>(request, token);
        }

        /// <summary>
        /// Pages by the last row id seen instead of skip/take; pass null for the first page and
        /// each page's last row id for the next.
        /// </summary>
        public async Task<ApiResponse<List<PaginatedEntityDto<TEntity>>>> GetModifiedEntityListWithRowIdPagination(DateTimeOffset? modifiedDate, long? lastRowId, int size, CancellationToken token = default)
        {
            var request = CreateGetModifiedEntityListWithRowIdPaginationRequestDto(modifiedDate, lastRowId, size);
            return await SendAuthenticatedApiRequest<List<PaginatedEntityDto<TEntity>>>(request, token);
            
        }

        private GetModifiedEntityListRequestDtoBase<TEntity> CreateGetModifiedEntityListRequestDto(DateTimeOffset? modifiedDate, int? take, int? skip)
        {
            var request = CreateGetModifiedEntityListRequestDtoInstance();
            // Null modifiedDate asks the server for all entities.
            request.ModifiedDate = modifiedDate;
            // With take or skip set, the server sorts by modified date then guid, so pages stay
            // stable between calls.
            request.Take = take;
            request.Skip = skip;

            return request;
        }
        
        private GetModifiedEntityListWithRowIdPaginationRequestDtoBase<TEntity> CreateGetModifiedEntityListWithRowIdPaginationRequestDto(DateTimeOffset? modifiedDate, long? lastRowId, int size)
        {
            var request = CreateGetModifiedEntityListWithRowIdPaginationRequestDtoInstance();
            request.ModifiedDate = modifiedDate;
            request.LastRowId = lastRowId;
            request.Size = size;

            return request;
        }
        
        /// <summary>
        /// Retrieves entity for specified guid
        /// </summary>
        /// <param name="entityGuid">Guids of the entity's instance</param>
        /// <param name="token">Cancellation token</param>
        public async Task<ApiResponse<TEntity>> GetEntity(Guid entityGuid, CancellationToken token = default)
        {
            var request = CreateGetEntityRequestDto(entityGuid);
            return await SendAuthenticatedApiRequest<TEntity>(request, token);
        }

        private GetEntityRequestDtoBase<TEntity> CreateGetEntityRequestDto(Guid entityGuid)
        {
            var request = CreateGetEntityRequestDtoInstance();
            request.Guid = entityGuid;
            return request;
        }
        
        /// <summary>
        /// Creates or updates one specified entity. Result contains its new guid.
        /// </summary>
        public async Task<ApiResponse<TEntity>> PutEntity(TEntity entity, CancellationToken token = default)
        {
            var request = CreatePutEntityRequestDto(entity);
            return await SendAuthenticatedApiRequest<TEntity>(request, token);
        }

        /// <summary>
        /// Virtual so derived clients can build a differently shaped put request; the default wraps
        /// the entity as Data.
        /// </summary>
        public virtual IReturn<TEntity> CreatePutEntityRequestDto(TEntity entity)
        {
            var request = CreatePutEntityRequestDtoInstance();
            request.Data = entity;
            return request;
        }

        public async Task<ApiResponse<List<Guid>>> GetDeletedEntityList(DateTimeOffset? modifiedDate, CancellationToken token = default)
        {
            var request = CreateGetDeletedEntityListRequestDto(modifiedDate);
            return await SendAuthenticatedApiRequest<List<Guid>>(request, token);
        }

        private GetDeletedEntityListRequestDtoBase CreateGetDeletedEntityListRequestDto(DateTimeOffset? modifiedDate)
        {
            var request = CreateGetDeletedEntityListRequestDtoInstance();
            // Null modifiedDate asks for every deleted guid.
            request.ModifiedDate = modifiedDate;

            return request;
        }

        /// <summary>
        /// Deletes one specified entity.
        /// </summary>
        public async Task<ApiResponse> DeleteEntity(TEntity entity, CancellationToken token = default)
        {
            // Only the guid is sent; the rest of the entity is not used.
            return await DeleteEntity(entity.Guid, token);
        }

        /// <summary>
        /// Deletes one specified entity by its Guid.
        /// </summary>
        public async Task<ApiResponse> DeleteEntity(Guid entityGuid, CancellationToken token = default)
        {
            var request = CreateDeleteEntityRequestDto(entityGuid);
            return await SendAuthenticatedApiRequest(request, token);
        }

        private DeleteEntityRequestDtoBase CreateDeleteEntityRequestDto(Guid entityGuid)
        {
            var request = CreateDeleteEntityRequestDtoInstance();
            request.Guid = entityGuid;
            return request;
        }

        /// <summary>
        /// Routes put requests through the separate put sender because their reply is an MSXML
        /// document, not the entity as JSON.
        /// </summary>
        protected override Task<TResponse> SendRequestAsync<TResponse>(IReturn<TResponse> requestDto, CancellationToken token = default)
        {
            // Only requests returning TEntity can be put requests, so other responses skip the
            // type test.
            if (typeof(TResponse) == typeof(TEntity))
            {
                //Put request is using msxml as a response, so the sending behavior is different 
                if (requestDto is PutEntityRequestDtoBase<TResponse> putRequestDto)
                {
                    return GetCommonApiClient().SendPutRequestAsync(putRequestDto, putRequestDto.Data, token);
                }
            }

            // Every other request, including a non-put request returning TEntity, uses the normal
            // sender.
            return base.SendRequestAsync(requestDto, token);
        }
    }
}
