using Velsara.eKasa.Responses.Results;

namespace Velsara.eKasa.Responses
{
    /// <summary>
    /// CardPaymentResult stays null unless it is set, since no constructor creates it.
    /// </summary>
    public class EkasaPrintCardPaymentResponse : EkasaResponse
    {
        /// <summary>
        /// The result of card payment.
        /// </summary>
        public CardPaymentResult CardPaymentResult { get; set; }
    }
}
