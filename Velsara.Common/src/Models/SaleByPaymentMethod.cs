/*
 * One payment method's sales amount, with an optional unit count.
 */
namespace Velsara.Common.Models
{
    public class SaleByPaymentMethod
    {
        public string PaymentMethodName { get; set; }
        public decimal Amount { get; set; }
        public decimal? NumberOfUnits { get; set; }
    }
}
