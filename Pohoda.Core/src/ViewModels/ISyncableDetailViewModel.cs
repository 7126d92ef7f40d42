/*
 * An editable entity detail that adds an async SyncEntity step.
 */
using System.Threading.Tasks;

namespace Pohoda.Core.ViewModels
{
    public interface ISyncableDetailViewModel : IEditableEntityDetailViewModel
    {
        Task SyncEntity();
    }
}
