/*
 * Copies one entity asynchronously; the entity type must implement IGuidSupport and is
 * contravariant.
 */
using System.Threading.Tasks;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Services.CopyEntity
{
    public interface IEntityCopyService<in TEntity> where TEntity : IGuidSupport
    {
        Task CopyEntity(TEntity entity);
    }
}
