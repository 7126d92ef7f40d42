/*
 * Base GET request whose reply is a list of Guids of deleted entities, filtered by ModifiedDate.
 */
using ServiceStack;
using System;
using System.Collections.Generic;

namespace Pohoda.Core.Api.SyncableEntities.Dto;

public abstract class GetDeletedEntityListRequestDtoBase : IReturn<List<Guid>>, IGet
{
    #region Public Properties

    public DateTimeOffset? ModifiedDate { get; set; }

    #endregion

}
