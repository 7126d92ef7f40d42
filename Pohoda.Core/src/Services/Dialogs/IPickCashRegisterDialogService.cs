/*
 * Shows the cash register picking dialog from its args and returns a bool.
 */
using System.Threading.Tasks;

namespace Pohoda.Core.Services.Dialogs
{
    public interface IPickCashRegisterDialogService
    {
        Task<bool> ShowDialog(PickCashRegisterDialogArgs args);
    }
}
