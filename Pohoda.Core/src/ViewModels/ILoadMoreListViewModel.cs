/*
 * A paged list contract with a count, a fully-loaded flag and an async load of the next batch.
 */
using System.Threading.Tasks;

namespace Pohoda.Core.ViewModels
{
    public interface ILoadMoreListViewModel : IEmptyListViewModel
    {
        bool IsListFullyLoaded { get; set; }

        int GetCount();

        Task LoadNextAsync();
    }
}
