/*
 * Public statuses numbered implicitly from 0 (DoNotSend) to 9 (BySaleVoucherPaymentAmount) in
 * order.
 */
namespace Velsara.Terminals.Enums
{
    public enum PaymentTerminalStatusEnum
    {
        DoNotSend,
        Success,
        Waiting,
        InProgress,
        SuccessByUser,
        Connected,
        CancelPayment,
        WaitingForPaymentConfirmation,
        IsSent,
        BySaleVoucherPaymentAmount
    }
}
