/*
 * Lets callers reach a fragment's EET document list view model through the interface alone.
 */
using Pohoda.Core.ViewModels.Documents;

namespace Pohoda.Droid.Views.Fragments.Documents
{
    public interface IEetDocumentListFragment
    {
        IEetDocumentListViewModel ViewModel { get; }
    }
}
