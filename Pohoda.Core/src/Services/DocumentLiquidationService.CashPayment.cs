/*
 * Pays a document with liquidations in cash by creating a receipt cash transaction on the server
 * and linking the document to it as a liquidation. LiquidateDocumentWithCashTransaction is the
 * entry point: it checks connectivity, works out the amount, picks a cash register and then calls
 * PayDocumentWithCashTransaction. That method syncs the document if needed, downloads it again
 * from the API, refreshes its liquidations, loads the receipt numerical series, builds the receipt
 * and has the API turn it into a concept holding the liquidation. It then stores the receipt
 * locally, sends it through SendToApi and recomputes the document's liquidation status. Each
 * outcome is reported through a DocumentCashTransactionLiquidationResult, and IsSuccess is set to
 * true only at the very end of the payment path.
 */
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using Plugin.Connectivity;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.NumericalSeries;
using Pohoda.Core.Api.NumericalSeries.Clients;
using Pohoda.Core.Api.SyncableEntities.Documents.CashTransactions;
using Pohoda.Core.Api.SyncableEntities.Documents.Liquidations;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Extensions;
using Pohoda.Core.DataModels.NumericalSeries;
using DocumentTypeEnum = Velsara.Common.Constants.Enums.DocumentTypeEnum;
using IDocumentWithLiquidations = Pohoda.Core.DataModels.Interfaces.IDocumentWithLiquidations;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Eet;
using Pohoda.Core.Eet.Calculation.Services;
using Pohoda.Core.EntityService;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.EntityService.Services.NumericalSeries;
using Pohoda.Core.Extensions;
using Pohoda.Core.Helpers;
using Pohoda.Core.Services.Calculations.CalculationProviders;
using Pohoda.Core.Services.Dialogs;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;

namespace Pohoda.Core.Services
{
    /// <summary>
    /// TDocument is any document that carries liquidations, and TLiquidation is the matching
    /// liquidation entity. Both must have parameterless constructors. Services and API clients for
    /// these types are resolved from the MvvmCross IoC container on each call rather than injected.
    /// </summary>
    public class DocumentLiquidationService<TDocument, TLiquidation>
        where TDocument : class, IDocumentWithLiquidations, new()
        where TLiquidation : class, ILiquidation, ISyncableEntity, new()
    {
        #region Public methods

        #region Properties

        /// <summary>
        /// Optional progress indicator. The public entry point calls Show on it just before payment
        /// starts, and it is not hidden anywhere in this class.
        /// </summary>
        public ViewModelProgressIndicatorHandler ProgressHandler { get; set; }

        public IMvxMessenger Messenger { get; set; }

        #endregion

        /// <summary>
        /// The MvvmCross IoC container must be set up before construction, because the messenger is
        /// resolved here.
        /// </summary>
        public DocumentLiquidationService()
        {
            Messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
        }

        /// <summary>
        /// Amount rule: an advance invoice and a corrective issued invoice are paid for their
        /// remaining balance, and any other type for what the user enters. A cancelled dialog
        /// or a null amount returns IsCancelled with IsSuccess false.
        /// </summary>
        public async Task<DocumentCashTransactionLiquidationResult<TDocument>> LiquidateDocumentWithCashTransaction(
            TDocument document)
        {
            // Fails fast without a connection, before any dialog is shown or any data is loaded.
            if (!CrossConnectivity.Current.IsConnected)
            {
                return new DocumentCashTransactionLiquidationResult<TDocument>
                {
                    IsSuccess = false,
                    Message = SharedStrings.PayWithCashTransactionNoInternetConnection
                };
            }

            // Builds the row from the local document and its local liquidation sums. It supplies
            // RestToPay for the fixed-amount types and serves as the dialog's data for the other
            // types.
            var liquidatedDocument =
                await CreateLiquidatedDocumentGridRow(document);

            decimal liquidatedAmount;

            // In is given a single value here, so this branch matches advance invoices only.
            if ((document.DocumentType)
                .In(DocumentTypeEnum.AdvanceInvoice))
            {
                liquidatedAmount = liquidatedDocument.RestToPay;
            }
            else if (document.DocumentType
                .IsAnyIssuedInvoiceCorrectiveDocumentType())
            {
                liquidatedAmount = liquidatedDocument.RestToPay;
            }
            else
            {
                var enterLiquidatedAmountDialog =
                    Mvx.IoCProvider.Resolve<IEnterDocumentLiquidatedAmountDialogService>();
                // The row handed to the amount dialog shows a RestToPay of zero. Its AmountToPay
                // and RestToPayWithoutCurrentLiquidations keep the computed balance.
                liquidatedDocument.RestToPay = 0;
                var enterAmountArgs = new EnterDocumentLiquidatedAmountDialogArgs { LiquidatedDocument = liquidatedDocument };

                // Either a dialog dismissed with false or an accepted dialog with no amount
                // entered counts as a cancel.
                if (!await enterLiquidatedAmountDialog.ShowDialog(enterAmountArgs) ||
                    !enterAmountArgs.LiquidatedAmount.HasValue)
                {
                    return new DocumentCashTransactionLiquidationResult<TDocument>
                    {
                        IsSuccess = false,
                        IsCancelled = true
                    };
                }

                liquidatedAmount = enterAmountArgs.LiquidatedAmount.Value;
            }

            // Today's local calendar date, tagged as UTC without being shifted. The same value is
            // used to check cash register validity, to pick the numerical series and as every date
            // on the receipt.
            var today = DateTime.SpecifyKind(DateTime.Today, DateTimeKind.Utc);
            // Can open a picker dialog, and the user may cancel there.
            var cashRegisterSelectionResult = await DetermineCashRegister(document, today);

            if (cashRegisterSelectionResult.IsCancelled)
            {
                return new DocumentCashTransactionLiquidationResult<TDocument>
                {
                    IsSuccess = false,
                    IsCancelled = true
                };
            }

            // Connectivity is checked a second time because the amount and register dialogs may
            // have kept the user waiting.
            if (!CrossConnectivity.Current.IsConnected)
            {
                return new DocumentCashTransactionLiquidationResult<TDocument>
                {
                    IsSuccess = false,
                    Message = SharedStrings.PayWithCashTransactionNoInternetConnection
                };
            }

            // If no register was chosen but the session has cash registers, payment stops. This
            // happens when the picker is confirmed without a selection, or when none of the
            // session's registers passed the validity filter. If the session has no registers at
            // all, payment continues with a null register.
            if (!cashRegisterSelectionResult.SelectedCashRegisterId.HasValue && App.Session.CashRegisters.Any())
            {
                return new DocumentCashTransactionLiquidationResult<TDocument>
                {
                    IsSuccess = false,
                    Message = SharedStrings.PayWithCashTransactionNoValidCashRegister
                };
            }

            ProgressHandler?.Show(SharedStrings.PayDocumentCashTransactionLoading);

            // From here on the caller gets either an error result or the paid document together
            // with its new cash transaction.
            return await PayDocumentWithCashTransaction(
                document,
                liquidatedAmount,
                today,
                cashRegisterSelectionResult.SelectedCashRegisterId);
        }

        /// <summary>
        /// Returns null when no local document has the given id. Otherwise it delegates to the
        /// document overload.
        /// </summary>
        public async Task<LiquidatedDocumentGridRow> CreateLiquidatedDocumentGridRow(Guid documentId)
        {
            var document = await Mvx.IoCProvider.Resolve<IDocumentService<TDocument>>().GetEntityAsync(documentId);

            return document == null
                ? null
                : await CreateLiquidatedDocumentGridRow(document);
        }

        /// <summary>
        /// RestToPay, AmountToPay and RestToPayWithoutCurrentLiquidations all share one formula:
        /// total minus the home-currency liquidation sum plus the advance deduction. AmountPaid is
        /// the liquidation sum minus the deduction. For example, a total of 1000, liquidations of
        /// 700 and a deduction of 200 give AmountPaid 500 and RestToPay 500. The row is always
        /// marked Unpaid and selected, whatever the real balance is.
        /// </summary>
        public async Task<LiquidatedDocumentGridRow> CreateLiquidatedDocumentGridRow(TDocument document)
        {
            var sums = await Mvx.IoCProvider
                .Resolve<IDocumentLiquidationService<TLiquidation>>()
                .GetDocumentLiquidationSumsAsync(document.Guid);

            // Only an IssuedInvoice carries an advance invoice deduction, so every other type uses
            // zero.
            var issuedInvoiceAdvanceInvoiceDeduction = 0m;
            if (document is IssuedInvoice issuedInvoice)
            {
                issuedInvoiceAdvanceInvoiceDeduction = issuedInvoice.AdvanceInvoiceDeduction;
            }

            return new LiquidatedDocumentGridRow
            {
                Guid = document.Guid,
                DocumentNumber = document.DocumentNumber,
                DocumentType = document.DocumentType,
                Date = document.Date,
                CompanyName = document.CompanyName,
                Name = document.Name,
                TotalPriceWithVAT = document.TotalPriceWithVAT,
                AmountPaid = sums.LiquidatedAmountInHomeCurrency - issuedInvoiceAdvanceInvoiceDeduction,
                RestToPay = document.TotalPriceWithVAT - sums.LiquidatedAmountInHomeCurrency +
                            issuedInvoiceAdvanceInvoiceDeduction,
                RestToPayWithoutCurrentLiquidations = document.TotalPriceWithVAT - sums.LiquidatedAmountInHomeCurrency +
                            issuedInvoiceAdvanceInvoiceDeduction,
                BusinessPartnerGuid = document.BusinessPartnerGuid,
                AmountToPay = document.TotalPriceWithVAT - sums.LiquidatedAmountInHomeCurrency +
                              issuedInvoiceAdvanceInvoiceDeduction,
                DateDue = document.DateDue,
                PaymentStatus = (int)DocumentPaymentStatus.Unpaid,
                IsSelected = true
            };
        }

        #endregion

        #region Private methods

        /// <summary>
        /// A null cashRegisterGuid is passed on to the series lookup and to the receipt as it is.
        /// Every early return leaves IsSuccess false. Once the server copy is known, those returns
        /// carry it in Document so the caller can show current data.
        /// </summary>
        private async Task<DocumentCashTransactionLiquidationResult<TDocument>> PayDocumentWithCashTransaction(
            TDocument document,
            decimal amount,
            DateTime date,
            Guid? cashRegisterGuid = null)
        {
            #region Initial validation of the document whether it can be paid

            // Until IsSuccess is set, a result returned from any branch below reports failure.
            var result = new DocumentCashTransactionLiquidationResult<TDocument>();

            #region Sync document to API, if is not synchronized

            // A document not yet on the server must be sent first, because the server later needs
            // it in order to attach a liquidation to it.
            if (document.IsNotSynced)
            {
                // A document loaded without items is reloaded with them, so the full document is
                // sent.
                if (document.Items == null)
                {
                    document = await Mvx.IoCProvider
                                        .Resolve<IDocumentService<TDocument>>()
                                        .GetDocumentWithItemsAsync(document.Guid);
                }

                // Marks the document as changed before it goes to the sync manager.
                document.Changed();
                var sendItemResult = await SyncManager.Instance.SyncSendItem(document);

                if (sendItemResult != null && sendItemResult.IsSuccess)
                {
                    // The API's returned copy replaces the local object, marked synced, and is
                    // saved.
                    document = sendItemResult.Data;
                    document.SyncStatus = ItemSyncStatus.OK;
                    await Mvx.IoCProvider.Resolve<IDocumentService<TDocument>>()
                        .InsertOrUpdateEntityAfterSendingToApiAsync(document);
                }
                else
                {
                    // If the send fails, the payment stops here and nothing else has been created
                    // yet.
                    result.ErrorCode = ErrorCode.Unknow;
                    result.Message = SharedStrings.PaidInvoiceCanNotBeSynchronized;
                    return result;
                }
            }

            #endregion Sync document to API, if is not synchronized

            // The document is always downloaded again, so the amount and paid checks below use
            // server values rather than possibly stale local ones.
            var serverResponse = await SyncManager.Instance.DownloadEntityFromApi<TDocument>(document.Guid);

            if (!serverResponse.IsSuccess)
            {
                result.ErrorCode = serverResponse.ApiErrorCode;
                result.Message = serverResponse.ErrorMessage;
                return result;
            }

            serverResponse.Data.MarkAsSynchronized();

            // The downloaded copy is marked synchronized and overwrites the local record.
            await Mvx.IoCProvider.Resolve<IDocumentService<TDocument>>()
                     .InsertOrUpdateEntitiesDownloadedFromApiAsync(Enumerables.Create(serverResponse.Data));

            #region Load liquidations of document from API

            var documentLiquidationService = Mvx.IoCProvider
                                                .Resolve<IDocumentLiquidationService<TLiquidation>>();

            // If this request fails, the local liquidations are left as they are and payment
            // continues without the already-paid check.
            var liquidationListResponse = await Mvx.IoCProvider
                                                   .Resolve<IDocumentLiquidationApiClient<TLiquidation>>()
                                                   .GetDocumentLiquidationListByDocumentGuid(
                                                       serverResponse.Data.Guid);

            if (liquidationListResponse.IsSuccess)
            {
                // Local liquidations are replaced with the server list: all local ones for the
                // document are deleted, then the server ones are inserted, marked OK.
                var liquidations =
                    await documentLiquidationService.GetDocumentLiquidationsAsync(serverResponse.Data.Guid);
                await documentLiquidationService.DeleteEntitiesAsync(liquidations);

                foreach (var liquidation in liquidationListResponse.Data)
                {
                    liquidation.SyncStatus = ItemSyncStatus.OK;
                }

                await documentLiquidationService.InsertOrUpdateEntitiesAsync(liquidationListResponse.Data);

                // The check needs an exact match. For example, liquidations of 600 and 400 on a
                // total of 1000 flag the document as paid, save it with Zaplacena true and stop
                // with InvoiceIsAlreadyPaid. Any partial sum continues on.
                if (liquidationListResponse.Data.Sum(x => x.Amount) == serverResponse.Data.TotalPriceWithVAT)
                {
                    serverResponse.Data.Zaplacena = true;
                    await Mvx.IoCProvider.Resolve<IDocumentService<TDocument>>()
                             .InsertOrUpdateEntityAfterSendingToApiAsync(serverResponse.Data);

                    result.ErrorCode = ErrorCode.InvoiceIsAlreadyPaid;
                    result.Message = string.Format(SharedStrings.DocumentAlreadyPaid, document.DocumentNumber);
                    result.Document = serverResponse.Data;
                    return result;
                }
            }

            #endregion Load liquidations of document from API

            // If the locally shown total differs from the server total, the amount may have been
            // chosen against old data. Payment stops with NotValidLiquidationAmount.
            if (document.TotalPriceWithVAT != serverResponse.Data.TotalPriceWithVAT)
            {
                result.ErrorCode = ErrorCode.NotValidLiquidationAmount;
                result.Document = serverResponse.Data;
                result.Message = SharedStrings.LiquidationTotalAmountChanged;
                return result;
            }

            #region Loads numerical serie

            // The series is chosen by document type, date and cash register, and it is cached
            // locally before the next number is taken from it.
            var nsResponse = await Mvx.IoCProvider
                                      .Resolve<INumericalSeriesApiClient<ReceiptCashTransactionNumericalSerie>>()
                                      .GetNumericalSeries(
                                          DocumentTypeEnum.ReceiptCashTransaction,
                                          date,
                                          cashRegisterGuid);

            if (!nsResponse.IsSuccess)
            {
                result.ErrorCode = nsResponse.ApiErrorCode;
                result.Message = nsResponse.ErrorMessage;
                result.Document = serverResponse.Data;
                return result;
            }

            await Mvx.IoCProvider.Resolve<ReceiptCashTransactionNumericalSeriesService>()
                     .InsertOrUpdateEntityAsync(nsResponse.Data);

            var ns = nsResponse.Data;

            #endregion Loads numerical serie

            #endregion Initial validation of the document whether it can be paid

            #region Create cash transaction model

            // An empty Guid marks a new receipt. Partner, address and order fields are copied from
            // the server copy of the document. Document, Number and AmountToPay start empty or
            // zero, and Items starts as an empty list. The text falls back to the shared default
            // when the company's receipt text is blank.
            var cashTransaction = new ReceiptCashTransaction
                                  {
                                      Guid = Guid.Empty,
                                      Items = new System.Collections.Generic.List<ReceiptCashTransactionItem>(),
                                      CreatedDate = DateTimeOffset.UtcNow,
                                      DatePayment = date,
                                      DateTax = date,
                                      Document = string.Empty,
                                      Number = string.Empty,
                                      TransactionType = TransactionTypeEnum.Receipt,
                                      AmountToPay = 0,
                                      BusinessPartnerGuid = serverResponse.Data.BusinessPartnerGuid,
                                      CashRegisterGuid = cashRegisterGuid,
                                      City = serverResponse.Data.City,
                                      CompanyName = serverResponse.Data.CompanyName,
                                      Contract = serverResponse.Data.Contract,
                                      Country = serverResponse.Data.Country,
                                      Date = date,
                                      DateAccounting = date,
                                      DateOrder = serverResponse.Data.DateOrder,
                                      DIC = serverResponse.Data.DIC,
                                      Division = serverResponse.Data.Division,
                                      DocumentNumber = ns.GetNextDocumentNumber(),
                                      PaymentType = "cash",
                                      Email = serverResponse.Data.Email,
                                      Fax = serverResponse.Data.Fax,
                                      IC = serverResponse.Data.IC,
                                      MobilePhone = serverResponse.Data.MobilePhone,
                                      Name = serverResponse.Data.Name,
                                      NumberOrder = serverResponse.Data.NumberOrder,
                                      Phone = serverResponse.Data.Phone,
                                      Street = serverResponse.Data.Street,
                                      Text = string.IsNullOrWhiteSpace(App.Session.Company.ReceiptCashTransactionText) ? 
                                          SharedStrings.DefaultCashTransactionText :
                                          App.Session.Company.ReceiptCashTransactionText,
                                      Zaplacena = true,
                                      ZIP = serverResponse.Data.ZIP,
                                      CurrencyGuid = serverResponse.Data.CurrencyGuid,
                                      IsDocumentSynchronizationToPhEnabled = App.Session.Company.IsDocumentSynchronizationToPhEnabled
                                  };

            // The calculation service is created for this receipt. It sets the VAT calculation
            // method before validation and the rounding info before the concept request.
            var liquidationHelper = DocumentCalculationServiceProvider.Instance.CreateDocumentCalculationService
                <ReceiptCashTransaction, ReceiptCashTransactionItem>(cashTransaction);

            liquidationHelper.SetVatCalculationMethodForDocument(cashTransaction);

            var validationResults = new System.Collections.Generic.List<ValidationResult>();

            // Validation errors are checked, and all properties are validated.
            if (!Validator.TryValidateObject(cashTransaction, new ValidationContext(cashTransaction),
                                             validationResults, true))
            {
                // A single validation error that names Items is tolerated, because the receipt has
                // no items until the API adds the liquidation. Two or more errors, or a single
                // error about anything else, stop payment with the first error's message.
                if (validationResults.Count > 1 || !validationResults.Any(x => x.MemberNames.Any(y => y.Equals(nameof(ReceiptCashTransaction.Items)))))
                {
                    result.Message = validationResults.First().ErrorMessage;
                    return result;
                }
            }

            // Only the one document is liquidated, for the amount from the public method. That is
            // either its remaining balance or the amount the user entered.
            var liquidatedDocuments = new System.Collections.Generic.List<LiquidatedDocumentInfo>
                                      {
                                          new LiquidatedDocumentInfo
                                          {
                                              Guid = serverResponse.Data.Guid,
                                              Amount = amount,
                                              DocumentType = serverResponse.Data.DocumentType
                                          }
                                      };

            liquidationHelper.SetRoundingInfo(cashTransaction);

            #region Creates cash transaction concept

            // The API builds the receipt concept with the liquidation included. Its returned copy
            // replaces the local model before the receipt is stored or sent.
            var documentCashTransactionResult =
                await Mvx.IoCProvider.Resolve<ReceiptCashTransactionApiClient>()
                         .AddDocumentLiquidationsIntoCashTransactionConcept(cashTransaction, liquidatedDocuments);

            if (!documentCashTransactionResult.IsSuccess)
            {
                result.ErrorCode = documentCashTransactionResult.ApiErrorCode;
                result.Message = documentCashTransactionResult.ErrorMessage;
                return result;
            }

            cashTransaction = documentCashTransactionResult.Data;

            #endregion Creates cash transaction concept

            // The receipt is inserted locally before sending, so a failed send can delete it.
            // Document checking is suppressed only while the using scope is open.
            var dataFactory = new ReceiptCashTransactionFactory();

            using (dataFactory.ExecuteWithDocumentCheckingSuppressed())
            {
                await dataFactory.InsertNewRecord<ReceiptCashTransactionNumericalSerie>(cashTransaction,
                                 System.Threading.CancellationToken.None);
            }

            // If the document number already exists, the receipt is renumbered, the series
            // advanced and the receipt sent again. On any other error the local receipt is deleted.
            var cashResponse = await SendToApi(cashTransaction, ns, 0);

            if (!cashResponse.IsSuccess)
            {
                result.ErrorCode = cashResponse.ApiErrorCode;
                result.Message = cashResponse.ErrorMessage;
                // The locally inserted receipt is removed so no unsent copy is left behind.
                await Mvx.IoCProvider.Resolve<ReceiptCashTransactionService>().DeleteEntityAsync(cashTransaction);
                return result;
            }

            // The server's copy of the receipt replaces the local one and is saved as synced.
            cashTransaction = cashResponse.Data;

            cashTransaction.SyncStatus = ItemSyncStatus.OK;

            await Mvx.IoCProvider.Resolve<ReceiptCashTransactionService>()
                     .InsertOrUpdateEntityAfterSendingToApiAsync(cashTransaction);

            #region Load liquidations of document from API

            // Liquidations are reloaded in the same replace-all way, so the local list now holds
            // the one created with the receipt. A failed request leaves the old local list in
            // place but still counts as success.
            liquidationListResponse =
                await Mvx.IoCProvider
                         .Resolve<IDocumentLiquidationApiClient<TLiquidation>>()
                         .GetDocumentLiquidationListByDocumentGuid(serverResponse.Data.Guid);

            if (liquidationListResponse.IsSuccess)
            {
                var liquidations =
                    await documentLiquidationService.GetDocumentLiquidationsAsync(serverResponse.Data.Guid);
                await documentLiquidationService.DeleteEntitiesAsync(liquidations);

                foreach (var liquidation in liquidationListResponse.Data)
                {
                    liquidation.SyncStatus = ItemSyncStatus.OK;
                }

                await documentLiquidationService.InsertOrUpdateEntitiesAsync(liquidationListResponse.Data);
            }

            #endregion Load liquidations of document from API

            #region Update document liquidation status

            // The payment status is computed on the downloaded document and then saved, so the
            // local record matches the new liquidation.
            var documentLiquidationDocumentService = Mvx.IoCProvider
                                                        .Resolve<IDocumentWithLiquidationService<TDocument,
                                                             TLiquidation>>();

            await documentLiquidationDocumentService
                .ComputeDocumentLiquidationStatusAsync(serverResponse.Data);

            await documentLiquidationDocumentService
                .InsertOrUpdateEntityDownloadedFromApiAsync(serverResponse.Data);

            #endregion Update document liquidation status

            // Success is only reached after the receipt has been sent and the document status has
            // been saved.
            result.IsSuccess = true;
            result.Document = serverResponse.Data;
            result.CashTransaction = cashTransaction;

            #endregion Create cash transaction model

            return result;
        }

        /// <summary>
        /// The register is chosen in this order: the document's own register, then the user's
        /// default, then the company's default, then the only register left. Any of these is used
        /// only if it is among the registers valid on validityDate. Otherwise the picker dialog
        /// decides.
        /// </summary>
        private async Task<CashRegisterSelectionResult> DetermineCashRegister(
            TDocument document,
            DateTime validityDate)
        {
            // The list is materialized because it is searched up to three times and counted.
            var cashRegisters = GetCashRegisters(validityDate)
                                                .ToList();

            // With no valid registers the result is a non-cancelled selection of null, so payment
            // goes on without a register.
            if (!cashRegisters.Any())
                return CashRegisterSelectionResult.Selected(null);

            if (document.CashRegisterGuid.HasValue)
            {
                var docCashRegister =
                    cashRegisters.FirstOrDefault(x => x.Guid == document.CashRegisterGuid.Value);

                if (docCashRegister != null)
                {
                    return CashRegisterSelectionResult.Selected(docCashRegister.Guid);
                }
            }

            // A missing session user or a user without a default is skipped without error. The
            // company check below works the same way.
            if (!(App.Session.UserInfo is null) && App.Session.UserInfo.DefaultCashRegisterGuid.HasValue)
            {
                var docCashRegister =
                    cashRegisters.FirstOrDefault(x => x.Guid == App.Session.UserInfo.DefaultCashRegisterGuid.Value);

                if (docCashRegister != null)
                {
                    return CashRegisterSelectionResult.Selected(docCashRegister.Guid);
                }
            }

            if (!(App.Session.Company is null) && App.Session.Company.DefaultCashRegisterGuid.HasValue)
            {
                var docCashRegister =
                    cashRegisters.FirstOrDefault(x => x.Guid == App.Session.Company.DefaultCashRegisterGuid.Value);

                if (docCashRegister != null)
                {
                    return CashRegisterSelectionResult.Selected(docCashRegister.Guid);
                }
            }

            // A single remaining register is picked without asking the user.
            if (cashRegisters.Count == 1)
            {
                var cashRegister = cashRegisters.First();
                return CashRegisterSelectionResult.Selected(cashRegister.Guid);
            }

            var pickCashRegisterDialogArgs = new PickCashRegisterDialogArgs { Date = validityDate };

            var dialogResult = await Mvx.IoCProvider.Resolve<IPickCashRegisterDialogService>()
                                        .ShowDialog(pickCashRegisterDialogArgs);

            // A dialog that returns false means the user cancelled. A confirmed dialog may still
            // return a null id, which the caller treats as having no valid register.
            return new CashRegisterSelectionResult(!dialogResult, pickCashRegisterDialogArgs.SelectedCashRegisterId);
        }

        /// <summary>
        /// Keeps only the session registers that FilterValidWithNoCurrency accepts for the given
        /// date.
        /// </summary>
        private System.Collections.Generic.IEnumerable<CashRegister> GetCashRegisters(DateTime validityDate)
        {
            return App.Session.CashRegisters.FilterValidWithNoCurrency(validityDate);
        }

        /// <summary>
        /// Sends the cash transaction to the API.
        /// </summary>
        /// <returns></returns>
        async Task<ApiResponse<ReceiptCashTransaction>> SendToApi(ReceiptCashTransaction cashTransaction,
            ReceiptCashTransactionNumericalSerie ns, int counter)
        {
            // The counter counts the sends. Only a duplicate document number is sent again,
            // under the series' next number.
            var cashResponse = await SyncManager.Instance.SyncSendItem(cashTransaction);

            // Only the duplicate-number error is retried. Success and any other error are returned
            // unchanged to the caller.
            if (!cashResponse.IsSuccess)
            {
                if (cashResponse.ApiErrorCode == ErrorCode.DocumentDocumentNumberExists)
                {
                    var dataFactory = new ReceiptCashTransactionFactory();
                    // The receipt takes the series' next number before the series is advanced, and
                    // then the send repeats with that number.
                    cashTransaction.DocumentNumber = ns.GetNextDocumentNumber();

                    await dataFactory.IncreaseNumericalSerie(ns, System.Threading.CancellationToken.None);

                    return await SendToApi(cashTransaction, ns, counter + 1);
                }
                else
                {
                    return cashResponse;
                }
            }
            else
            {
                return cashResponse;
            }
        }

        #endregion Private methods

        #region Private helper classes

        /// <summary>
        /// Carries the outcome of the register choice. A null id with IsCancelled false means no
        /// register is used.
        /// </summary>
        class CashRegisterSelectionResult
        {
            /// <summary>
            /// Builds a non-cancelled result for the given id, which may be null.
            /// </summary>
            public static CashRegisterSelectionResult Selected(Guid? cashRegisterId)
            {
                return new CashRegisterSelectionResult(false, cashRegisterId);
            }

            public bool IsCancelled { get; private set; }

            public Guid? SelectedCashRegisterId { get; private set; }

            public CashRegisterSelectionResult(bool isCancelled, Guid? selectedCashRegisterId)
            {
                IsCancelled = isCancelled;
                SelectedCashRegisterId = selectedCashRegisterId;
            }
        }

        #endregion Private helper classes
    }
}
