/*
 * Adds to the document view model a command for a standalone liquidation and an async MvvmCross
 * command for a cash transaction liquidation.
 */
using System.Windows.Input;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Pohoda.Core.ViewModels.Messaging;

namespace Pohoda.Core.ViewModels.Documents
{
    public interface IDocumentWithLiquidationViewModel : IDocumentViewModel, IMvxViewModel<NavigationParentItemDetail>
    {
        ICommand AddStandaloneLiquidationCommand { get; }
        
        IMvxAsyncCommand AddCashTransactionLiquidationCommand { get; }
    }
}
