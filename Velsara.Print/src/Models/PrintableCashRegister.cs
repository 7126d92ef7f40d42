/*
 * Code and name of a cash register, referenced by PrintableDocumentWithLiquidations.
 */
namespace Velsara.Print.Models
{
      public class PrintableCashRegister
      {
            public string Code { get; set; }

            public string Name { get; set; }
      }
}
