/*
 * Pays a document in cash by creating a receipt cash transaction on the server that liquidates all
 * or part of the document's total with VAT. LiquidateDocumentWithCashTransaction is the entry
 * point. It works out the amount, by dialog or from the unpaid remainder, then picks a cash
 * register through DetermineCashRegister and hands off to PayDocumentWithCashTransaction. That
 * method syncs the document, refreshes its server copy and liquidations, numbers and builds the
 * receipt, and sends it through SendToApi. Every path returns a result object with a message or
 * error code instead of throwing. Connectivity is checked before and after the user dialogs,
 * because those can take any amount of time.
 */
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.NumericalSeries.Clients;
using Pohoda.Core.Api.SyncableEntities.Documents.CashTransactions;
using Pohoda.Core.Api.SyncableEntities.Documents.Liquidations;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Extensions;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.DataTypes;
using Pohoda.Core.EntityService;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.EntityService.Services.NumericalSeries;
using Pohoda.Core.Eet;
using Pohoda.Core.Eet.Calculation.Services;
using Pohoda.Core.Extensions;
using Pohoda.Core.Helpers;
using Pohoda.Core.Services.Calculations.CalculationProviders;
using Pohoda.Core.Services.Calculations.Documents;
using Pohoda.Core.Services.Dialogs;
using Plugin.Connectivity;
using Velsara.Common.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using System.Threading.Tasks;

namespace Pohoda.Core.Services
{
    /// <summary>
    /// Generic over the document type, its item type and its liquidation type, so one flow serves
    /// any document that can carry liquidations. The constraints require parameterless constructors
    /// for all three.
    /// </summary>
    public class DocumentLiquidationService<TDocument, TDocumentItem, TLiquidation>
        where TDocument : DocumentWithLiquidations<TDocumentItem, TLiquidation>, new()
        where TDocumentItem : DocumentItem, new()
        where TLiquidation : Liquidation<TLiquidation>, new()
    {
        /// <summary>
        /// Optional; it is used only through a null-conditional call, so leaving it unset just
        /// skips the loading indicator.
        /// </summary>
        public ViewModelProgressIndicatorHandler ProgressHandler { get; set; }

        public IMvxMessenger Messenger { get; set; }

        /// <summary>
        /// The messenger is resolved from the MvvmCross IoC container at construction, so the
        /// container must already be set up when this service is created.
        /// </summary>
        public DocumentLiquidationService()
        {
            Messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
        }

        /// <summary>
        /// Runs the whole interactive payment. Returns early with IsCancelled set when the user
        /// dismisses a dialog, and with only a Message when connectivity or cash register checks
        /// fail. Otherwise it returns whatever PayDocumentWithCashTransaction produces.
        /// </summary>
        public async Task<DocumentCashTransactionLiquidationResult<TDocument, TDocumentItem, TLiquidation>> LiquidateDocumentWithCashTransaction(TDocument document)
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                return new DocumentCashTransactionLiquidationResult<TDocument, TDocumentItem, TLiquidation>
                {
                    IsSuccess = false,
                    Message = SharedStrings.PayWithCashTransactionNoInternetConnection
                };
            }

            // The grid row gives the unpaid remainder, which is the document's total with VAT
            // minus the liquidations already stored locally in home currency.
            var liquidatedDocument = await CreateLiquidatedDocumentGridRow(document);

            decimal liquidatedAmount;
            // An advance invoice is paid for what is left of its total with VAT after earlier
            // payments, so no amount dialog is shown.
            if (document is AdvanceInvoice)
            {
                liquidatedAmount = liquidatedDocument.RestToPay;
            }
            else
            {
                var enterAmountDialog = Mvx.IoCProvider.Resolve<IEnterDocumentLiquidatedAmountDialogService>();
                // The dialog receives the row with RestToPay cleared to zero. AmountToPay and
                // RestToPayWithoutCurrentLiquidations still hold the unpaid remainder computed
                // above.
                liquidatedDocument.RestToPay = decimal.Zero;
                var enterAmountArgs = new EnterDocumentLiquidatedAmountDialogArgs
                {
                    LiquidatedDocument = liquidatedDocument
                };

                bool doLiquidate = await enterAmountDialog.ShowDialog(enterAmountArgs);
                // The payment goes ahead only if the dialog was confirmed and an amount was
                // entered; a confirmed dialog with no amount counts as a cancel.
                if (!(doLiquidate && enterAmountArgs.LiquidatedAmount.HasValue))
                {
                    return new DocumentCashTransactionLiquidationResult<TDocument, TDocumentItem, TLiquidation>
                    {
                        IsSuccess = false,
                        IsCancelled = true
                    };
                }

                liquidatedAmount = enterAmountArgs.LiquidatedAmount.Value;
            }

            // DateTime.Today is the device's local date; SpecifyKind only relabels it as UTC and
            // keeps the same clock value, midnight of today. The same date is used to filter cash
            // registers, to pick the numerical series and to stamp the receipt.
            var validityDate = DateTime.SpecifyKind(DateTime.Today, DateTimeKind.Utc);
            var cashRegisterSelectionResult = await DetermineCashRegister(document, validityDate);
            if (cashRegisterSelectionResult.IsCancelled)
            {
                return new DocumentCashTransactionLiquidationResult<TDocument, TDocumentItem, TLiquidation>
                {
                    IsSuccess = false,
                    IsCancelled = true
                };
            }

            // Checked again because the amount and cash register dialogs were awaited in between
            // and the connection may have dropped.
            if (!CrossConnectivity.Current.IsConnected)
            {
                return new DocumentCashTransactionLiquidationResult<TDocument, TDocumentItem, TLiquidation>
                {
                    IsSuccess = false,
                    Message = SharedStrings.PayWithCashTransactionNoInternetConnection
                };
            }

            // No register chosen is accepted only when the session has no cash registers at all.
            // If the session has registers but none passed the validity filter, or the picker was
            // confirmed without a selection, the payment is refused.
            if (!cashRegisterSelectionResult.SelectedCashRegisterId.HasValue && App.Session.CashRegisters.Any())
            {
                return new DocumentCashTransactionLiquidationResult<TDocument, TDocumentItem, TLiquidation>
                {
                    IsSuccess = false,
                    Message = SharedStrings.PayWithCashTransactionNoValidCashRegister
                };
            }

            ProgressHandler?.Show(SharedStrings.PayDocumentCashTransactionLoading);
            return await PayDocumentWithCashTransaction(document, liquidatedAmount, validityDate,
                cashRegisterSelectionResult.SelectedCashRegisterId);
        }

        /// <summary>
        /// Loads the document by id and returns null when it is not found locally, so callers must
        /// handle a null row.
        /// </summary>
        public async Task<LiquidatedDocumentGridRow> CreateLiquidatedDocumentGridRow(Guid documentId)
        {
            var document = await Mvx.IoCProvider.Resolve<IDocumentService<TDocument>>()
                .GetEntityAsync(documentId);

            if (document == null)
            {
                return null;
            }

            return await CreateLiquidatedDocumentGridRow(document);
        }

        /// <summary>
        /// Reads the stored liquidation sums for the document and derives the amounts from them.
        /// Example: a total with VAT of 1,000 and 300 already liquidated in home currency gives
        /// AmountPaid 300, and RestToPay, RestToPayWithoutCurrentLiquidations and AmountToPay all
        /// 700. The row always starts as unpaid and selected, whatever the real status.
        /// </summary>
        public async Task<LiquidatedDocumentGridRow> CreateLiquidatedDocumentGridRow(TDocument document)
        {
            var amountPaid = await Mvx.IoCProvider.Resolve<IDocumentLiquidationService<TLiquidation>>().GetDocumentLiquidationSumsAsync(document.Guid);
            return new LiquidatedDocumentGridRow
            {
                Guid = document.Guid,
                DocumentNumber = document.DocumentNumber,
                InvoiceType = document.DocumentType,
                Date = document.Date,
                CompanyName = document.CompanyName,
                Name = document.Name,
                TotalPriceWithVAT = document.TotalPriceWithVAT,
                AmountPaid = amountPaid.LiquidatedAmountInHomeCurrency,
                RestToPay = document.TotalPriceWithVAT - amountPaid.LiquidatedAmountInHomeCurrency,
                RestToPayWithoutCurrentLiquidations = document.TotalPriceWithVAT - amountPaid.LiquidatedAmountInHomeCurrency,
                BusinessPartnerGuid = document.BusinessPartnerGuid,
                AmountToPay = document.TotalPriceWithVAT - amountPaid.LiquidatedAmountInHomeCurrency,
                DateDue = document.DateDue,
                PaymentStatus = (int)DocumentPaymentStatus.Unpaid,
                IsSelected = true,
            };
        }

        /// <summary>
        /// The order matters. The document must exist on the server before its state can be
        /// checked, its server state must be checked before a receipt is numbered, and the receipt
        /// must be stored locally before it is sent, so that a failed send can remove it. Each
        /// failure returns at once with the error code and message of the step that failed.
        /// </summary>
        private async Task<DocumentCashTransactionLiquidationResult<TDocument, TDocumentItem, TLiquidation>> PayDocumentWithCashTransaction(
            TDocument document, decimal amount, DateTime date, Guid? cashRegisterGuid = null)
        {
            var result = new DocumentCashTransactionLiquidationResult<TDocument, TDocumentItem, TLiquidation>();

            //document is not synced - sync it and refresh the item
            if (document.IsNotSynced)
            {
                // Sending needs the items, so a document loaded without them is reloaded with its
                // items first.
                if (document.Items == null)
                {
                    document = await Mvx.IoCProvider.Resolve<IDocumentService<TDocument>>().GetDocumentWithItemsAsync(document.Guid);
                }

                // Marks the document as changed before the send so the sync manager treats it as
                // an item to upload.
                document.Changed();
                var response = await SyncManager.GetInstance().SyncSendItem(document);
                if (response != null && response.IsSuccess)
                {
                    // From here on the server's copy replaces the local object, including for the
                    // total comparison further down.
                    document = response.Data;
                    document.SyncStatus = ItemSyncStatus.OK;
                    await Mvx.IoCProvider.Resolve<IDocumentService<TDocument>>().InsertOrUpdateEntityAfterSendingToApiAsync(document);
                }
                else
                {
                    result.ErrorCode = ErrorCode.Unknow;
                    result.Message = SharedStrings.PaidInvoiceCanNotBeSynchronized;
                    return result;
                }
            }

            //check whether the document is already liquidated
            var serverResponse = await SyncManager.GetInstance().DownloadEntityFromApi<TDocument>(document.Guid);

            if (!serverResponse.IsSuccess)
            {
                result.ErrorCode = serverResponse.ApiErrorCode;
                result.Message = serverResponse.ErrorMessage;
                return result;
            }

            // The downloaded copy is stamped as synced now and saved locally before anything else
            // uses it.
            serverResponse.Data.SetSyncDate(DateTimeOffset.UtcNow);
            serverResponse.Data.SyncStatus = ItemSyncStatus.OK;
            await Mvx.IoCProvider.Resolve<IDocumentService<TDocument>>()
                .InsertOrUpdateEntitiesDownloadedFromApiAsync(Enumerables.Create(new[] { serverResponse.Data }));

            var documentLiquidationService = Mvx.IoCProvider.Resolve<IDocumentLiquidationService<TLiquidation>>();

            var liquidationListResponse = await
                Mvx.IoCProvider.Resolve<IDocumentLiquidationApiClient<TLiquidation>>().GetDocumentLiquidationListByDocumentGuid(serverResponse.Data.Guid);

            // When the list cannot be downloaded, the already-paid check is skipped and the flow
            // carries on with whatever liquidations are stored locally.
            if (liquidationListResponse.IsSuccess)
            {
                // Local liquidations are deleted and then replaced by the server list, so that
                // records removed on the server do not linger locally.
                var oldLiquidations = await documentLiquidationService.GetDocumentLiquidationsAsync(serverResponse.Data.Guid);
                await documentLiquidationService.DeleteEntitiesAsync(oldLiquidations);

                foreach (var liquidation in liquidationListResponse.Data)
                {
                    liquidation.SyncStatus = ItemSyncStatus.OK;
                }
                await documentLiquidationService.InsertOrUpdateEntitiesAsync(liquidationListResponse.Data);

                var actualLiquidationSum = liquidationListResponse.Data.Sum(x => x.Amount);
                // Needs an exact match. Example: 400 + 600 against a total of 1,000 marks the
                // document with Zaplacena and stops with InvoiceIsAlreadyPaid. A sum of 700, or
                // one above the total, lets the payment continue.
                if (actualLiquidationSum == serverResponse.Data.TotalPriceWithVAT)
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

            // Compares the total the user saw with the server's total. If the document was changed
            // elsewhere, the amount chosen earlier may no longer fit, so the payment stops and
            // returns the server copy.
            if (document.TotalPriceWithVAT != serverResponse.Data.TotalPriceWithVAT)
            {
                result.ErrorCode = ErrorCode.NotValidLiquidationAmount;
                result.Document = serverResponse.Data;
                result.Message = SharedStrings.LiquidationTotalAmountChanged;
                return result;
            }

            //get numerical series for cash transaction
            var nsResponse = await Mvx.IoCProvider.Resolve<INumericalSeriesApiClient<CashTransactionNumericalSerie>>().GetNumericalSeries(
                InvoiceTypeEnum.IssuedCashTransaction, date, cashRegisterGuid);

            if (!nsResponse.IsSuccess)
            {
                result.ErrorCode = nsResponse.ApiErrorCode;
                result.Message = nsResponse.ErrorMessage;
                result.Document = serverResponse.Data;
                return result;
            }

            await Mvx.IoCProvider.Resolve<CashTransactionNumericalSeriesService>()
                .InsertOrUpdateEntityAsync(nsResponse.Data);
            var ns = nsResponse.Data;

            // Built as a paid receipt with an empty Guid, an empty item list and a zero
            // AmountToPay, dated on the payment date and filled with the partner and address data
            // of the server copy. Its content comes from the server once the liquidation is added.
            // The text falls back to a default when the company has no blank-free cash register
            // text.
            var cashTransaction = new CashTransaction
            {
                Guid = Guid.Empty,
                Items = new List<CashTransactionItem>(),
                CreatedDate = DateTimeOffset.UtcNow,
                DatePayment = date,
                DateTax = date,
                Document = string.Empty,
                Number = string.Empty,
                TransactionType = TransactionTypeEnum.Receipt,
                AmountToPay = decimal.Zero,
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
                Text = string.IsNullOrWhiteSpace(App.Session.Company.CashRegisterText) ? SharedStrings.DefaultCashTransactionText : App.Session.Company.CashRegisterText,
                Zaplacena = true,
                ZIP = serverResponse.Data.ZIP,
                CurrencyGuid = serverResponse.Data.CurrencyGuid,
                IsDocumentSynchronizationToPhEnabled = App.Session.Company.IsDocumentSynchronizationToPhEnabled
            };

            // A calculation service is created for this receipt. It sets the VAT calculation
            // method here and the rounding info later, before the receipt goes to the server.
            var documentCalculationService = DocumentCalculationServiceProvider.Instance.CreateDocumentCalculationService<CashTransaction, CashTransactionItem>(cashTransaction);
            documentCalculationService.SetVatCalculationMethodForDocument(cashTransaction);
            cashTransaction.InitializeDocumentEetStatusWhenNotSent();

            var validationResults = new List<ValidationResult>();
            // The receipt is validated with all properties checked. It goes ahead despite failures
            // only when there is exactly one result and that result names Items, which can be
            // expected since the item list is still empty. Any other failure stops the flow with
            // the first error message.
            if (!Validator.TryValidateObject(cashTransaction, new ValidationContext(cashTransaction), validationResults, true))
            {
                if (validationResults.Count > 1 ||
                    !validationResults.Any(x => x.MemberNames.Any(y => y.Equals("Items"))))
                {
                    result.Message = validationResults.First().ErrorMessage;
                    return result;
                }
            }

            // Names the one document being paid and the amount chosen earlier, either the dialog
            // amount or the advance invoice remainder.
            var documentInfos = new List<LiquidatedDocumentInfo>
            {
                new LiquidatedDocumentInfo
                {
                    Guid = serverResponse.Data.Guid,
                    Amount = amount,
                    InvoiceType = serverResponse.Data.DocumentType
                }
            };

            documentCalculationService.SetRoundingInfo(cashTransaction, null);

            // The server adds the liquidation to the draft receipt and returns the filled receipt,
            // which replaces the local object. On failure nothing has been stored locally yet, so
            // nothing needs cleaning up.
            var cashResponse = await
                Mvx.IoCProvider.Resolve<CashTransactionApiClient>().AddDocumentLiquidationsIntoCashTransactionConcept(cashTransaction, documentInfos);

            if (!cashResponse.IsSuccess)
            {
                result.ErrorCode = cashResponse.ApiErrorCode;
                result.Message = cashResponse.ErrorMessage;
                return result;
            }

            cashTransaction = cashResponse.Data;

            var numerationFactory = new CashTransactionFactory();
            // The receipt is inserted as a new record under its numerical series. Document
            // checking is turned off only until the using block disposes the returned scope.
            using (numerationFactory.ExecuteWithDocumentCheckingSuppressed())
            {
                await numerationFactory.InsertNewRecord<CashTransactionNumericalSerie>(cashTransaction);
            }

            // Starts with a retry count of zero; SendToApi moves to the next number whenever the
            // server reports the number as taken.
            var sendResponse = await SendToApi(cashTransaction, ns, 0);
            if (!sendResponse.IsSuccess)
            {
                result.ErrorCode = sendResponse.ApiErrorCode;
                result.Message = sendResponse.ErrorMessage;
                // Deletes the receipt inserted locally above, so a failed send leaves no local
                // receipt without a server copy.
                await Mvx.IoCProvider.Resolve<CashTransactionService>().DeleteEntityAsync(cashTransaction);
                return result;
            }

            cashTransaction = sendResponse.Data;
            cashTransaction.SyncStatus = ItemSyncStatus.OK;
            // A receipt waiting for EET is changed to DoNotSend when none of its liquidated
            // documents is kept by RetainLiquidatedDocumentsSentToEet.
            if (cashTransaction.EetStatus == DocumentEetStatusEnum.Waiting)
            {
                var liquidatedDocuments = await Mvx.IoCProvider.Resolve<CashTransactionService>().LoadLiquidatedDocumentsAsync(cashTransaction);
                if (!Mvx.IoCProvider.Resolve<CashTransactionEetCalculationService>().RetainLiquidatedDocumentsSentToEet(liquidatedDocuments).Any())
                {
                    cashTransaction.EetStatus = DocumentEetStatusEnum.DoNotSend;
                }
            }

            await Mvx.IoCProvider.Resolve<CashTransactionService>().InsertOrUpdateEntityAfterSendingToApiAsync(cashTransaction);

            // The document's liquidations are downloaded again so the local records include the
            // one the new receipt created. When this download fails, the older local list stays.
            liquidationListResponse = await
                Mvx.IoCProvider.Resolve<IDocumentLiquidationApiClient<TLiquidation>>().GetDocumentLiquidationListByDocumentGuid(serverResponse.Data.Guid);

            if (liquidationListResponse.IsSuccess)
            {
                var oldLiquidations = await documentLiquidationService.GetDocumentLiquidationsAsync(serverResponse.Data.Guid);
                await documentLiquidationService.DeleteEntitiesAsync(oldLiquidations);

                foreach (var liquidation in liquidationListResponse.Data)
                {
                    liquidation.SyncStatus = ItemSyncStatus.OK;
                }
                await documentLiquidationService.InsertOrUpdateEntitiesAsync(liquidationListResponse.Data);
            }

            var documentWithLiquidationService = Mvx.IoCProvider.Resolve<IDocumentWithLiquidationService<TDocument, TLiquidation>>();

            // The payment status of the server copy is computed from the refreshed liquidations
            // before it is saved. The result returns this copy together with the sent receipt.
            await documentWithLiquidationService.ComputeDocumentLiquidationStatusAsync(serverResponse.Data);
            await documentWithLiquidationService.InsertOrUpdateEntityDownloadedFromApiAsync(serverResponse.Data);

            result.IsSuccess = true;
            result.Document = serverResponse.Data;
            result.CashTransaction = cashTransaction;
            return result;
        }

        /// <summary>
        /// Tries the candidates in a fixed order and accepts each only if it is among the registers
        /// valid on the date: the document's own register, the user's default, then the company's
        /// default. Example: with A and B valid, a document register C that is not valid and a user
        /// default B, the result is B. With no valid registers it returns a non-cancelled selection
        /// with no id.
        /// </summary>
        private async Task<CashRegisterSelectionResult> DetermineCashRegister(TDocument document, DateTime validityDate)
        {
            var validCashRegisters = GetCashRegisters(validityDate).ToList();
            if (!validCashRegisters.Any())
            {
                return CashRegisterSelectionResult.Selected(null);
            }

            if (document.CashRegisterGuid != null)
            {
                var validCashRegister = validCashRegisters.FirstOrDefault(x => x.Guid == document.CashRegisterGuid.Value);
                if (validCashRegister != null)
                {
                    return CashRegisterSelectionResult.Selected(validCashRegister.Guid);
                }
            }

            if (App.Session.UserInfo != null && App.Session.UserInfo.DefaultCashRegisterGuid != null)
            {
                var validCashRegister = validCashRegisters.FirstOrDefault(x => x.Guid == App.Session.UserInfo.DefaultCashRegisterGuid.Value);
                if (validCashRegister != null)
                {
                    return CashRegisterSelectionResult.Selected(validCashRegister.Guid);
                }
            }

            if (App.Session.Company != null && App.Session.Company.DefaultCashRegisterGuid != null)
            {
                var validCashRegister = validCashRegisters.FirstOrDefault(x => x.Guid == App.Session.Company.DefaultCashRegisterGuid.Value);
                if (validCashRegister != null)
                {
                    return CashRegisterSelectionResult.Selected(validCashRegister.Guid);
                }
            }

            // With a single valid register and no matching default, that register is used without
            // asking.
            if (validCashRegisters.Count == 1)
            {
                return CashRegisterSelectionResult.Selected(validCashRegisters.First().Guid);
            }

            //user has multiple valid cash registers and has not selected which one to use
            var pickCashRegisterDialog = Mvx.IoCProvider.Resolve<IPickCashRegisterDialogService>();
            var args = new PickCashRegisterDialogArgs { Date = validityDate };

            // Cancelled means the picker dialog was dismissed. A confirmed dialog passes on
            // whatever id it left in the args, which can be null.
            return new CashRegisterSelectionResult(
                isCancelled: !await pickCashRegisterDialog.ShowDialog(args),
                selectedCashRegisterId: args.SelectedCashRegisterId);
        }

        private IEnumerable<CashRegister> GetCashRegisters(DateTime validityDate)
        {
            // Filters the session's cash registers for the given date with
            // FilterValidWithNoCurrency. DetermineCashRegister calls this once and works on the
            // list.
            return App.Session.CashRegisters.FilterValidWithNoCurrency(validityDate);
        }

        /// <summary>
        /// Setters are private, so a selection cannot change after it is created.
        /// </summary>
        private class CashRegisterSelectionResult
        {
            public bool IsCancelled { get; private set; }

            public Guid? SelectedCashRegisterId { get; private set; }

            public CashRegisterSelectionResult(bool isCancelled, Guid? selectedCashRegisterId)
            {
                IsCancelled = isCancelled;
                SelectedCashRegisterId = selectedCashRegisterId;
            }

            /// <summary>
            /// Factory for a non-cancelled selection; the id may be null to mean that no register
            /// is used.
            /// </summary>
            public static CashRegisterSelectionResult Selected(Guid? cashRegisterId)
            {
                return new CashRegisterSelectionResult(false, cashRegisterId);
            }
        }

        /// <summary>
        /// Any error other than a taken number, and any success, is returned unchanged to the
        /// caller.
        /// </summary>
        private async Task<ApiResponse<CashTransaction>> SendToApi(CashTransaction cashTransaction, CashTransactionNumericalSerie ns, int counter)
        {
            var cashResponse = await SyncManager.GetInstance().SyncSendItem(cashTransaction);
            if (!cashResponse.IsSuccess)
            {
                // When the number is already taken, the receipt gets the next number, the series
                // is advanced and the receipt is sent again.
                if (cashResponse.ApiErrorCode == ErrorCode.DocumentDocumentNumberExists)
                {
                    var numerationFactory = new CashTransactionFactory();
                    // The number is taken from the series before the series is advanced, so the
                    // resend uses the number that follows the one the server rejected.
                    cashTransaction.DocumentNumber = ns.GetNextDocumentNumber();
                    await numerationFactory.IncreaseNumericalSerie(ns);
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
    }
}
