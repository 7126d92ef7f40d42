/*
 * Plain string fields describing a bank account for printing, held by
 * PrintableDocumentWithLiquidations; nothing here validates or formats them.
 */
namespace Velsara.Print.Models
{
      public class PrintableBankAccount
      {
            public string Name { get; set; }

            public string AccountNo { get; set; }

            public string BankCode { get; set; }

            public string Swift { get; set; }

            public string BankName { get; set; }

            public string Iban { get; set; }
      }
}
