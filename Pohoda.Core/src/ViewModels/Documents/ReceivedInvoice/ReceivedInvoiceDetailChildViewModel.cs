/*
 * Adjusts the received-invoice detail section by overriding visibility and editability flags from
 * the shared detail base that supports liquidations.
 */
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.NumericalSeries;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;

namespace Pohoda.Core.ViewModels.Documents.ReceivedInvoice
{
    public class ReceivedInvoiceDetailChildViewModel : DocumentWithLiquidationDetailChildViewModelBase<
        DataModels.Documents.ReceivedInvoice, ReceivedInvoiceItem, ReceivedInvoiceViewModel,
        ReceivedInvoiceNumericalSerie, ReceivedInvoiceFactory, ReceivedInvoiceItemViewModel
    >
    {
        /// <summary>
        /// The VAT rounding type is shown only when the parent view model allows VAT handling.
        /// </summary>
        public override bool IsVatRoundingTypeVisible => Parent.IsVatViewModelAllowed;
        public override bool IsDocumentRoundingTypeVisible => true;

        public override bool IsSupplierDocumentNumberVisible => true;

        /// <summary>
        /// The supplier document number locks once the parent has a liquidation or a
        /// cash-transaction liquidation. This applies on top of whatever the base already requires.
        /// </summary>
        public override bool IsSupplierDocumentNumberEditable => base.IsSupplierDocumentNumberEditable && !Parent.HasLiquidation && !Parent.HasCashTransactionLiquidation;
    }
}
