/*
 * Creates and deletes advance invoice liquidations on the API and mirrors each outcome in local
 * storage. PayAdvanceInvoice is the payment entry point: it checks connectivity, builds a
 * liquidation for the invoice totals, validates its date and delegates to
 * SaveAdvanceInvoiceLiquidation. That method pushes an unsynced invoice, re-downloads it and
 * aligns the amounts with the server totals. It then adopts a liquidation the server already
 * holds, or else sends the new one. DeleteAdvanceInvoiceLiquidation confirms the invoice still
 * exists before deleting. In both flows, an invoice the API reports as not found or deleted is
 * flagged DELETED locally.
 */
using Pohoda.Core.Api.SyncableEntities.Documents.Liquidations;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Extensions;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataFactory;
using MvvmCross;
using Plugin.Connectivity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pohoda.Core.Services;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.EntityService.Services.Documents;

namespace Pohoda.Core.Helpers
{
    public static class LiquidationHelper
    {
        /// <summary>
        /// Success stays false unless the API delete succeeds, and the local liquidation is removed
        /// only after that.
        /// </summary>
        public static async Task<AdvanceInvoiceLiquidationResult> DeleteAdvanceInvoiceLiquidation(AdvanceInvoiceLiquidation liquidation, CancellationToken token)
        {
            var result = new AdvanceInvoiceLiquidationResult();
            var syncManager = SyncManager.Instance;

            // Downloading the invoice first confirms it still exists on the API before its
            // liquidation is deleted.
            var invoiceResponse = await syncManager.DownloadEntityFromApi<AdvanceInvoice>(liquidation.InvoiceGuid);
            if (!invoiceResponse.IsSuccess)
            {
                // The local copy of a missing or deleted invoice is flagged DELETED and stored,
                // not removed, and the API error is then returned.
                if (invoiceResponse.ApiErrorCode == ErrorCode.AdvanceInvoiceNotFound ||
                    invoiceResponse.ApiErrorCode == ErrorCode.AdvanceInvoiceDeleted)
                {
                    var document = await Mvx.IoCProvider.Resolve<AdvanceInvoiceService>().GetDocumentWithItemsAsync(liquidation.InvoiceGuid, token);
                    if (document != null)
                    {
                        document.SyncStatus = ItemSyncStatus.DELETED;
                        await Mvx.IoCProvider.Resolve<AdvanceInvoiceService>().InsertOrUpdateEntityAsync(document, token);
                    }
                }
                result.Message = invoiceResponse.ErrorMessage;
                result.ErrorCode = invoiceResponse.ApiErrorCode;
                return result;
            }

            var deleteLiqResponse = await syncManager.DeleteEntityOnApiAsync(liquidation);
            // No response yields a bare result: Success false, default ErrorCode and null Message.
            if (deleteLiqResponse == null)
            {
                return result;
            }
            if (!deleteLiqResponse.IsSuccess)
            {
                result.Success = false;
                result.ErrorCode = deleteLiqResponse.ApiErrorCode;
                result.Message = deleteLiqResponse.ErrorMessage;
                return result;
            }

            result.Success = true;
            // Runs only after the API confirmed the delete, so a failed API call leaves the local
            // liquidation untouched.
            await Mvx.IoCProvider.Resolve<AdvanceInvoiceLiquidationService>().DeleteLiquidationAfterDeletedOnApiAsync(liquidation, token);
            return result;
        }

        /// <summary>
        /// Returns null when the invoice is not stored locally, when a sync call gives no response,
        /// or when the token is cancelled after an API step. Otherwise it returns a result with
        /// Success true only when the liquidation itself was sent successfully.
        /// </summary>
        public static async Task<AdvanceInvoiceLiquidationResult> SaveAdvanceInvoiceLiquidation(AdvanceInvoiceLiquidation liquidation, CancellationToken token)
        {
            var result = new AdvanceInvoiceLiquidationResult();
            var syncManager = SyncManager.Instance;

            var document = await Mvx.IoCProvider.Resolve<AdvanceInvoiceService>().GetDocumentWithItemsAsync(liquidation.InvoiceGuid, token);
            if (document == null)
            {
                return null;
            }

            // A NEW invoice is not on the server yet, so it is sent before the liquidation that
            // refers to its Guid.
            if (document.SyncStatus == ItemSyncStatus.NEW)
            {
                var respDoc = await syncManager.SyncSendItem(document);
                if (respDoc == null || !respDoc.IsSuccess)
                {
                    result.Success = false;
                    if (respDoc == null)
                    {
                        return null;
                    }
                    result.ErrorCode = respDoc.ApiErrorCode;
                    result.Message = respDoc.ErrorMessage;
                    return result;
                }
            }

            // The token is not passed to this call, so cancellation is only noticed once it
            // returns. The server copy fetched here supplies the totals and liquidation status
            // used below.
            var resp = await syncManager.SyncGetItem<AdvanceInvoice>(liquidation.InvoiceGuid);
            if (token.IsCancellationRequested)
            {
                return null;
            }
            if (resp == null)
            {
                return null;
            }

            if (!resp.IsSuccess)
            {
                if (resp.ApiErrorCode == ErrorCode.AdvanceInvoiceNotFound ||
                    resp.ApiErrorCode == ErrorCode.AdvanceInvoiceDeleted)
                {
                    // Vymazat doklad
                    var documentToDelete = await Mvx.IoCProvider.Resolve<AdvanceInvoiceService>().GetDocumentWithItemsAsync(liquidation.InvoiceGuid, token);
                    if (documentToDelete != null)
                    {
                        documentToDelete.SyncStatus = ItemSyncStatus.DELETED;
                        await Mvx.IoCProvider.Resolve<AdvanceInvoiceService>().InsertOrUpdateEntityAsync(documentToDelete, token);
                    }
                }
                // Only ErrorCode is set on this path; PayAdvanceInvoice turns the not-found and
                // deleted codes into its own message.
                result.ErrorCode = resp.ApiErrorCode;
                return result;
            }

            // When either total differs, both amounts follow the server. For example, local total
            // 1000 against server total 1210 gives Amount 1210.
            if (document.TotalPriceWithVAT != resp.Data.TotalPriceWithVAT || document.TotalPriceInForeignCurrency != resp.Data.TotalPriceInForeignCurrency)
            {
                liquidation.Amount = resp.Data.TotalPriceWithVAT;
                liquidation.AmountInForeignCurrency = resp.Data.TotalPriceInForeignCurrency;
            }

            // Changed() is called only for a liquidation that is not NEW, so a new one keeps its
            // NEW status for sending.
            if (liquidation.SyncStatus != ItemSyncStatus.NEW)
            {
                liquidation.Changed();
            }

            // Lists the liquidations the server already holds for this invoice; only the first one
            // is examined.
            var respApiLiq = await Mvx.IoCProvider.Resolve<IDocumentLiquidationApiClient<AdvanceInvoiceLiquidation>>().GetDocumentLiquidationListByDocumentGuid(liquidation.InvoiceGuid, token);
            if (token.IsCancellationRequested)
            {
                return null;
            }
            // A failed lookup aborts with the API's message and code. An empty list, or a first
            // entry with the same Guid, falls through to sending.
            if (respApiLiq.IsSuccess)
            {
                var apiLiq = respApiLiq.Data.FirstOrDefault();
                // A server liquidation with another Guid replaces the local one and is stored with
                // status OK, and the invoice status is refreshed. The result carries it with
                // Success false, which PayAdvanceInvoice reports as already liquidated.
                if (apiLiq != null && apiLiq.Guid != liquidation.Guid)
                {
                    var liqService = Mvx.IoCProvider.Resolve<AdvanceInvoiceLiquidationService>();
                    await liqService.DeleteEntityAsync(liquidation.Guid, token);
                    apiLiq.SyncStatus = ItemSyncStatus.OK;
                    await liqService.InsertOrUpdateEntityAsync(apiLiq, token);
                    result.Liquidation = apiLiq;

                    await Mvx.IoCProvider.Resolve<AdvanceInvoiceService>().UpdateDocumentLiquidationStatusAsync(resp.Data, token);

                    // The linked receipt cash transaction is downloaded as well; its response is
                    // not checked.
                    if (apiLiq.CashTransactionGuid.HasValue)
                    {
                        await syncManager.SyncGetItem<ReceiptCashTransaction>(apiLiq.CashTransactionGuid.Value);
                    }
                    return result;
                }
            }
            else
            {
                result.Message = respApiLiq.ErrorMessage;
                result.ErrorCode = respApiLiq.ApiErrorCode;
                return result;
            }

            // On success, the invoice's liquidation status is refreshed from the server copy
            // fetched earlier, and the liquidation returned by the API is handed back.
            var respLiq = await syncManager.SyncSendItem(liquidation);
            if (token.IsCancellationRequested)
            {
                return null;
            }
            if (respLiq == null)
            {
                return null;
            }
            if (respLiq.IsSuccess)
            {
                await Mvx.IoCProvider.Resolve<AdvanceInvoiceService>().UpdateDocumentLiquidationStatusAsync(resp.Data, token);
                result.Liquidation = respLiq.Data;
                result.Success = true;
                return result;
            }
            result.Message = respLiq.ErrorMessage;
            result.ErrorCode = respLiq.ApiErrorCode;
            return result;
        }

        /// <summary>
        /// Pays the whole invoice, because the liquidation is created for its full totals in both
        /// currencies. No cancellation is possible.
        /// </summary>
        public static async Task<AdvanceInvoiceLiquidationResult> PayAdvanceInvoice(AdvanceInvoice document)
        {
            var result = new AdvanceInvoiceLiquidationResult();
            // When offline, only the no-connection message is returned and nothing is attempted.
            if (!CrossConnectivity.Current.IsConnected)
            {
                result.Message = SharedStrings.AddAdvanceInvoiceLiqNoConnection; //AddAdvanceInvoiceLiqNoConnection
                return result;
            }

            // Items are loaded when empty, so the document stored and returned at the end carries
            // them.
            if (document.Items == null || document.Items.Count == 0)
            {
                document.Items = await Mvx.IoCProvider.Resolve<AdvanceInvoiceService>().GetDocumentItemsAsync(document.Guid);
            }
            var docFactory = new DocumentLiquidationFactory<AdvanceInvoiceLiquidation>();
            var liq = docFactory.Instantiate(document.Guid, document.TotalPriceInForeignCurrency, document.TotalPriceWithVAT);
            // The factory picks the liquidation date, and one earlier than the invoice date is
            // rejected. The dialog formats the full date, while the returned message uses the
            // short date string.
            if (liq.Date < document.Date)
            {
                await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowMessageAsync(string.Format(SharedStrings.LiquidationDateMustBeBiggerThenDocumentDateValidationMessage, document.Date)); //Datum zaplacení nesmí být menší než datum DZ (datum dokladu)
                result.Message = string.Format(SharedStrings.LiquidationDateMustBeBiggerThenDocumentDateValidationMessage, document.Date.ToShortDateString());
                return result;
            }

            var saveResult = await SaveAdvanceInvoiceLiquidation(liq, CancellationToken.None);
            // Null from the save (cancelled, invoice not stored locally, or no response) gives
            // Success false with no message.
            if (saveResult == null)
            {
                return result;
            }
            if (!saveResult.Success)
            {
                result.ErrorCode = saveResult.ErrorCode;
                // A liquidation on a failed save means the server already had one. This branch
                // does not return, so the invoice is still marked paid and Success becomes true
                // while this message stays.
                if (saveResult.Liquidation != null)
                {
                    result.Message = SharedStrings.AdvanceInvoiceLiqExist; //Zalohova faktura jiz byla vyuctovana. // = invoice has been already liquidated
                }
                else
                {
                    // For a missing or deleted invoice, the document is returned along with the
                    // message.
                    if (saveResult.ErrorCode == ErrorCode.AdvanceInvoiceNotFound || saveResult.ErrorCode == ErrorCode.AdvanceInvoiceDeleted)
                    {
                        // ZF jiz nenajde, doklad byl smazín nebo přesunut
                        result.Message = SharedStrings.DialogZFNotExist; //Vybrana Zf nebylo mozno najit.Mohla byt presunuta nebo smazana
                        result.Document = document;
                    }
                    else
                    {
                        result.Message = saveResult.Message;
                    }
                    return result;
                }
            }
            // Reached after a successful save or an adopted server liquidation. The invoice is
            // flagged paid, stored, and its tax document creation status is set from the
            // liquidation date.
            document.Zaplacena = true;
            var service = Mvx.IoCProvider.Resolve<AdvanceInvoiceService>();

            await service.InsertOrUpdateEntityAsync(document);

            service.SetAdvanceInvoiceTaxDocumentCreationStatus(document, liq.Date);

            result.Success = true;
            result.Document = document;
            return result;
        }

        /// <summary>
        /// Outcome of a liquidation call. Success defaults to false, so every early return reports
        /// failure unless it sets it.
        /// </summary>
        public class AdvanceInvoiceLiquidationResult
        {
            public ErrorCode ErrorCode { get; set; }
            public bool Success { get; set; }
            public AdvanceInvoiceLiquidation Liquidation { get; set; }
            public AdvanceInvoice Document { get; set; }
            public string Message { get; set; }
        }
    }
}
