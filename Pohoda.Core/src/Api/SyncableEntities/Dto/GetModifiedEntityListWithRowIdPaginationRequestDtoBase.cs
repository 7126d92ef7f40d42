/*
 * Keyset-paged variant of the modified-since request. Each entity in the reply is wrapped in
 * PaginatedEntityDto. LastRowId and Size replace the Take and Skip offsets.
 */
using System;
using System.Collections.Generic;
using ServiceStack;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Interfaces;
using Velsara.Common.Models.Dtos;

namespace Pohoda.Core.Api.SyncableEntities.Dto;

public class GetModifiedEntityListWithRowIdPaginationRequestDtoBase<TEntity> : IReturn<List<PaginatedEntityDto<TEntity>>>, IGet where TEntity : ISyncStatusSupport, IModifiedDateSupport, new()
{
    #region Public Properties

    public DateTimeOffset? ModifiedDate { get; set; }

    /// <summary>
    /// Nullable, so the first request can leave it out.
    /// </summary>
    public long? LastRowId { get; set; }

    /// <summary>
    /// Unlike Take, this is not nullable, so an unset Size holds 0.
    /// </summary>
    public int Size { get; set; }

    #endregion

}
