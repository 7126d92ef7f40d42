/*
 * Sale fields in the exact string forms that are hashed into the signature code. SaleDate may hold
 * either form.
 */
namespace Velsara.Eet.Models
{
    public class TaxPayerSignatureCodeItemStringData
    {
        public string TaxIdentificationNumber { get; set; }
        public string BusinessPremisesId { get; set; }
        public string CashRegisterId { get; set; }
        public string ReceiptSerialNumber { get; set; }
        public string SaleDate { get; set; }
        public string SaleTotalAmount { get; set; }
    }
}
