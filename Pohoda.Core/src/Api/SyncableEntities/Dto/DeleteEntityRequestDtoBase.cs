/*
 * Base DELETE request naming one entity by Guid; IReturnVoid means no reply body is expected.
 */
using System;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Dto;

public abstract class DeleteEntityRequestDtoBase : IReturnVoid, IDelete
{
    #region Public Properties

    public Guid Guid { get; set; }

    #endregion

}
