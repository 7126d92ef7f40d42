/*
 * Holds the bank account details printed on documents, such as IBAN, SWIFT and bank name.
 */
namespace Velsara.Pdf.Model
{
    public class BankAccountModel
    {
        public string IBAN { get; set; }
        public string BankName { get; set; }
        public string SWIFT { get; set; }
        public string AccountNo { get; set; }
        public string BankCode { get; set; }
    }
}
