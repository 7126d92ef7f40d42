/*
 * Adds an InvoiceNumber1Field to the normal purchase data fields. The field's value is the
 * document number passed through the KB Smart Pay variable symbol service, which cuts it to at
 * most ten characters.
 */
using Velsara.Terminals.Interfaces;
using Velsara.Terminals.Models.DataFields.BProtocol;
using Velsara.Terminals.VariableSymbol;

namespace Velsara.Terminals.Models.Datas.BProtocol.Yomani
{
    /// <summary>
    /// Normal purchase data for KB Smart Pay
    /// </summary>
    internal class YomaniKbSmartPayNormalPurchaseData : NormalPurchaseDataBase
    {
        internal InvoiceNumber1Field InvoiceNumber1Field { get; private set; }

        /// <inheritdoc />
        public override void Initialize(IPurchaseTerminalData purchaseTerminalData)
        {
            // The base runs first, so the invoice field is appended after whatever fields the base
            // adds.
            base.Initialize(purchaseTerminalData);

            SetInvoiceNumber1Field(purchaseTerminalData);
        }

        private void SetInvoiceNumber1Field(IPurchaseTerminalData purchaseTerminalData)
        {
            var yomaniVariableSymbolService = new YomaniKbSmartPayVariableSymbolService();

            var yomaniVariableSymbolData = new YomaniKbSmartPayVariableSymbolData
            {
                DocumentNumber = purchaseTerminalData.DocumentNumber
            };

            // For example, "ABC1234567890" becomes "ABC1234567", and a null or blank document
            // number becomes an empty string.
            var invoiceNumber1Value = yomaniVariableSymbolService.CreateVariableSymbol(yomaniVariableSymbolData);

            InvoiceNumber1Field = new InvoiceNumber1Field();
            InvoiceNumber1Field.SetRequestValue(invoiceNumber1Value);

            DataFields.Add(InvoiceNumber1Field);
        }
    }
}
