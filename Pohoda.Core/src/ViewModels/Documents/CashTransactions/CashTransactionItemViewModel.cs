/*
 * Locks significant fields on cash transaction lines linked to an issued, advance or received
 * invoice, and refreshes that lock whenever the line data is replaced.
 */
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Velsara.Common.Extensions;

namespace Pohoda.Core.ViewModels.Documents.CashTransactions
{
    public class CashTransactionItemViewModel<TDocument, TDocumentItem, TCashTransactionFactory> : DocumentItemViewModelBase<TDocument, TDocumentItem, TCashTransactionFactory>
        where TDocument : CashTransaction<TDocumentItem>, new()
        where TDocumentItem : CashTransactionItem, new()
        where TCashTransactionFactory : CashTransactionFactory<TDocument, TDocumentItem>, new()
    {
        public override bool CanEditSignificantProperties
        {
            get
            {
                // False when there is no data or when any of the three invoice links is set, in
                // addition to the base rules.
                return base.CanEditSignificantProperties && Data != null && !Data.InvoiceGuid.HasValue && !Data.AdvanceInvoiceGuid.HasValue && !Data.ReceivedInvoiceGuid.HasValue;
            }
        }

        public override async Task RaisePropertyChanged(PropertyChangedEventArgs e)
        {
            await base.RaisePropertyChanged(e);
            // Replacing Data can change the links, so the editability flag is re-raised for
            // bindings.
            if (e.PropertyName.Equals(nameof(Data)))
            {
                await RaisePropertyChanged(nameof(CanEditSignificantProperties));
            }
        }
    }
}
