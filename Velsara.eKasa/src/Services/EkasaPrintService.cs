/*
 * Sends eKasa print requests to a TCP printer service that is chosen by printer type. Callers set
 * the type through Initialize and then call a Print method. Each Print method passes its request
 * object to SendRequest on the service from TcpPrintService and returns the resulting
 * EkasaResponse. That service is created on first use and reused for every later call.
 */
using Velsara.eKasa.DataModels.Enums;
using Velsara.eKasa.Extensions;
using Velsara.eKasa.Requests;
using Velsara.eKasa.Responses;
using Velsara.eKasa.Services.FiscalPro;
using System.Threading.Tasks;

namespace Velsara.eKasa.Services
{
    public class EkasaPrintService
    {
        /// <summary>
        /// Only Initialize sets this, so before that call it holds the enum's default value.
        /// </summary>
        public EkasaPrinterTypeEnum EkasaPrinterType { get; private set; }

        /// <summary>
        /// Call this before the first Print method, because the first read of TcpPrintService uses
        /// this type to pick and cache the implementation.
        /// </summary>
        public void Initialize(EkasaPrinterTypeEnum ekasaPrinterTypeParam)
        {
            this.EkasaPrinterType = ekasaPrinterTypeParam;
        }

        /// <summary>
        /// Null until TcpPrintService is first read, and never reset after that.
        /// </summary>
        private TcpPrintServiceBase tcpPrinterService;

        internal TcpPrintServiceBase TcpPrintService
        {
            get
            {
                // Android printer types get the Android service and every other type gets the
                // Vx675 one. ?? returns the cached instance when there is one, so a later
                // Initialize with a different type keeps the first choice.
                return this.EkasaPrinterType.IsFiscalProAndroidPrinter() ? this.tcpPrinterService ?? (this.tcpPrinterService = new FiscalProAndroidTcpPrinterService()) :
                    this.tcpPrinterService ?? (this.tcpPrinterService = new FiscalProVx675TcpPrinterService());
            }
        }

        /// <summary>
        /// Print document in ekasa printer
        /// </summary>
        public async Task<EkasaResponse> PrintDocument(EkasaPrintDocumentRequest ekasaPrintDocumentRequest)
        {
            return await this.TcpPrintService.SendRequest<EkasaPrintDocumentRequest>(ekasaPrintDocumentRequest);
        }

        /// <summary>
        /// Like PrintDocument, this and each later Print method differ only in the request type
        /// passed to SendRequest.
        /// </summary>
        public async Task<EkasaResponse> PrintCashIn(EkasaPrintCashInRequest ekasaPrintCashInRequest)
        {
            return await this.TcpPrintService.SendRequest<EkasaPrintCashInRequest>(ekasaPrintCashInRequest);
        }

        public async Task<EkasaResponse> PrintCashOut(EkasaPrintCashOutRequest ekasaPrintCashOutRequest)
        {
            return await this.TcpPrintService.SendRequest<EkasaPrintCashOutRequest>(ekasaPrintCashOutRequest);
        }

        public async Task<EkasaResponse> PrintZreport(EkasaPrintZreportRequest ekasaPrintZreportRequest)
        {
            return await this.TcpPrintService.SendRequest<EkasaPrintZreportRequest>(ekasaPrintZreportRequest);
        }

        public async Task<EkasaResponse> PrintXreport(EkasaPrintXreportRequest ekasaPrintXreportRequest)
        {
            return await this.TcpPrintService.SendRequest<EkasaPrintXreportRequest>(ekasaPrintXreportRequest);
        }

        public async Task<EkasaResponse> PrintCopyOfLastDocument(EkasaPrintCopyOfLastDocumentRequest ekasaPrintCopyOfLastDocumentRequest)
        {
            return await this.TcpPrintService.SendRequest<EkasaPrintCopyOfLastDocumentRequest>(ekasaPrintCopyOfLastDocumentRequest);
        }

        public async Task<EkasaResponse> PrintUnblockingEkasaWithZeroDocument(EkasaPrintUnblockingEkasaWithZeroDocumentRequest ekasaPrintUnblockingEkasaWithZeroDocumentRequest)
        {
            return await this.TcpPrintService.SendRequest<EkasaPrintUnblockingEkasaWithZeroDocumentRequest>(ekasaPrintUnblockingEkasaWithZeroDocumentRequest);
        }

        public async Task<EkasaResponse> PrintServiceInfo(EkasaPrintServiceInfoRequest ekasaPrintServiceInfoRequest)
        {
            return await this.TcpPrintService.SendRequest<EkasaPrintServiceInfoRequest>(ekasaPrintServiceInfoRequest);
        }


        public async Task<EkasaResponse> PrintCardPayment(EkasaPrintCardPaymentRequest ekasaPrintCardPaymentRequest)
        {
            return await this.TcpPrintService.SendRequest<EkasaPrintCardPaymentRequest>(ekasaPrintCardPaymentRequest);
        }

    }
}
