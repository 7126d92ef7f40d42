/*
 * Builds a purchase data part from the caller's amount. The base constructor adds the transaction
 * type first, so the wire order is type, amount, currency. For 12.50 this gives T "00", B "1250"
 * and I "203", each preceded by the field marker.
 */
using Velsara.Terminals.Constants;
using Velsara.Terminals.Interfaces;
using Velsara.Terminals.Models.DataFields;
using Velsara.Terminals.Models.Headers;

namespace Velsara.Terminals.Models.Datas
{
    class NormalPurchaseData : RequestData
    {
        internal Amount1Field Amount1Field { get; }
        internal CurrencyCodeField CurrencyCodeField { get; }

        internal NormalPurchaseData(ITerminalData terminalData) : base(TransactionTypeEnum.NormalPurchase)
        {
            Amount1Field = new Amount1Field();
            Amount1Field.SetRequestValue(terminalData.TotalAmount);

            CurrencyCodeField = new CurrencyCodeField();
            CurrencyCodeField.SetRequestValue();

            DataFields.Add(Amount1Field);
            DataFields.Add(CurrencyCodeField);
        }
    }
}
