using System;
using Pohoda.Core.Api.SyncableEntities.Dto;

namespace Pohoda.Core.Api.SyncableEntities
{
    public abstract partial class SyncableEntityApiClientBase<TEntity>
    {
        /// <summary>
        /// Supplies the request listing entities by their guids; only the clients whose server
        /// route offers the list override it.
        /// </summary>
        protected virtual GetEntityListByGuidsRequestDtoBase<TEntity> CreateGetEntityListByGuidsRequestDtoInstance()
        {
            throw new NotSupportedException($"{GetType().Name} has no request for an entity list by guids.");
        }

        /// <summary>
        /// Supplies the request for changed entities paged by the last row id; only the clients
        /// whose server route pages that way override it.
        /// </summary>
        protected virtual GetModifiedEntityListWithRowIdPaginationRequestDtoBase<TEntity> CreateGetModifiedEntityListWithRowIdPaginationRequestDtoInstance()
        {
            throw new NotSupportedException($"{GetType().Name} has no request for changed entities paged by row id.");
        }
    }
}
