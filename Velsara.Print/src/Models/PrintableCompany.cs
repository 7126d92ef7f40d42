/*
 * Settable company data referenced by PrintableDocument.Company. It holds identification and tax
 * numbers, an address and contacts, a second CashBox address and contact set, Text and Footer, the
 * VAT-payer flag, and the Register and InvWarning strings. No member is computed and nothing is
 * validated, so any string may be null.
 */
namespace Velsara.Print.Models
{
      public class PrintableCompany
      {
            public string IdentificationNumber { get; set; }

            public string TaxIdentificationNumber { get; set; }

            public string Name { get; set; }

            public string Street { get; set; }

            public string Number { get; set; }

            public string Zip { get; set; }

            public string City { get; set; }

            public string Phone { get; set; }

            public string MobilePhone { get; set; }

            public string Fax { get; set; }

            public string Email { get; set; }

            public string Web { get; set; }

            public string BusinessPremises { get; set; }

            public string CashBoxStreet { get; set; }

            public string CashBoxZip { get; set; }

            public string CashBoxCity { get; set; }

            public string CashBoxPhone { get; set; }

            public string CashBoxMobilPhone { get; set; }

            public string CashBoxEmail { get; set; }

            public string Text { get; set; }

            public string Footer { get; set; }

            public bool IsVatPayer { get; set; }

            public string Register { get; set; }

            public string InvWarning { get; set; }
      }
}
