/*
 * Shows the liquidated-amount entry dialog from its args and returns a bool result.
 */
using System.Threading.Tasks;

namespace Pohoda.Core.Services.Dialogs
{
    public interface IEnterDocumentLiquidatedAmountDialogService
    {
        Task<bool> ShowDialog(EnterDocumentLiquidatedAmountDialogArgs args);
    }
}
