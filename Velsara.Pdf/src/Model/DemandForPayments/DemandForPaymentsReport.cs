/*
 * Root data of a collective demand-for-payment report: the supplier, an email text and the
 * per-customer demand groups.
 */
using System.Collections.Generic;

namespace Velsara.Pdf.Model.DemandForPayments
{
    public class DemandForPaymentsReport : ReportBase
    {
        public override string ReportName { get; set; }

        public SupplierModel SupplierModel { get; set; }

        public string CollectiveDemandEmailText { get; set; }

        public List<DemandForPaymentsByCustomerModel> DemandForPaymentsByCustomerList { get; set; }
    }
}
