/*
 * One item's kind, VAT rate, price without VAT, VAT, price with VAT and reverse-charge flag.
 */
using Velsara.Eet.Constants;

namespace Velsara.Eet.Models.Interfaces
{
    public interface IAlredorEetDocumentItem
    {
        AlredorEetItemType AlredorEetItemType { get; }

        AlredorVatRateType AlredorVatRateType { get; }

        decimal Price { get; }

        decimal Vat { get; }

        decimal PriceWithVat { get; }

        bool ReverseCharge { get; }
    }
}
