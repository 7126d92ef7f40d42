/*
 * Wraps one TEntity as the settable data of a grid row.
 */
namespace Pohoda.Core.ViewModels
{
    public interface IGridRowViewModel<TEntity>
    {
        TEntity Data { get; set; }
    }
}
