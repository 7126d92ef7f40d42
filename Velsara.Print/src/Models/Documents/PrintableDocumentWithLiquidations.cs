/*
 * Accountable document that adds a due date, SymVar and SymConst, and the final customer, bank
 * account and cash register models. The invoice and advance invoice types derive from it.
 */
using System;


namespace Velsara.Print.Models.Documents
{
    public class PrintableDocumentWithLiquidations : PrintableAccountableDocument
    {
        public DateTimeOffset DateDue { get; set; }

        public string SymVar { get; set; }

        public string SymConst { get; set; }

        public PrintableFinalCustomer PrintableFinalCustomer { get; set; }

        public PrintableBankAccount PrintableBankAccount { get; set; }

        public PrintableCashRegister PrintableCashRegister { get; set; }
    }
}
