/*
 * Holds one customer's demands for payment grouped by currency, together with the customer and the
 * bank account to pay into.
 */
using System.Collections.Generic;

namespace Velsara.Pdf.Model.DemandForPayments
{
    public class DemandForPaymentsByCustomerModel
    {
        public CustomerModel CustomerModel { get; set; }

        public BankAccountModel BankAccount { get; set; }

        public List<DemandForPaymentsWithCurrencyModel> DemandForPaymentByCurrency { get; set; }
    }
}
