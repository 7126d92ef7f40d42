/*
 * Base POST request that fetches full entities for a set of Guids; the reply wraps them in
 * EntityList.
 */
using System;
using System.Collections.Generic;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Dto;

public abstract class GetEntityListByGuidsRequestDtoBase<TEntity> : IReturn<GetEntityListByGuidsResponseDto<TEntity>>, IPost
{
    #region Public Properties

    public IEnumerable<Guid> EntityGuidList { get; set; }

    #endregion

}
