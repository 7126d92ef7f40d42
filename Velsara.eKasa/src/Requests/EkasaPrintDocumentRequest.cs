/*
 * Carries a document to print and checks it before it is sent. ValidateInputData rejects a request
 * of the wrong type, or one missing the document, its items or its payments, with a single error.
 * Otherwise it gathers data-annotation errors from the document, then from every item and every
 * payment, into one list. SendRequest routes the request to the print service's document method.
 * IgnorePaymentTerminalCheck is true unless a caller sets it otherwise.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Net.Sockets;
using Velsara.DependencyInjection;
using Velsara.eKasa.DataModels;
using Velsara.eKasa.Responses;
using Velsara.eKasa.Resources;
using Velsara.eKasa.Services;

namespace Velsara.eKasa.Requests
{
    /// <summary>
    /// Request EkasaPrintDocumentRequest
    /// </summary>
    [StwDi.Transient]
    public class EkasaPrintDocumentRequest : EkasaRequestBase<EkasaPrintDocumentRequest>
    {
        /// <summary>
        /// The EkasaDocument document
        /// </summary>
        public EkasaDocument EkasaDocument { get; set; }
        
        /// <summary>
        /// Should the service skip the initial payment terminal check at the beginning of card payment. Needed for third party terminal vendors.
        /// </summary>
        public Boolean IgnorePaymentTerminalCheck { get; set; } = true;

        /// <inheritdoc />
        public override async System.Threading.Tasks.Task<EkasaResponse> SendRequest(TcpPrintServiceBase tcpPrintService, NetworkStream networkStream, EkasaPrintDocumentRequest ekasaRequest)
        {
            // The request type alone selects the service method; the awaited response is returned
            // as is.
            return await tcpPrintService.SendRequestToPrintDocument(networkStream, ekasaRequest);
        }

        /// <summary>
        /// Validate input data of <see cref="EkasaPrintDocumentRequest"/>.
        /// </summary>
        public override List<ValidationResult> ValidateInputData(IEkasaRequest<EkasaPrintDocumentRequest> ekasaRequest)
        {
            // Errors from every check collect in this list, so an empty list on return means no
            // check failed.
            var results = new List<ValidationResult>();

            // The parameter is typed as the interface, so this pattern match both checks the
            // concrete type and gives typed access to the document.
            if (!(ekasaRequest is EkasaPrintDocumentRequest request))
            {
                results.Add(new ValidationResult(Strings.WrongPrintRequest));

                return results;
            }

            // A null document, item list or payment list ends validation here, before the ForEach
            // calls below would throw on null; empty lists pass and simply add no errors.
            if (request.EkasaDocument == null || request.EkasaDocument.EkasaDocumentItems == null || request.EkasaDocument.EkasaDocumentPayments == null)
            {
                results.Add(new ValidationResult(Strings.TheDocumentForPrintingDoesNotHaveCompletedDocumentAndPaymentItems));

                return results;
            }

            // With validateAllProperties false, only the document's required attributes are
            // checked, and the Validator does not descend into the nested item or payment objects.
            var docValidationContext = new ValidationContext(request.EkasaDocument);
            Validator.TryValidateObject(request.EkasaDocument, docValidationContext, results, validateAllProperties: false);

            // Every item is checked even after one fails, because all errors append to the same
            // list. A null element would make the ValidationContext constructor throw instead of
            // adding an error.
            request.EkasaDocument.EkasaDocumentItems.ForEach(ekasaDocumentItem =>
                ValidateDocumentItem(ekasaDocumentItem, results));

            request.EkasaDocument.EkasaDocumentPayments.ForEach(ekasaDocumentPayment =>
                ValidateDocumentPayment(ekasaDocumentPayment, results));

            return results;
        }

        /// <summary>
        /// Validates document item of <see cref="EkasaPrintDocumentRequest"/>.
        /// </summary>
        private void ValidateDocumentItem(EkasaDocumentItem ekasaDocumentItem, List<ValidationResult> results)
        {
            var itemValidationContext = new ValidationContext(ekasaDocumentItem);
            // With validateAllProperties true, every validation attribute on the item is checked,
            // not only the required ones.
            Validator.TryValidateObject(ekasaDocumentItem, itemValidationContext, results, validateAllProperties: true);
        }

        /// <summary>
        /// Validates document payment of <see cref="EkasaPrintDocumentRequest"/>.
        /// </summary>
        private void ValidateDocumentPayment(EkasaDocumentPayment ekasaDocumentPayment, List<ValidationResult> results)
        {
            var paymentValidationContext = new ValidationContext(ekasaDocumentPayment);
            // Payments get the same full attribute check as items.
            Validator.TryValidateObject(ekasaDocumentPayment, paymentValidationContext, results, validateAllProperties: true);
        }
    }
}
