/*
 * Base for sync clients whose entities carry an additional-info list. Before an entity becomes a
 * PUT request, its list is emptied in place, and then the base class builds the request. The
 * caller's own entity object is changed.
 */
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Interfaces;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Extensions;

namespace Pohoda.Core.Api.SyncableEntities;

public abstract class SyncableEntityWithAdditionalInfoListApiClient<TEntity> : SyncableEntityApiClientBase<TEntity>
    where TEntity : ISyncStatusSupport, IModifiedDateSupport, IGuidSupport, IAdditionalInfoListSupport, new()
{
    protected void ClearAdditionalInfoList(TEntity syncableEntity)
    {
        // Clear is called only after the extension reports at least one item.
        if (!syncableEntity.HasAnyAdditionalInfo())
        {
            return;
        }

        syncableEntity.AdditionalInfoList.Clear();
    }

    public override ServiceStack.IReturn<TEntity> CreatePutEntityRequestDto(TEntity entity)
    {
        // Must run before the base call, so the base receives the entity with its list already
        // emptied.
        ClearAdditionalInfoList(entity);
        return base.CreatePutEntityRequestDto(entity);
    }
}
