/*
 * Deletes syncable entities behind a confirmation dialog; SetDeleteOnBackground returns the
 * service interface, so its call can chain into ShowDeleteConfirmDialog.
 */
using System.Threading.Tasks;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Services.DeleteEntity
{
    public interface IEntityDeleteService<in TEntity> where TEntity : ISyncableEntity
    {
        IEntityDeleteService<TEntity> SetDeleteOnBackground(bool passedDeleteOnBackground);
        Task ShowDeleteConfirmDialog(TEntity entity);
    }
}
