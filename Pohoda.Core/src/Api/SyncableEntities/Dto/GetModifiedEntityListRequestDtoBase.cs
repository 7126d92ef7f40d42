/*
 * Base GET request for entities changed since ModifiedDate, returned as a plain list and paged by
 * offset.
 */
using System;
using System.Collections.Generic;
using ServiceStack;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Interfaces;

namespace Pohoda.Core.Api.SyncableEntities.Dto;

public abstract class GetModifiedEntityListRequestDtoBase<TEntity> : IReturn<List<TEntity>>, IGet where TEntity : ISyncStatusSupport, IModifiedDateSupport, new()
{
    #region Public Properties

    public DateTimeOffset? ModifiedDate { get; set; }

    /// <summary>
    /// Nullable so a page size can be left unset; for example, Skip 200 with Take 100 asks for the
    /// third page of 100.
    /// </summary>
    public int? Take { get; set; }

    public int? Skip { get; set; }

    #endregion

}
