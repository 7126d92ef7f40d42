/*
 * Name, address, country text and contact strings of a final customer, held by
 * PrintableDocumentWithLiquidations; all plain settable data with no logic.
 */
namespace Velsara.Print.Models
{
      public class PrintableFinalCustomer
      {
            public string CompanyName { get; set; }

            public string Division { get; set; }

            public string Name { get; set; }

            public string Street { get; set; }

            public string Zip { get; set; }

            public string City { get; set; }

            public string CountryText { get; set; }

            public string Email { get; set; }

            public string Phone { get; set; }
      }
}
