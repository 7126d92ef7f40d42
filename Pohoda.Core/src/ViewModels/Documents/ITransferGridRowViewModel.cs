/*
 * One row of a transfer grid that wraps a TEntity and is itself Guid-identified. It holds
 * selection, an error message with a read-only IsWithError flag and a currency code. It also holds
 * a transferred quantity changed by commands or by item picking, and a scoped handler that
 * suppresses messages.
 */
using System.Windows.Input;
using Pohoda.Core.DataModels;
using Pohoda.Core.Util;

namespace Pohoda.Core.ViewModels.Documents
{
    public interface ITransferGridRowViewModel<TEntity> : IGridRowViewModel<TEntity>, IGuidSupport
        where TEntity : IGuidSupport
    {
        bool IsSelected { get; set; }

        string ErrorMessage { get; set; }
        
        bool IsWithError { get; }

        decimal TransferredQuantity { get; set; }

        string SelectedCurrencyCode { get; set; }

        ICommand DecrementTransferredQuantityCommand { get; }

        ICommand IncrementTransferredQuantityCommand { get; }

        void IncreaseTransferredQuantityWhenItemPicked();

        UsingBlockExecutionHandler DoWithMessagesSuppressed(bool desiredValue);
    }
}
