/*
 * Builds an action menu holder for an entity, given either as an object or by its Guid.
 * SetEntityActionContext returns the provider interface, so the context can be set in the same
 * expression as the menu request.
 */
using System;
using System.Threading.Tasks;
using Pohoda.Core.DataModels;
using Pohoda.Core.Services.EntityActionMenuProviders.Common;

namespace Pohoda.Core.Services.EntityActionMenuProviders
{
    public interface IEntityActionMenuProvider<in TEntity> where TEntity : IEntity
    {
        IEntityActionMenuProvider<TEntity> SetEntityActionContext(IEntityActionContext passedContext);

        Task<IEntityActionMenuHolder> GetEntityActionMenuHolder(TEntity entity);

        Task<IEntityActionMenuHolder> GetEntityActionMenuHolder(Guid entityId);
    }
}
