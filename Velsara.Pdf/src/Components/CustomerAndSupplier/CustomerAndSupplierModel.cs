/*
 * Holds SymVar, SymConst, the supplier, customer and bank account models, and a flag for showing
 * the document numbers section, as one data object.
 */
using Velsara.Pdf.Model;

namespace Velsara.Pdf.Components.CustomerAndSupplier
{
    public class CustomerAndSupplierModel
    {
        public string SymVar { get; set; }
        public string SymConst { get; set; }
        public SupplierModel SupplierModel { get; set; }
        public CustomerModel CustomerModel { get; set; }
        public BankAccountModel BankAccountModel { get; set; }
        public bool ShowDocumentNumbersSection { get; set; }
    }
}
