/*
 * Item view model for a cash transaction. Its significant properties are editable only when the
 * base allows it, data exists, and the item has neither an invoice nor an advance-invoice link.
 * Replacing Data re-announces that flag, because the links come from the data.
 */
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using System.ComponentModel;
using System.Threading.Tasks;
using CashTransactionDocument = Pohoda.Core.DataModels.Documents.CashTransaction;

namespace Pohoda.Core.ViewModels.Documents.CashTransaction
{
    public class CashTransactionItemViewModel : DocumentItemViewModelBase<
        CashTransactionDocument,
        CashTransactionItem,
        CashTransactionFactory>
    {
        public override bool CanEditSignificantProperties => base.CanEditSignificantProperties && Data != null && !Data.InvoiceGuid.HasValue && !Data.AdvanceInvoiceGuid.HasValue;

        public override async Task RaisePropertyChanged(PropertyChangedEventArgs e)
        {
            await base.RaisePropertyChanged(e);

            if (e.PropertyName.Equals(nameof(Data)))
            {
                await RaisePropertyChanged(() => CanEditSignificantProperties);
            }
        }
    }
}
