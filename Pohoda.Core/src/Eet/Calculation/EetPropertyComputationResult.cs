using Velsara.Common.Util;
using Velsara.Eet.Models;

namespace Pohoda.Core.Eet.Calculation
{
    /// <summary>
    /// Error results carry a message; Document and the signature string data are filled in only on
    /// success paths.
    /// </summary>
    public class EetPropertyComputationResult : CommonOperationResult
    {
        /// <summary>
        /// Vytvoří instanci chybového výsledku s danou zprávou.
        /// </summary>
        /// <param name="message">Chybová zpráva pro návratový result objekt.</param>
        public static EetPropertyComputationResult Error(string message)
        {
            return new EetPropertyComputationResult { IsOk = false, Message = message };
        }

        /// <summary>
        /// Modifikovaný dokument (kopie původního), který obsahuje hodnoty pro EET v sobě, abychom nemusely
        /// logiku duplikovat v <see cref="EetData"/>
        /// </summary>
        public IEetDocument Document { get; set; }

        /// <summary>
        /// Objekt obsahující tax payer signature code data (string pro spočítání podpisu).
        /// </summary>
        public TaxPayerSignatureCodeItemStringData TaxPayerSignatureCodeItemStringData { get; set; }
    }
}
