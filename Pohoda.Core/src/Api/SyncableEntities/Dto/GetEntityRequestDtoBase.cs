/*
 * Base GET request for one entity by Guid, typed so the reply deserializes straight into TEntity.
 */
using System;
using ServiceStack;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Interfaces;

namespace Pohoda.Core.Api.SyncableEntities.Dto;

public abstract class GetEntityRequestDtoBase<TEntity> : IReturn<TEntity>, IGet where TEntity : ISyncStatusSupport, IModifiedDateSupport, new()
{
    #region Public Properties

    public Guid Guid { get; set; }

    #endregion

}
