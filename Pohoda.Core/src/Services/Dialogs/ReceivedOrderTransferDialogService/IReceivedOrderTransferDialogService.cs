/*
 * Shows the received order transfer dialog for the given args and returns a bool.
 */
using System.Threading.Tasks;

namespace Pohoda.Core.Services.Dialogs.ReceivedOrderTransferDialogService
{
    public interface IReceivedOrderTransferDialogService
    {
        Task<bool> ShowDialog(ReceivedOrderTransferDialogArgs args);
    }
}
