using System;
using System.Net.Sockets;
using Velsara.DependencyInjection;
using Velsara.eKasa.Responses;
using Velsara.eKasa.Services;

namespace Velsara.eKasa.Requests
{
    /// <summary>
    /// Request EkasaPrintCardPaymentRequest
    /// </summary>
    [StwDi.Transient]
    public class EkasaPrintCardPaymentRequest : EkasaRequestBase<EkasaPrintCardPaymentRequest>
    {
        /// <summary>
        /// The sale amount. It means the part of the sale amount that customer
        /// wants to pay by card.
        /// </summary>
        public Decimal AmountToPayByCard { get; set; }

        /// <summary>
        /// True is value used for:
        /// The field Detail in type 73 message.
        /// 0 – First Payment attempt.
        /// 1 – New Payment attempt, it means the first attempt was unsuccessful.
        /// </summary>
        public Boolean IsFirstCardPaymentAttempt { get; set; }
        
        /// <summary>
        /// Transaction unique ID for a card payment or canceled card payment
        /// to assign the SALE and PAYMENT communication messages to
        /// eachother.
        /// </summary>
        public Guid CardPaymentTransactionId { get; set; }

        /// <inheritdoc />
        public override async System.Threading.Tasks.Task<EkasaResponse> SendRequest(TcpPrintServiceBase tcpPrintService, NetworkStream networkStream, EkasaPrintCardPaymentRequest ekasaRequest)
        {
            // The request passes itself as a typed argument, so the service reads the card amount,
            // attempt flag and transaction id without casting. Exceptions from the service reach
            // the caller unchanged.
            return await tcpPrintService.SendRequestToPrintCardPayment(networkStream, ekasaRequest);
        }
    }
}
