/*
 * Reply envelope for lookups by Guid list; EntityList holds the entities the server returned.
 */
using System.Collections.Generic;

namespace Pohoda.Core.Api.SyncableEntities.Dto;

public class GetEntityListByGuidsResponseDto<TEntity>
{
    #region Public Properties

    public List<TEntity> EntityList { get; set; }

    #endregion

}
