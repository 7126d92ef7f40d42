/*
 * Joins the symbol, tax date, reverse charge, liquidation, accounting, order, cash register,
 * Isdoc, foreign currency and due date contracts into one issued invoice shape, adding its invoice
 * type.
 */
using Pohoda.Core.DataModels.Interfaces;

using Velsara.Common.Constants.Enums;

#nullable enable

namespace Pohoda.Core.DataModels.Documents
{
    public interface IIssuedInvoice :
        IDocumentSymbols,
        IDateTaxSupport,
        IDocumentWithReverseCharge,
        Interfaces.IDocumentWithLiquidations,
        IAccountableDocument,
        IOrderDateOrderNumberSupport,
        ICashRegisterSupport,
        IIsdocSupport,
        IForeignCurrencyDocument,
        IDateDueSupport
    {
        InvoiceTypeEnum InvoiceType { get; set; }
    }
}
