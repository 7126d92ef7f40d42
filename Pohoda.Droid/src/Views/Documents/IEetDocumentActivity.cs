/*
 * Lets callers reach an activity's EET document view model through the interface alone.
 */
using Pohoda.Core.ViewModels.Documents;

namespace Pohoda.Droid.Views.Documents
{
    public interface IEetDocumentActivity
    {
        IEetDocumentViewModel ViewModel { get; } 
    }
}
