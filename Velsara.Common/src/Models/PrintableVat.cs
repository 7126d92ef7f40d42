/*
 * Holds one VAT rate's printable figures: the rate, its name, net amount and tax.
 */
namespace Velsara.Common.Models
{
    public class PrintableVat
    {
        public int VatRate { get; set; }

        public string VatName { get; set; }

        public decimal AmountWithoutVat { get; set; }
        public decimal Vat { get; set; }
    }
}
