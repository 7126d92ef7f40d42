namespace Velsara.eKasa.PrintCommands.FiscalPro.Payments
{
    /// <summary>
    /// Payment slots of a FiscalPro printer, in the order of its payment names; cash is 1 and a
    /// card is 2, as the payment index lookup sends them.
    /// </summary>
    public enum FiscalProPaymentTypes
    {
        Cash = 1,
        PaymentCard = 2,
        Voucher = 3,
        Other = 4,
        Returned = 5
    }
}
