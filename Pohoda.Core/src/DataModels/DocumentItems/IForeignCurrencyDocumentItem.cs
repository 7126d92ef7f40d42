/*
 * Adds foreign-currency amounts to a document item. Unit price, price and VAT are settable, and
 * the total is read-only, left for the implementer to derive.
 */
using Velsara.Common.Constants.Enums;

namespace Pohoda.Core.DataModels.DocumentItems
{
    public interface IForeignCurrencyDocumentItem : IDocumentItem, IGuidSupport
    {
        decimal UnitPriceInForeignCurrency { get; set; }

        decimal PriceInForeignCurrency { get; set; }

        decimal PriceVatInForeignCurrency { get; set; }

        decimal TotalPriceInForeignCurrency { get; }
    }
}
