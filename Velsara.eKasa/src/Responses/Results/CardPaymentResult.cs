using System.Collections.Generic;

namespace Velsara.eKasa.Responses.Results
{
    public class CardPaymentResult
    {
        public CardPaymentResult()
        {
            // Starts as an empty dictionary rather than null, so lines can be added without a null
            // check.
            this.CardPaymentInfoPrintedLines = new Dictionary<string, string>();
        }
        
        /// <summary>
        /// The lines of text containing card payment information to be printed on the document.
        /// </summary>
        public Dictionary<string, string> CardPaymentInfoPrintedLines { get; set; }
    }
}
