/*
 * Common base for printer requests, which carries the printer and data settings and defines two
 * hooks. The self-referencing type parameter lets each subclass receive its own concrete type in
 * SendRequest and ValidateInputData.
 */
using Velsara.eKasa.DataModels.Enums;
using Velsara.eKasa.DataModels.Settings;
using Velsara.eKasa.Responses;
using Velsara.eKasa.Resources;
using Velsara.eKasa.Services;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Velsara.eKasa.Requests
{
    public abstract class EkasaRequestBase<TEkasaRequest> : IEkasaRequest<TEkasaRequest>
        where TEkasaRequest : EkasaRequestBase<TEkasaRequest>
    {
        public EkasaPrinterSettings EkasaPrinterSettings { get; set; }

        public EkasaDataSettings EkasaDataSettings { get; set; }

        public virtual async Task<EkasaResponse> SendRequest(
            TcpPrintServiceBase tcpPrintService,
            NetworkStream networkStream,
            TEkasaRequest ekasaRequest)
        {
            // Default for request types without an override: nothing is written to the stream, and
            // the response reports ErrorPrinterNotImplemented with the unsupported-printer text.
            return await Task.FromResult(new EkasaResponse()
            {
                PrintErrorType = EkasaPrintErrorTypeEnum.ErrorPrinterNotImplemented,
                ErrorMessageForUser = Strings.SelectedPrinterIsNotSupported,
            });
        }

        public virtual List<ValidationResult> ValidateInputData(IEkasaRequest<TEkasaRequest> ekasaRequest)
        {
            // An empty list means no validation errors.
            return new List<ValidationResult>();
        }
    }
}
