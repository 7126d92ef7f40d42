/*
 * Configures the received-invoice payment section to show the supplier bank account, the specific
 * symbol and the message for the recipient. It also limits editing of the variable symbol.
 */
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Extensions.Liquidations;
using Pohoda.Core.DataModels.NumericalSeries;

namespace Pohoda.Core.ViewModels.Documents.ReceivedInvoice
{
    public class ReceivedInvoicePaymentChildViewModel : DocumentWithLiquidationPaymentChildViewModelBase<
            DataModels.Documents.ReceivedInvoice, ReceivedInvoiceItem, ReceivedInvoiceViewModel, ReceivedInvoiceNumericalSerie,
            ReceivedInvoiceFactory, ReceivedInvoiceItemViewModel, DataModels.Liquidations.ReceivedInvoiceLiquidation, ReceivedInvoiceLiquidationViewModel>
    {
        public override bool IsSupplierBankAccountVisible => true;
        public override bool ShowSpecificSymbol => true;
        public override bool ShowMessageForRecipient => true;

        /// <summary>
        /// The variable symbol locks once the parent has a liquidation or a cash-transaction
        /// liquidation, in addition to the base rules.
        /// </summary>
        public override bool IsVariableSymbolEditable => base.IsVariableSymbolEditable
                                                         && !Parent.HasLiquidation && !Parent.HasCashTransactionLiquidation;
    }
}
