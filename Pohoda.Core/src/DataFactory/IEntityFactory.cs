/*
 * Creates a new syncable entity asynchronously; IDocumentFactory builds on it for documents.
 */
using System.Threading.Tasks;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.DataFactory
{
    public interface IEntityFactory<TEntity>
        where TEntity : ISyncableEntity
    {
        Task<TEntity> Instantiate();
    }
}
