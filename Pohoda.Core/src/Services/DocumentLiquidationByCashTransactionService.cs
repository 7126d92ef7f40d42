/*
 * Pays a document that has liquidations by creating a cash transaction for it and sending that
 * transaction to the API. LiquidateDocumentWithCashTransaction checks the connection, builds a
 * grid row with the paid and remaining amounts, picks the amount to pay and a cash register, then
 * calls PayDocumentWithCashTransaction. That method first makes sure the document exists on the
 * server and downloads it again. It stops early if the document is already fully paid or its total
 * has changed. Otherwise it numbers, validates and liquidates the new transaction, stores it
 * locally, sends it through SendToApi and then refreshes the liquidations and the document's
 * payment status. Services come from the MvvmCross IoC container on each call, and session data
 * such as the company, the user and the cash registers comes from App.Session.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Connectivity;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Extensions;
using Pohoda.Core.DataModels.Interfaces;
using DocumentTypeEnum = Velsara.Common.Constants.Enums.DocumentTypeEnum;
using IDocumentWithLiquidations = Pohoda.Core.DataModels.Interfaces.IDocumentWithLiquidations;
using Pohoda.Core.EntityService;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Extensions;
using Pohoda.Core.Helpers;
using Pohoda.Core.Messenger;
using Pohoda.Core.Services.Dialogs;
using Pohoda.Core.Api.SyncableEntities.Documents.CashTransactions;
using Pohoda.Core.Api.SyncableEntities.Documents.Liquidations;
using Pohoda.Core.Api.NumericalSeries.Clients;
using Pohoda.Core.Api.Core;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using Pohoda.Core.Services.Calculations.CalculationProviders;
using Pohoda.Core.Services.Calculations.Documents;

namespace Pohoda.Core.Services
{
    /// <summary>
    /// Generic over the document being paid, its liquidation records, and the cash transaction with
    /// its item and numerical series types. The transaction is created as a receipt only when
    /// TCashTransaction is exactly ReceiptCashTransaction; any other type produces an issue
    /// transaction.
    /// </summary>
    public class DocumentLiquidationByCashTransactionService<TDocument, TLiquidation, TCashTransaction, TCashTransactionItem,
            TCashTransactionNumericalSerie> : IDocumentLiquidationByCashTransactionService<TDocument>
        where TDocument : class, IDocumentWithLiquidations, new()
        where TLiquidation : class, ILiquidation, ISyncableEntity, new()
        where TCashTransaction : CashTransaction<TCashTransactionItem>, new()
        where TCashTransactionItem : Pohoda.Core.DataModels.DocumentItems.CashTransactionItem, new()
        where TCashTransactionNumericalSerie : NumericalSeriesBase, Pohoda.Core.DataModels.NumericalSeries.ICashTransactionNumericalSerie, new()
    {
        /// <summary>
        /// Optional progress indicator; it may be null and is shown only just before the payment
        /// step starts.
        /// </summary>
        public ViewModelProgressIndicatorHandler ProgressHandler { get; set; }

        /// <summary>
        /// Set in the constructor from the IoC container and used to publish cash transaction
        /// change messages.
        /// </summary>
        public IMvxMessenger Messenger { get; set; }

        public DocumentLiquidationByCashTransactionService()
        {
            Messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
        }

        /// <summary>
        /// The result tells three outcomes apart: success, a failure with a Message (and often an
        /// ErrorCode), or a cancellation with IsCancelled true, raised when the user dismisses a
        /// dialog.
        /// </summary>
        public async Task<DocumentCashTransactionLiquidationResult<TDocument>> LiquidateDocumentWithCashTransaction(
            TDocument document)
        {
            // Checked before any dialog opens, so the user is never asked for an amount while
            // offline.
            if (!CrossConnectivity.Current.IsConnected)
            {
                return new DocumentCashTransactionLiquidationResult<TDocument>
                {
                    IsSuccess = false,
                    Message = SharedStrings.PayWithCashTransactionNoInternetConnection
                };
            }

            // The row carries the remainder that is used as the amount when no prompt is shown.
            LiquidatedDocumentGridRow liquidatedDocument = await CreateLiquidatedDocumentGridRow(document);

            decimal liquidatedAmount;
            // Advance invoices and corrective documents are settled for the computed remainder,
            // without a prompt. All other types ask the user, and closing the dialog or leaving the
            // amount empty counts as cancellation.
            if (document.DocumentType.In(DocumentTypeEnum.AdvanceInvoice))
            {
                liquidatedAmount = liquidatedDocument.RestToPay;
            }
            else if (document.DocumentType.IsAnyIssuedInvoiceCorrectiveDocumentType())
            {
                liquidatedAmount = liquidatedDocument.RestToPay;
            }
            else
            {
                var dialogService = Mvx.IoCProvider.Resolve<IEnterDocumentLiquidatedAmountDialogService>();
                // The row goes to the dialog with RestToPay zeroed, while
                // RestToPayWithoutCurrentLiquidations and AmountToPay still hold the computed
                // remainder.
                liquidatedDocument.RestToPay = 0;
                var enterAmountArgs = new EnterDocumentLiquidatedAmountDialogArgs()
                {
                    LiquidatedDocument = liquidatedDocument
                };
                // A dialog result of false and a missing amount are both treated as cancellation,
                // not as an error.
                if (!await dialogService.ShowDialog(enterAmountArgs) || !enterAmountArgs.LiquidatedAmount.HasValue)
                {
                    return new DocumentCashTransactionLiquidationResult<TDocument>
                    {
                        IsSuccess = false,
                        IsCancelled = true
                    };
                }

                liquidatedAmount = enterAmountArgs.LiquidatedAmount.Value;
            }

            // Takes the local calendar date and only labels its Kind as UTC, without converting
            // it. This date is used to check cash register validity, to look up the numerical
            // series and for every date on the new transaction.
            DateTime today = DateTime.SpecifyKind(DateTime.Today, DateTimeKind.Utc);
            // The selected register id may be null; this happens when no valid cash register
            // exists.
            var cashRegisterResult = await DetermineCashRegister(document, today);
            if (cashRegisterResult.IsCancelled)
            {
                return new DocumentCashTransactionLiquidationResult<TDocument>
                {
                    IsSuccess = false,
                    IsCancelled = true
                };
            }

            // Checked again because choosing a cash register may involve a dialog that takes time,
            // and the steps after this all need the network.
            if (!CrossConnectivity.Current.IsConnected)
            {
                return new DocumentCashTransactionLiquidationResult<TDocument>
                {
                    IsSuccess = false,
                    Message = SharedStrings.PayWithCashTransactionNoInternetConnection
                };
            }

            ProgressHandler?.Show(SharedStrings.PayDocumentCashTransactionLoading);
            return await PayDocumentWithCashTransaction(document, liquidatedAmount, today,
                cashRegisterResult.SelectedCashRegisterId);
        }

        /// <summary>
        /// Returns null when no document with that Guid exists locally; otherwise it uses the same
        /// computation as the overload that takes a document.
        /// </summary>
        public async Task<LiquidatedDocumentGridRow> CreateLiquidatedDocumentGridRow(Guid documentId)
        {
            TDocument doc = await Mvx.IoCProvider.Resolve<IDocumentService<TDocument>>()
                .GetEntityAsync(documentId);
            if (doc is null)
            {
                return null;
            }

            return await CreateLiquidatedDocumentGridRow(doc);
        }
        /// <summary>
        /// Amounts come from the home-currency liquidation sum, and an advance invoice deduction is
        /// added back. For example, with a total of 1000, liquidations of 300 and a deduction of
        /// 200, AmountPaid is 100 and RestToPay, RestToPayWithoutCurrentLiquidations and
        /// AmountToPay are each 900. Documents without deduction support use 0. The row is always
        /// marked as selected and Unpaid.
        /// </summary>
        public async Task<LiquidatedDocumentGridRow> CreateLiquidatedDocumentGridRow(TDocument document)
            {
            var docLiquidationSums = await Mvx.IoCProvider
                .Resolve<IDocumentLiquidationService<TLiquidation>>().GetDocumentLiquidationSumsAsync(document.Guid);

            decimal advanceInvoiceDeduction = default;
            if (document is IAdvanceInvoiceDeductionPriceSupport deductionSupport)
            {
                advanceInvoiceDeduction = deductionSupport.AdvanceInvoiceDeduction;
            }

            return new LiquidatedDocumentGridRow()
            {
                Guid = document.Guid,
                DocumentNumber = document.DocumentNumber,
                DocumentType = document.DocumentType,
                Date = document.Date,
                CompanyName = document.CompanyName,
                Name = document.Name,
                TotalPriceWithVAT = document.TotalPriceWithVAT,
                AmountPaid = docLiquidationSums.LiquidatedAmountInHomeCurrency - advanceInvoiceDeduction,
                RestToPay = document.TotalPriceWithVAT - docLiquidationSums.LiquidatedAmountInHomeCurrency + advanceInvoiceDeduction,
                RestToPayWithoutCurrentLiquidations = document.TotalPriceWithVAT - docLiquidationSums.LiquidatedAmountInHomeCurrency + advanceInvoiceDeduction,
                BusinessPartnerGuid = document.BusinessPartnerGuid,
                AmountToPay = document.TotalPriceWithVAT - docLiquidationSums.LiquidatedAmountInHomeCurrency + advanceInvoiceDeduction,
                DateDue = document.DateDue,
                PaymentStatus = (int)DocumentPaymentStatus.Unpaid,
                IsSelected = true,
                VariableSymbol = document.SymVar
            };
        }

        /// <summary>
        /// Once the server copy has been downloaded, most exits put it in result.Document so the
        /// caller can show the current state. Only a full success sets IsSuccess.
        /// </summary>
        private async Task<DocumentCashTransactionLiquidationResult<TDocument>> PayDocumentWithCashTransaction(TDocument document,
            decimal amount, DateTime date, Guid? cashRegisterGuid = null)
        {
            var result = new DocumentCashTransactionLiquidationResult<TDocument>();
            var documentService = Mvx.IoCProvider.Resolve<IDocumentService<TDocument>>();

            // A document not yet synced has to exist on the server before it can be paid, so it is
            // sent first. Its items are loaded when missing so the whole document is sent. If
            // sending fails, nothing else is attempted.
            if (document.IsNotSynced)
            {
                if (document.Items == null)
                {
                    document = await documentService.GetDocumentWithItemsAsync(document.Guid);
                }

                document.Changed();
                var docResponse = await SyncManager.Instance.SyncSendItem(document);
                if (docResponse != null && docResponse.IsSuccess)
                {
                    document = docResponse.Data;
                    document.SyncStatus = ItemSyncStatus.OK;
                    await documentService.InsertOrUpdateEntityAfterSendingToApiAsync(document);
                }
                else
                {
                    result.ErrorCode = ErrorCode.Unknow;
                    result.Message = SharedStrings.PaidInvoiceCanNotBeSynchronized;
                    return result;
                }
            }

            // Downloaded in every case, so the paid and total checks below use the server's state
            // rather than the local copy.
            var serverResponse = await SyncManager.Instance.DownloadEntityFromApi<TDocument>(document.Guid);
            if (!serverResponse.IsSuccess)
            {
                result.ErrorCode = serverResponse.ApiErrorCode;
                result.Message = serverResponse.ErrorMessage;
                return result;
            }

            await documentService.InsertOrUpdateEntitiesDownloadedFromApiAsync(Enumerables.Create(serverResponse.Data));

            var dlService = Mvx.IoCProvider.Resolve<IDocumentLiquidationService<TLiquidation>>();
            var liquidationListResponse = await Mvx
                .IoCProvider.Resolve<IDocumentLiquidationApiClient<TLiquidation>>().GetDocumentLiquidationListByDocumentGuid(serverResponse.Data.Guid);

            // On success, the local liquidations are replaced by the server list. If the request
            // fails, the local ones are kept and the already-paid check is skipped.
            if (liquidationListResponse.IsSuccess)
            {
                var liquidations = await dlService.GetDocumentLiquidationsAsync(serverResponse.Data.Guid);
                await dlService.DeleteEntitiesAsync(liquidations);
                foreach (var item in liquidationListResponse.Data)
                {
                    item.SyncStatus = ItemSyncStatus.OK;
                }
                await dlService.InsertOrUpdateEntitiesAsync(liquidationListResponse.Data);
                // If the server liquidations already add up exactly to the total, for example 1000
                // plus 210 against a total of 1210, the document is stored as Zaplacena and the
                // method returns InvoiceIsAlreadyPaid without creating a transaction.
                if (liquidationListResponse.Data.Sum(x => x.Amount) == serverResponse.Data.TotalPriceWithVAT)
                {
                    serverResponse.Data.Zaplacena = true;
                    await documentService.InsertOrUpdateEntityAfterSendingToApiAsync(serverResponse.Data);

                    result.ErrorCode = ErrorCode.InvoiceIsAlreadyPaid;
                    result.Message = string.Format(SharedStrings.DocumentAlreadyPaid, document.DocumentNumber);
                    result.Document = serverResponse.Data;
                    return result;
                }
            }

            // The amount to pay was chosen from the document passed in. A different server total
            // means the document changed elsewhere, so the method stops with
            // NotValidLiquidationAmount.
            if (document.TotalPriceWithVAT != serverResponse.Data.TotalPriceWithVAT)
            {
                result.ErrorCode = ErrorCode.NotValidLiquidationAmount;
                result.Document = serverResponse.Data;
                result.Message = SharedStrings.LiquidationTotalAmountChanged;
                return result;
            }


            var ctService = Mvx.IoCProvider.Resolve<ICashTransactionService<TCashTransaction, TCashTransactionItem>>();
            // Starts with an empty Guid, empty number fields, no items and no amount to pay. The
            // partner, address and currency data are copied from the server copy of the document,
            // and all dates are set to the chosen day.
            var cashTransaction = new TCashTransaction()
            {
                Guid = Guid.Empty,
                Items = new List<TCashTransactionItem>(),
                CreatedDate = DateTimeOffset.UtcNow,
                DatePayment = date,
                DateTax = date,
                Document = string.Empty,
                Number = string.Empty,
                TransactionType = typeof(TCashTransaction) == typeof(ReceiptCashTransaction) ? TransactionTypeEnum.Receipt : TransactionTypeEnum.Issue,
                AmountToPay = default,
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
                PaymentType = "cash",
                Email = serverResponse.Data.Email,
                Fax = serverResponse.Data.Fax,
                IC = serverResponse.Data.IC,
                MobilePhone = serverResponse.Data.MobilePhone,
                Name = serverResponse.Data.Name,
                NumberOrder = serverResponse.Data.NumberOrder,
                Phone = serverResponse.Data.Phone,
                Street = serverResponse.Data.Street,
                Text = ctService.GetDocumentText(),
                Zaplacena = true,
                ZIP = serverResponse.Data.ZIP,
                CurrencyGuid = serverResponse.Data.CurrencyGuid,
                IsDocumentSynchronizationToPhEnabled = App.Session.Company.IsDocumentSynchronizationToPhEnabled
            };
            // The series is looked up by the transaction's document type, the date and the cash
            // register. It is stored locally, and the next number is then assigned to the
            // transaction.
            var nsClient = Mvx.IoCProvider.Resolve<INumericalSeriesApiClient<TCashTransactionNumericalSerie>>();
            var nsResponse = await nsClient.GetNumericalSeries(cashTransaction.DocumentType,
                date, cashRegisterGuid);
            if (!nsResponse.IsSuccess)
            {
                result.ErrorCode = nsResponse.ApiErrorCode;
                result.Message = nsResponse.ErrorMessage;
                result.Document = serverResponse.Data;
                return result;
            }

            await Mvx.IoCProvider.Resolve<INumericalSerieService<TCashTransactionNumericalSerie>>()
                .InsertOrUpdateEntityAsync(nsResponse.Data);
            var ns = nsResponse.Data;
            cashTransaction.DocumentNumber = ns.GetNextDocumentNumber();

            // The VAT calculation method is set before validation, and the rounding info is set
            // later, before the liquidations are added.
            var calculationService = DocumentCalculationServiceProvider.Instance
                .CreateDocumentCalculationService<TCashTransaction, TCashTransactionItem>(cashTransaction);

            calculationService.SetVatCalculationMethodForDocument(cashTransaction);
            var cashTransactionValidationResult = new List<ValidationResult>();
            // The transaction has no items yet, because the liquidation step adds them. A single
            // validation error on Items is therefore accepted. Any other error, or more than one
            // error, returns the first message.
            if (!Validator.TryValidateObject(
                    cashTransaction, new ValidationContext(cashTransaction), cashTransactionValidationResult, true))
            {
                if (cashTransactionValidationResult.Count > 1 ||
                    !cashTransactionValidationResult.Any(x => x.MemberNames.Any(y => y.Equals(nameof(cashTransaction.Items)))))
                {
                    result.Message = cashTransactionValidationResult.First().ErrorMessage;
                    return result;
                }
            }

            // Exactly one liquidated entry is created, for the server document, using the amount
            // chosen earlier.
            List<LiquidatedDocumentInfo> liquidatedDocuments = new List<LiquidatedDocumentInfo>()
            {
                new LiquidatedDocumentInfo()
                {
                    Guid = serverResponse.Data.Guid,
                    Amount = amount,
                    DocumentType = serverResponse.Data.DocumentType
                }
            };

            calculationService.SetRoundingInfo(cashTransaction);

            // On success, the returned transaction, which now includes the liquidation, replaces
            // the one built here.
            var resultLiquidations = await Mvx.IoCProvider.Resolve<IDocumentLiquidationsIntoCashTransaction<TCashTransaction>>()
                .AddDocumentLiquidationsIntoCashTransactionConcept(cashTransaction, liquidatedDocuments);

            if (!resultLiquidations.IsSuccess)
            {
                result.ErrorCode = resultLiquidations.ApiErrorCode;
                result.Message = resultLiquidations.ErrorMessage;
                return result;
            }

            cashTransaction = resultLiquidations.Data;

            var documentFactory = Mvx.IoCProvider.Resolve<IDocumentFactory<TCashTransaction>>();
            // Saved locally inside the suppression scope, so document checking is off only for
            // this insert.
            using (documentFactory.ExecuteWithDocumentCheckingSuppressed())
            {
                await documentFactory.InsertNewRecord<TCashTransactionNumericalSerie>(cashTransaction, token: default);
            }

            // If sending fails, the local record is deleted, so only transactions the server has
            // accepted remain.
            var ctResponse = await SendToApi(cashTransaction, ns);
            if (!ctResponse.IsSuccess)
            {
                result.ErrorCode = ctResponse.ApiErrorCode;
                result.Message = ctResponse.ErrorMessage;
                await ctService.DeleteEntityAsync(cashTransaction);
                return result;
            }

            // The server version replaces the local one and is stored as synced.
            cashTransaction = ctResponse.Data;
            cashTransaction.SyncStatus = ItemSyncStatus.OK;
            await ctService.InsertOrUpdateEntityAfterSendingToApiAsync(cashTransaction);

            // Fetched again after the transaction is accepted, so the new liquidation appears
            // locally. If this request fails, the local list stays as it was.
            liquidationListResponse = await Mvx
                .IoCProvider.Resolve<IDocumentLiquidationApiClient<TLiquidation>>().GetDocumentLiquidationListByDocumentGuid(serverResponse.Data.Guid);

            if (liquidationListResponse.IsSuccess)
            {
                var liquidations = await dlService.GetDocumentLiquidationsAsync(serverResponse.Data.Guid);
                await dlService.DeleteEntitiesAsync(liquidations);
                foreach (var item in liquidationListResponse.Data)
                {
                    item.SyncStatus = ItemSyncStatus.OK;
                }
                await dlService.InsertOrUpdateEntitiesAsync(liquidationListResponse.Data);
            }

            // The payment status is computed from the refreshed local liquidations, and only then
            // is the document saved.
            var docLiquidationService = Mvx.IoCProvider.Resolve<IDocumentWithLiquidationService<TDocument, TLiquidation>>();
            await docLiquidationService.ComputeDocumentLiquidationStatusAsync(serverResponse.Data);
            await docLiquidationService.InsertOrUpdateEntityDownloadedFromApiAsync(serverResponse.Data);

            // Daňový doklad k záloze
            if (serverResponse.Data.DocumentType == DocumentTypeEnum.AdvanceInvoice)
            {
                // Receives the server document cast to AdvanceInvoice and the new transaction's
                // date.
                Mvx.IoCProvider.Resolve<AdvanceInvoiceService>().SetAdvanceInvoiceTaxDocumentCreationStatus(serverResponse.Data as AdvanceInvoice, cashTransaction.Date);
            }

            result.IsSuccess = true;
            result.Document = serverResponse.Data;
            result.CashTransaction = cashTransaction;
            return result;
        }

        /// <summary>
        /// Candidates are tried in a fixed order: the document's register, the user's default, the
        /// company's default, and then the only register when exactly one exists. A candidate
        /// counts only if it is in the list filtered for the date. When there are no registers at
        /// all, null is selected without a dialog. Otherwise the user picks one.
        /// </summary>
        private async Task<CashRegisterSelectionResult> DetermineCashRegister(TDocument document, DateTime validityDate)
        {
            var cashRegisters = GetCashRegisters(validityDate).ToList();
            if (!cashRegisters.Any())
            {
                return CashRegisterSelectionResult.Selected(null);
            }

            if (document.CashRegisterGuid.HasValue)
            {
                var docCashRegister = cashRegisters.FirstOrDefault(x => x.Guid == document.CashRegisterGuid.Value);
                if (docCashRegister != null)
                {
                    return CashRegisterSelectionResult.Selected(docCashRegister.Guid);
                }
            }

            if (!(App.Session.UserInfo is null) && App.Session.UserInfo.DefaultCashRegisterGuid.HasValue)
            {
                var userCashRegister = cashRegisters.FirstOrDefault(x => x.Guid == App.Session.UserInfo.DefaultCashRegisterGuid.Value);
                if (userCashRegister != null)
                {
                    return CashRegisterSelectionResult.Selected(userCashRegister.Guid);
                }
            }

            if (!(App.Session.Company is null) && App.Session.Company.DefaultCashRegisterGuid.HasValue)
            {
                var companyCashRegister = cashRegisters.FirstOrDefault(x => x.Guid == App.Session.Company.DefaultCashRegisterGuid.Value);
                if (companyCashRegister != null)
                {
                    return CashRegisterSelectionResult.Selected(companyCashRegister.Guid);
                }
            }

            if (cashRegisters.Count == 1)
            {
                return CashRegisterSelectionResult.Selected(cashRegisters.First().Guid);
            }

            var pickCashRegisterArgs = new PickCashRegisterDialogArgs()
            {
                Date = validityDate
            };

            var pickCashRegisterResult = await Mvx.IoCProvider.Resolve<IPickCashRegisterDialogService>().ShowDialog(pickCashRegisterArgs);
            // A false dialog result means cancellation. The chosen id is read from the arguments
            // the dialog filled in.
            return new CashRegisterSelectionResult(!pickCashRegisterResult, pickCashRegisterArgs.SelectedCashRegisterId);
        }

        /// <summary>
        /// Uses the session's cash registers, filtered for the date by FilterValidWithNoCurrency.
        /// </summary>
        private IEnumerable<CashRegister> GetCashRegisters(DateTime validityDate) =>
            App.Session.CashRegisters.FilterValidWithNoCurrency(validityDate);

        /// <summary>
        /// Pairs a cancellation flag with the chosen register id; Selected creates a result that is
        /// not cancelled.
        /// </summary>
        private class CashRegisterSelectionResult
        {
            public static CashRegisterSelectionResult Selected(Guid? cashRegisterId) =>
                new CashRegisterSelectionResult(false, cashRegisterId);

            public bool IsCancelled { get; private set; }

            public Guid? SelectedCashRegisterId { get; private set; }

            public CashRegisterSelectionResult(bool isCancelled, Guid? selectedCashRegisterId)
            {
                IsCancelled = isCancelled;
                SelectedCashRegisterId = selectedCashRegisterId;
            }

        }

        /// <summary>
        /// Subscriptions are checked on a newly resolved messenger, but the message is published
        /// through the Messenger property. Because of the as cast, the message carries the
        /// transaction only when it is a TCashTransaction.
        /// </summary>
        public void SendMessageToCashTransactionSubscriberIfExist(ICashTransaction cashTransaction)
        {
            var messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
            if (messenger.HasSubscriptionsFor<ItemChangedMessage<TCashTransaction>>())
            {
                Messenger.Publish(new ItemChangedMessage<TCashTransaction>(this, ItemActionEnum.CHANGE,
                    cashTransaction as TCashTransaction));
            }
        }

        /// <summary>
        /// Sends the transaction, and retries only when the API reports that the document number
        /// already exists. The retry repeats for as long as that same error comes back.
        /// </summary>
        private async Task<ApiResponse<TCashTransaction>> SendToApi(TCashTransaction cashTransaction, TCashTransactionNumericalSerie ns)
        {
            var ctResponse = await SyncManager.Instance.SyncSendItem(cashTransaction);

            if (ctResponse.IsSuccess)
            {
                return ctResponse;
            }

            // Only a duplicate document number gets special handling. The transaction takes the
            // series' next number, the series is advanced and the transaction is sent again.
            // Any other failure is returned; the caller then deletes the local copy and reports
            // the error.
            if (ctResponse.ApiErrorCode != ErrorCode.DocumentDocumentNumberExists)
            {
                return ctResponse;
            }

            var documentFactory = Mvx.IoCProvider.Resolve<IDocumentFactory<TCashTransaction>>();
            // The transaction takes the series' next number before the series is increased and the
            // transaction is sent again with the same series object.
            cashTransaction.DocumentNumber = ns.GetNextDocumentNumber();
            await documentFactory.IncreaseNumericalSerie(ns, token: default);
            return await SendToApi(cashTransaction, ns);
        }
    }
}
