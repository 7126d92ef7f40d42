/*
 * Static helpers for document workflows: sending a cash transaction to the server and reconciling
 * local storage with the outcome, turning an advance invoice into a new issued invoice that
 * deducts it, loading selling prices valid on a date, and computing due dates for receivables and
 * liabilities. Services are resolved from the MvvmCross IoC container on every call, and company
 * and payment-type data come from App.Session, so both must be set up before any method here runs.
 * API failures come back through DocumentItemDeleteResult and DeductionItemResult, which carry the
 * success flag, error code, message and affected documents.
 */
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.NumericalSeries.Clients;
using Pohoda.Core.Api.SyncableEntities.Documents.IssuedInvoices;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Extensions.GeneralLists;
using Pohoda.Core.DataModels.Interfaces;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.EntityService;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.EntityService.Services.NumericalSeries;
using Pohoda.Core.Extensions;
using Pohoda.Core.Messenger;
using Pohoda.Core.Services;
using Pohoda.Core.Services.ViewModelServices;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using DocumentTypeEnum = Velsara.Common.Constants.Enums.DocumentTypeEnum;
using IDocumentWithLiquidations = Pohoda.Core.DataModels.Interfaces.IDocumentWithLiquidations;

namespace Pohoda.Core.Helpers
{
    /// <summary>
    /// Holds no state of its own; each method works only through its arguments, App.Session,
    /// SyncManager.Instance and container-resolved services.
    /// </summary>
    public static class DocumentHelper
    {
        #region Cash Transaction

        /// <summary>
        /// Update pokladní transakce a synchronizace.
        /// </summary>
        /// <param name="itemsToDelete">pokladní transakce položek pohledávky (liquidací), které data mají být smazány</param>
        public static async Task<DocumentItemDeleteResult<TCashTransaction, TCashTransactionItem>> UpdateCashTransaction<TCashTransaction, TCashTransactionItem>(TCashTransaction item, List<TCashTransactionItem> itemsToDelete, CancellationToken token)
            where TCashTransaction : CashTransaction<TCashTransactionItem>, new()
            where TCashTransactionItem : CashTransactionItem, new()
        {
            // synchronizace
            var syncManager = SyncManager.Instance;

            // Starts with Success false and a default ErrorCode; only the server-accepted branch
            // sets Success.
            var result = new DocumentItemDeleteResult<TCashTransaction, TCashTransactionItem>();

            var cashTransactionService = Mvx.IoCProvider.Resolve<ICashTransactionService<TCashTransaction, TCashTransactionItem>>();

            // The server is contacted before any local change, so local deletes and updates happen
            // only after the server accepts the transaction.
            var ctResponse = await syncManager.SyncSendItem(item);
            if (ctResponse.IsSuccess)
            {
                // The liquidation items passed in by the caller are deleted locally only on
                // success; a failed send leaves them stored.
                await cashTransactionService.DeleteCashTransactionLiquidationAsync(itemsToDelete, token);

                // The server-returned copy is marked OK before it is stored, so the local record
                // shows it matches the server.
                ctResponse.Data.SyncStatus = ItemSyncStatus.OK;
                await cashTransactionService.InsertOrUpdateDocumentAsync(ctResponse.Data, token);

                // Cancellation is checked only after both local writes, so cancelling does not
                // undo them; the caller gets an exception instead of a result.
                if (token.IsCancellationRequested)
                {
                    throw new OperationCanceledException();
                }

                result.Item = ctResponse.Data;
                result.Success = true;
            }
            else
            {
                // A transaction the server no longer has is removed locally whatever the caller
                // intended.
                if (ctResponse.ApiErrorCode == ErrorCode.CashTransactionNotFound)
                {
                    // pokud neexistuje, je třeba ho smazat v libovolném scénáři
                    await cashTransactionService.DeleteEntityAsync(item, token);
                }
                else
                {
                    // On other errors the in-memory item keeps only rows linked to an invoice or
                    // advance invoice; this method does not save the trimmed item. Example: three
                    // rows, one with InvoiceGuid, one with AdvanceInvoiceGuid and one with
                    // neither, leave two rows.
                    item.Items.RemoveAll(x => !x.AdvanceInvoiceGuid.HasValue && !x.InvoiceGuid.HasValue);
                }

                // On failure Item is the object passed in, possibly trimmed above, not a server
                // copy.
                result.Item = item;
                result.Message = ctResponse.ErrorMessage;
                result.ErrorCode = ctResponse.ApiErrorCode;
            }

            return result;
        }

        #endregion Cash Transaction

        #region Deduction of Deposit

        /// <summary>
        /// Vytvoření odpočtu zálohy v Pohoda mphone tak, že dojde vytvoření faktury, kopírováním zálohové faktury.
        /// </summary>
        public static async Task<DeductionItemResult> AddDocumentDeduction(AdvanceInvoice item, IMvxMessenger messenger, CancellationToken token, Guid? BankAccountGuid=null)
        {
            var syncManager = SyncManager.Instance;

            // oldItem holds the advance invoice as it was on entry; it is what subscribers receive
            // and what is written back when a later step fails.
            AdvanceInvoice oldItem = item;

            DeductionItemResult response = new DeductionItemResult();

            // zjistit, jesli neni k dispozici novejsi verze dokladu
            var getResponse = await syncManager.SyncGetItem<AdvanceInvoice>(item.Guid);
            // The server must answer a fetch of the advance invoice before the deduction is
            // requested; a failure returns its error code and message with Success false.
            if (!getResponse.IsSuccess)
            {
                response.ErrorCode = getResponse.ApiErrorCode;
                response.Message = getResponse.ErrorMessage;
                return response;
            }

            // konvertovani dokladu pro jeho uverejneni na serveru
            // požadavek na "odpočet zálohy"
            var conceptResponse = await Mvx.IoCProvider.Resolve<IssuedInvoiceApiClient>().CreateInvoiceConceptForAdvanceInvoiceDeduction(item.Guid, token);
            // When the server refuses to build the invoice concept, oldItem is republished so
            // views showing the advance invoice fall back to its prior state.
            if (!conceptResponse.IsSuccess)
            {
                response.ErrorCode = conceptResponse.ApiErrorCode;
                response.Message = conceptResponse.ErrorMessage;

                // vrátí původní záznam
                if (messenger.HasSubscriptionsFor<ItemChangedMessage<AdvanceInvoice>>())
                {
                    messenger.Publish(new ItemChangedMessage<AdvanceInvoice>(oldItem, ItemActionEnum.CHANGE, oldItem));
                }

                return response;
            }

            // The server flags that some item template quantities were reduced; the deduction
            // continues only if the user answers yes.
            if (conceptResponse.Data.HasAdditionalInfoWithCode("InvoiceDeduction.ItemTemplateQuantityReduced"))
            {
                if (!await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowYesNoDialogAsync(SharedStrings.BillingOfAdvanceInvoice, SharedStrings.RequiredQuantityOfSomeItemTemplateIsNotAvailable))
                {
                    // Declining sets OperationWasCanceledByUser and an empty message, so callers
                    // can tell a user choice from an error.
                    response.Success = false;
                    response.OperationWasCanceledByUser = true;
                    response.Message = string.Empty;
                    return response;
                }
            }

            // kontrola prav pro neexistujici polozky v doklade
            await Mvx.IoCProvider.Resolve<IssuedInvoiceViewModelService>().ShowErrorMessageIfItemsHaveNotBeenAddedToDocumentDueToNoStorageRights(conceptResponse.Data, SharedStrings.BillingOfAdvanceInvoice);

            // The invoice is the concept the server built; the fields below are filled in locally
            // before it is saved and sent.
            var invoice = conceptResponse.Data;
            invoice.CreatedDate = DateTimeOffset.UtcNow;
            invoice.CurrencyGuid = item.CurrencyGuid;

            // The numbering series is looked up locally by document type, date and cash register;
            // when none is stored, or it is an online series, it is fetched from the API and
            // cached locally before a number is taken.
            var issuedInvoiceNS = await Mvx.IoCProvider.Resolve<IssuedInvoiceNumericalSeriesService>().FindNumericalSerieAsync(invoice.DocumentType, invoice.Date, invoice.CashRegisterGuid, token: token);
            if (issuedInvoiceNS == null || issuedInvoiceNS.IsOnline)
            {
                ApiResponse<IssuedInvoiceNumericalSerie> numericalSerieResponse = await Mvx.IoCProvider.Resolve<INumericalSeriesApiClient<IssuedInvoiceNumericalSerie>>().GetNumericalSeries(invoice.DocumentType, invoice.Date, invoice.CashRegisterGuid, token: token);
                // A numbering failure stops before anything is saved and returns the advance
                // invoice unchanged as Document.
                if (!numericalSerieResponse.IsSuccess)
                {
                    response.ErrorCode = numericalSerieResponse.ApiErrorCode;
                    response.Message = numericalSerieResponse.ErrorMessage;
                    response.Document = item;
                    return response;
                }

                await Mvx.IoCProvider.Resolve<IssuedInvoiceNumericalSeriesService>().InsertOrUpdateEntityAsync(numericalSerieResponse.Data, token);
                issuedInvoiceNS = numericalSerieResponse.Data;
            }

            invoice.DocumentNumber = issuedInvoiceNS.GetNextDocumentNumber();
            // The variable symbol is every digit of the document number, in order. Example:
            // "FV2024-015" gives "2024015".
            invoice.SymVar = ParseSymVar(invoice.DocumentNumber);
            invoice.ModifiedDate = DateTimeOffset.UtcNow;
            // The invoice is marked paid and NEW, so the following SyncSendItem sends it as a new
            // record.
            invoice.Zaplacena = true;
            invoice.SyncStatus = ItemSyncStatus.NEW;
            if (string.IsNullOrWhiteSpace(invoice.Text))
            {
                invoice.Text = SharedStrings.InvoiceWithDeductionOfDeposit;
            }

            // A bank account is applied only when the caller passes one; otherwise the concept's
            // own value is kept.
            if (BankAccountGuid != null)
            {
                invoice.BankAccountGuid = BankAccountGuid;
            }

            IssuedInvoiceFactory factory = new IssuedInvoiceFactory();
            // The invoice is saved locally before it is sent, which is why a failed send must
            // delete it again below.
            await factory.InsertNewRecord<IssuedInvoiceNumericalSerie>(invoice, token);

            // synchronizace faktury
            var syncResult = await syncManager.SyncSendItem(invoice);
            // Rollback order: store the original advance invoice, notify subscribers with it, then
            // delete the unsent invoice.
            if (!syncResult.IsSuccess)
            {
                // pokud nebylo možné doklad synchronizovat, dojde k smazání vytvořené faktury a původní zálohová faktura se přepíše (vrátíme do původního stavu)
                await Mvx.IoCProvider.Resolve<AdvanceInvoiceService>().InsertOrUpdateDocumentAsync(oldItem, token);

                // vrátí původní záznam
                if (messenger.HasSubscriptionsFor<ItemChangedMessage<AdvanceInvoice>>())
                {
                    messenger.Publish(new ItemChangedMessage<AdvanceInvoice>(oldItem, ItemActionEnum.CHANGE, oldItem));
                }

                await Mvx.IoCProvider.Resolve<IssuedInvoiceService>().DeleteEntityAsync(invoice, token);

                response.ErrorCode = syncResult.ApiErrorCode;
                response.Message = syncResult.ErrorMessage;
                return response;
            }

            // From here on the server's copy of the invoice replaces the local object.
            invoice = syncResult.Data;

            // The advance invoice is fetched again because the deduction changed it on the server;
            // if this fails the invoice is already synced, so the message asks the user to run
            // synchronization while Success stays false.
            var getNewResponse = await syncManager.SyncGetItem<AdvanceInvoice>(item.Guid);
            if (!getNewResponse.IsSuccess)
            {
                response.ErrorCode = getNewResponse.ApiErrorCode;
                response.Message = SharedStrings.LinkedAdvanceInvoiceSynchronizationFailedRunSynchronization;
                return response;
            }
            var advanceInvoice = getNewResponse.Data;

            // The fresh advance invoice is stored through the downloaded-from-API path, then
            // announced to subscribers.
            await Mvx.IoCProvider.Resolve<AdvanceInvoiceService>().InsertOrUpdateEntityDownloadedFromApiAsync(advanceInvoice, token);

            if (messenger.HasSubscriptionsFor<ItemChangedMessage<AdvanceInvoice>>())
            {
                messenger.Publish(new ItemChangedMessage<AdvanceInvoice>(advanceInvoice, ItemActionEnum.CHANGE, advanceInvoice));
            }

            // Success returns both sides: Item is the synced issued invoice and Document the
            // updated advance invoice.
            response.Success = true;
            response.Item = invoice;
            response.Document = advanceInvoice;
            return response;
        }

        #endregion Deduction of Deposit

        #region Pricing

        /// <summary>
        /// Returns an empty collection, never null, when nothing applies.
        /// </summary>
        public static async Task<MvxObservableCollection<SellingPrice>> LoadSellingPricesByDocumentDate(DateTime date)
        {
            // A UTC value is replaced by midnight of the same calendar day with Unspecified kind;
            // other kinds pass through with their time of day.
            if (date.Kind == DateTimeKind.Utc)
            {
                date = new DateTime(date.Year, date.Month, date.Day);
            }

            // When no item template has any selling price stored, the price query is skipped and
            // an empty collection returned.
            if (!await Mvx.IoCProvider.Resolve<ItemTemplateSellingPriceService>().ExistAnyEntityAsync())
            {
                return new MvxObservableCollection<SellingPrice>();
            }

            var sellingPrices = await Mvx.IoCProvider.Resolve<SellingPriceService>().GetValidSellingPricesAsync(date);
            return sellingPrices != null ? new MvxObservableCollection<SellingPrice>(sellingPrices) : new MvxObservableCollection<SellingPrice>();
        }

        #endregion Pricing

        #region Misc

        /// <summary>
        /// Every digit is kept in order, as used for deductions. Example:
        /// "FV2024-015" gives "2024015". Null or blank input gives null, not an empty string.
        /// </summary>
        public static string ParseSymVar(string documentNumber)
        {
            if (string.IsNullOrWhiteSpace(documentNumber))
            {
                return null;
            }

            // char.IsDigit accepts any Unicode decimal digit, not only ASCII 0 to 9; input with no
            // digits, such as "ABC", gives an empty string rather than null.
            return new string(documentNumber.ToCharArray().Where(c => char.IsDigit(c)).ToArray());
        }

        /// <summary>
        /// Adds a day count to issueDate, chosen in order: the company's InvDateDue, then the
        /// partner's DueDateLimit or zero for cash, then the span of a matching source document.
        /// </summary>
        public static async Task<DateTime> GetDueDate(DateTime issueDate, Guid? sourceDocumentGuid, DocumentTypeEnum documentType, Guid? businessPartnerGuid, Guid? paymentTypeGuid)
        {
            var DueDateLimit = App.Session.Company.InvDateDue;

            BusinessPartner businessPartner = null;
            var paymentType = App.Session.PaymentTypes.GetPaymentTypeByGuid(paymentTypeGuid);

            if (businessPartnerGuid != null)
            {
                businessPartner = await Mvx.IoCProvider.Resolve<BusinessPartnerService>().GetEntityAsync(businessPartnerGuid.Value);
            }

            // The partner's limit wins when the document's payment type is not cash, or when the
            // partner's own payment type is cash.
            if (businessPartner?.DueDateLimit != null && (!paymentType.IsCash() || IsBusinessPartnerPaymentTypeCash(businessPartner)))
            {
                DueDateLimit = businessPartner.DueDateLimit.Value;
            }
            else if (paymentType.IsCash()) //dokument hotovostni
            {
                // A cash document without an applicable partner limit gets zero days, so it is due
                // on the issue date.
                DueDateLimit = 0;
            }

            if (!sourceDocumentGuid.IsNullOrEmpty())
            {
                IDocumentWithLiquidations sourceDocument;
                // Only these six document types can supply a source span; any other type throws
                // InvalidOperationException.
                switch (documentType)
                {
                    case DocumentTypeEnum.IssuedInvoice:
                        sourceDocument = await Mvx.IoCProvider.Resolve<IssuedInvoiceService>().GetEntityAsync(sourceDocumentGuid.Value);
                        break;

                    case DocumentTypeEnum.AdvanceInvoice:
                        sourceDocument = await Mvx.IoCProvider.Resolve<AdvanceInvoiceService>().GetEntityAsync(sourceDocumentGuid.Value);
                        break;

                    case DocumentTypeEnum.IssuedInvoiceCorrectiveTaxDocument:
                        sourceDocument = await Mvx.IoCProvider.Resolve<IssuedInvoiceCorrectiveTaxDocumentService>().GetEntityAsync(sourceDocumentGuid.Value);
                        break;

                    case DocumentTypeEnum.IssuedInvoiceCreditNote:
                        sourceDocument = await Mvx.IoCProvider.Resolve<IssuedInvoiceCreditNoteService>().GetEntityAsync(sourceDocumentGuid.Value);
                        break;

                    case DocumentTypeEnum.IssuedInvoiceDebitNote:
                        sourceDocument = await Mvx.IoCProvider.Resolve<IssuedInvoiceDebitNoteService>().GetEntityAsync(sourceDocumentGuid.Value);
                        break;

                    case DocumentTypeEnum.ReceivedInvoice:
                        sourceDocument = await Mvx.IoCProvider.Resolve<ReceivedInvoiceService>().GetEntityAsync(sourceDocumentGuid.Value);
                        break;

                    default:
                        throw new InvalidOperationException(SharedStrings.DueDateCanBeCalculatedOnlyForInvoiceOrAdvanceInvoice);
                }

                // Only sources implementing IPaymentTypeSupport can count as having a different
                // payment type.
                bool hasDifferentPaymentType = false;
                if (sourceDocument is IPaymentTypeSupport paymentTypeSupport)
                {
                    hasDifferentPaymentType = paymentTypeSupport.PaymentTypeGuid != paymentTypeGuid;
                }

                // The source span is copied when neither side has a partner, or when both have the
                // same partner and the same payment type.
                if ((businessPartner == null && sourceDocument.BusinessPartnerGuid == null) || (businessPartner != null && sourceDocument.BusinessPartnerGuid == businessPartner.Guid && !hasDifferentPaymentType))
                {
                    // The int cast truncates whole days. Example: Date 1 March and DateDue 15
                    // March give 14, overriding every earlier choice.
                    DueDateLimit = (int)(sourceDocument.DateDue - sourceDocument.Date).TotalDays;
                }
            }

            try
            {
                // If adding the days passes DateTime's range, AddDays throws and today's date is
                // returned instead.
                return issueDate.AddDays(DueDateLimit);
            }
            catch (ArgumentOutOfRangeException)
            {
                return DateTime.Today;
            }
        }

        /// <summary>
        /// return true if business partner's paymenttype is cash
        /// </summary>
        private static bool IsBusinessPartnerPaymentTypeCash(BusinessPartner businessPartner)
        {
            // A null partner passes a null guid, and an unknown payment type counts as not cash.
            var paymentType = App.Session.PaymentTypes.GetPaymentTypeByGuid(businessPartner?.PaymentTypeGuid);

            if (paymentType == null)
            {
                return false;
            }

            return paymentType.IsCash();
        }

        /// <summary>
        /// Success is true only when the server accepted the transaction; Item is then the server
        /// copy, otherwise the object that was passed in.
        /// </summary>
        public class DocumentItemDeleteResult<TCashTransaction, TCashTransactionItem>
            where TCashTransaction : CashTransaction<TCashTransactionItem>
            where TCashTransactionItem : CashTransactionItem, new()
        {
            public ErrorCode ErrorCode
            {
                get;
                set;
            }

            public bool Success
            {
                get;
                set;
            }

            public TCashTransaction Item
            {
                get;
                set;
            }

            public string Message
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Document is set only on the numbering-failure path and on success; Item only on success.
        /// </summary>
        public class DeductionItemResult
        {
            public ErrorCode ErrorCode
            {
                get;
                set;
            }

            public bool Success
            {
                get;
                set;
            }

            public bool OperationWasCanceledByUser
            {
                get;
                set;
            }

            public IssuedInvoice Item
            {
                get;
                set;
            }

            public AdvanceInvoice Document
            { get; set; }

            public string Message
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Same out-of-range fallback to today as GetDueDate; the day count comes from
        /// GetDueDateLimitForLiabilities.
        /// </summary>
        public static async Task<DateTime> GetDueDateForLiabilities<TDocument>(DateTime issueDate, Guid? businessPartnerGuid, Guid? paymentTypeGuid, Guid? sourceDocumentGuid) where TDocument : IDocumentWithLiquidations
        {
            var DueDateDays = await GetDueDateLimitForLiabilities<TDocument>(businessPartnerGuid, paymentTypeGuid, sourceDocumentGuid);

            try
            {
                return issueDate.AddDays(DueDateDays);
            }
            catch (ArgumentOutOfRangeException)
            {
                return DateTime.Today;
            }
        }

        /// <summary>
        /// Return value DueDate for liability.
        /// <para>Select value from ParentDocument</para>
        /// </summary>
        private static async Task<int> GetDueDateLimitForLiabilities<TDocument>(Guid? businessPartnerGuid, Guid? paymentTypeGuid, Guid? sourceDocumentGuid) where TDocument : IDocumentWithLiquidations
        {
            BusinessPartner businessPartner = null;
            if (businessPartnerGuid != null)
            {
                businessPartner = await Mvx.IoCProvider.Resolve<BusinessPartnerService>().GetEntityAsync(businessPartnerGuid.Value);
            }

            // The partner's limit is read through GetBusinessPartnerDueDateLimit, not from the
            // loaded entity's property as in GetDueDate.
            int? BusinessPartnerDueDateLimit = businessPartner == null ? null : await Mvx.IoCProvider.Resolve<BusinessPartnerService>().GetBusinessPartnerDueDateLimit(businessPartner.Guid);
            var paymentType = App.Session.PaymentTypes.GetPaymentTypeByGuid(paymentTypeGuid);

            // Same partner-limit and cash rules as GetDueDate, but each decision returns at once
            // instead of being overridden later.
            if (BusinessPartnerDueDateLimit != null && (!paymentType.IsCash() || IsBusinessPartnerPaymentTypeCash(businessPartner)))
            {
                return BusinessPartnerDueDateLimit.Value;
            }

            if (paymentType.IsCash())
            {
                return 0;
            }

            // Without a source document the company's DateDueForLiabilities is used, not
            // InvDateDue.
            if (sourceDocumentGuid.IsNullOrEmpty())
            {
                Company company = App.Session.Company;
                return company.DateDueForLiabilities;
            }

            // TDocument chooses which document service is resolved, so the caller's type argument
            // must match the source document's type.
            var documentService = Mvx.IoCProvider.Resolve<IDocumentService<TDocument>>();
            var document = await documentService.GetEntityAsync(sourceDocumentGuid.Value);

            bool hasDifferentPaymentType = false;
            if (document is IPaymentTypeSupport paymentTypeSupport)
            {
                hasDifferentPaymentType = paymentTypeSupport.PaymentTypeGuid != paymentTypeGuid;
            }

            // Because && binds tighter than ||, this groups as in GetDueDate: the payment-type
            // check applies only when the partners match.
            if ((businessPartner == null && document.BusinessPartnerGuid == null) || (businessPartner != null && document.BusinessPartnerGuid == businessPartner.Guid) && !hasDifferentPaymentType)
            {
                return (int)(document.DateDue - document.Date).TotalDays;
            }

            // A source with a different partner or payment type falls back to the company's
            // liabilities default.
            return App.Session.Company.DateDueForLiabilities;
        }

        #endregion Misc
    }
}
