/*
 * Checks, repairs and recalculates a document's stored amounts against amounts derived from its
 * items. Item prices are recomputed by a lazily resolved item calculation service, then summed per
 * VAT rate by a sum-of-amounts service, and the sums are spread into the document's low, high,
 * third and no-VAT buckets. Foreign-currency documents are summed a second time from their foreign
 * item prices, and the converted total sets the home total and rounding.
 * CheckAndFixDocumentAmounts runs the whole chain: it fills missing rounding settings, fixes the
 * VAT calculation method, overwrites wrong item and document amounts, logs and backs up the
 * document, and rejects home-currency rounding outside the allowed precision. Subclasses decide
 * which documents are supported and can override the validity date, the item list, the totals
 * written back and the recalculation after a VAT rate change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.Constants;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.EntityService.Services.GeneralLists;
using Pohoda.Core.Helpers;
using Pohoda.Core.Helpers.RoundingUtils;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using IDocumentItem = Pohoda.Core.DataModels.IDocumentItem;
using Pohoda.Core.Services.Calculations.DocumentItems;
using Pohoda.Core.Services.Calculations.Recapitulation;
using Pohoda.Core.Services.Calculations.Rounding;
using Velsara.Calculations.VatCalculation.Constants;
using Velsara.Common.Exceptions;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using PriceAndVatValues = Pohoda.Core.Helpers.RoundingUtils.PriceAndVatValues;

namespace Pohoda.Core.Services.Calculations.Documents
{
    /// <summary>
    /// Base class for document calculation services
    /// </summary>
    /// <typeparam name="TDocument">The type of the document</typeparam>
    public abstract class DocumentCalculationServiceBase<TDocument, TDocumentItem> :
        CalculationServiceBase, IDocumentCalculationService<TDocument, TDocumentItem>
        where TDocument : Document<TDocumentItem>
        where TDocumentItem : DocumentItem, new()
    {
        /// <summary>
        /// Cached item calculator. It is created on first use by ItemCalculationService, which also
        /// initializes it.
        /// </summary>
        private IDocumentItemCalculationService<TDocument, TDocumentItem> itemCalculationService;
        /// <summary>
        /// Cached rounding provider, resolved on first use through DocumentRoundingInfoProvider.
        /// </summary>
        private IDocumentRoundingInfoByDocumentProvider<TDocument, TDocumentItem> documentRoundingInfoProvider;

        private ISumOfAmountsService<TDocument, TDocumentItem> sumOfAmountsService;
        /// <summary>
        /// Resolved from the IoC container on first access and reused afterwards. It is protected
        /// so that subclasses overriding GetSumOfAmountsList can reach the same instance.
        /// </summary>
        protected ISumOfAmountsService<TDocument, TDocumentItem> SumOfAmountsService
        {
            get
            {
                return sumOfAmountsService ??= Mvx.IoCProvider.Resolve<ISumOfAmountsService<TDocument, TDocumentItem>>();
            }
        }

        private IDocumentItemCalculationService<TDocument, TDocumentItem> ItemCalculationService
        {
            get
            {
                if (itemCalculationService == null)
                {
                    // The VAT calculation method info is handed over only here, when the service
                    // is first created. Later accesses return the cached instance without
                    // initializing it again.
                    itemCalculationService =
                        Mvx.IoCProvider.Resolve<IDocumentItemCalculationService<TDocument, TDocumentItem>>();
                    itemCalculationService.InitializeVatCalculationMethodDeterminingInfo(
                        VatCalculationMethodDeterminingInfo);
                }

                return itemCalculationService;
            }

        }

        private IDocumentRoundingInfoByDocumentProvider<TDocument, TDocumentItem> DocumentRoundingInfoProvider
        {
            get
            {
                return documentRoundingInfoProvider ??=
                           Mvx.IoCProvider.Resolve<IDocumentRoundingInfoByDocumentProvider<TDocument, TDocumentItem>>();
            }
        }

        public void CheckAndSetCorrectVatCalculationMethod(TDocument document)
        {
            // Leaves the document untouched when it already holds this service's method, so an
            // unchanged document gets no write.
            if (document.VatCalculationMethod == VatCalculationMethod)
            {
                return;
            }
            SetVatCalculationMethodForDocument(document);
        }

        public void SetVatCalculationMethodForDocument(TDocument document)
        {
            document.VatCalculationMethod = VatCalculationMethod;
        }

        /// <summary>
        /// Delegates directly to the static calculation. No document state or rounding settings are
        /// involved.
        /// </summary>
        public decimal CalculateTaxBaseFromPriceWithVat(decimal priceWithVat, VatRateItem vatRateItem)
        {
            return AlredorDocumentCalculationService.CalculateTaxBaseFromPriceWithVat(priceWithVat, vatRateItem);
        }

        /// <summary>
        /// Returns true when any item or document amount was overwritten. It returns false both
        /// when everything matched and when calculation is not supported for the document. The
        /// document is changed in place before the final rounding check, so an exception from that
        /// check still leaves the repaired amounts on the document.
        /// </summary>
        public bool CheckAndFixDocumentAmounts(TDocument document, string actionName = "Update entity")
        {
            if (!IsCalculationSupported(document))
            {
                return false;
            }
            // Missing rounding settings are filled here, before any price is recomputed, because
            // CalculateDocumentPrices reads the rounding used on the document. The non-OK result
            // is only a marker whose message is added to the document mismatch log line; it does
            // not stop processing.
            var checkAndFillDocumentRoundingResult = CheckAndFillDocumentRounding(document);
            string documentRoundingResultErrorInfo = string.Empty;
            if (!checkAndFillDocumentRoundingResult.IsOk)
            {
                documentRoundingResultErrorInfo = checkAndFillDocumentRoundingResult.Message;
            }

            // Captures the method before correction so the log can show the old and the new value.
            // The D format prints the enum's numeric value.
            var documentOldVatCalculationMethod = document.VatCalculationMethod;
            CheckAndSetCorrectVatCalculationMethod(document);
            string documentOldVatCalculationMethodInfo = string.Empty;
            if (document.VatCalculationMethod != documentOldVatCalculationMethod)
            {
                documentOldVatCalculationMethodInfo = $" VatCalculationMethod has incorrect value. Value set from {documentOldVatCalculationMethod:D} to {document.VatCalculationMethod:D}.";
            }

            bool documentOrDocumentItemComputedIncorrectly = false;
            List<string> loggedErrorMessages = new List<string>();
            List<string> loggedErrorAdditionalDataMessages = new List<string>();
            var foreignCurrencyDocument = document as IForeignCurrencyDocument;
            // Resolved once per call and reused for every item and document that needs a JSON dump
            // in the log.
            var jsonSerializerService = Mvx.IoCProvider.Resolve<IJsonSerializationService>();
            string issueDetectedInDocumentItemMessageIntroduction = $"Document item amounts do not match amounts computed for that document item. Action: {actionName}, " +
                   $"Document type: {document.GetType().FullName}, id: {document.Guid}";

            foreach (var documentItem in document.Items)
            {
                var documentItemForeignCurrency = documentItem as IForeignCurrencyDocumentItem;
                // Items are matched to session VAT rates by RateVAT equal to VatSort. The first
                // match wins.
                var itemVatRateItem = App.Session.VatRateItems.Find(x => x.VatSort == documentItem.RateVAT);
                CommonOperationResult<PriceAndVatValues> calculateItemPricesResult;
                // Exchange rate data is passed only when both the document and the item support
                // foreign currency. Otherwise the item is priced as home currency, with null rate
                // and quantity.
                if (foreignCurrencyDocument != null && documentItemForeignCurrency != null)
                {
                    calculateItemPricesResult = ItemCalculationService.CalculateDocumentItemPriceAndVat(documentItem, itemVatRateItem,
                        foreignCurrencyDocument.ExchangeRate, foreignCurrencyDocument.ExchangeRateQuantity);
                }
                else
                {
                    calculateItemPricesResult = ItemCalculationService.CalculateDocumentItemPriceAndVat(documentItem, itemVatRateItem, null, null);
                }
                // An item is repaired either when its calculation reports an error or when its
                // stored prices differ from the computed ones. In both cases the computed value is
                // written back in the SetDocumentPrices call below.
                if (!calculateItemPricesResult.IsOk || !ItemCalculationService.AreDocumentItemPricesComputedCorrectly(documentItem, calculateItemPricesResult.Value))
                {
                    // Snapshot of the stored item amounts, taken before they are overwritten, for
                    // the "Document item amounts" part of the log.
                    var documentItemPrices = new DocumentItemPrices()
                    {
                        UnitPrice = documentItem.Price,
                        PriceVAT = documentItem.PriceVAT,
                        Price = documentItem.TotalPriceWithVat
                    };
                    if (documentItemForeignCurrency != null)
                    {
                        documentItemPrices.UnitPriceInForeignCurrency = documentItemForeignCurrency.UnitPriceInForeignCurrency;
                        documentItemPrices.PriceVatInForeignCurrency = documentItemForeignCurrency.PriceVatInForeignCurrency;
                        documentItemPrices.PriceInForeignCurrency = documentItemForeignCurrency.PriceInForeignCurrency;
                    }
                    string documentItemPricesJsonSerialized = jsonSerializerService.SerializeToString(documentItemPrices);
                    string expectedDocumentItemPricesJsonSerialized = jsonSerializerService.SerializeToString(calculateItemPricesResult.Value);
                    // The separator line goes in front of every item dump except the first, so
                    // that several item dumps in one log entry stay readable.
                    string tryCatchBlockSeparator = loggedErrorAdditionalDataMessages.Any() ? $"------------------------------------------------------------{Environment.NewLine}" : string.Empty;

                    string additionalDataError = $"{tryCatchBlockSeparator}Document item amounts: {documentItemPricesJsonSerialized}{Environment.NewLine}" +
                                                 $"Expected item amounts: {expectedDocumentItemPricesJsonSerialized}";
                    string calculationInfoError = !calculateItemPricesResult.IsOk ? $"{calculateItemPricesResult.Message}{Environment.NewLine}" : string.Empty;
                    // Only the first item message carries the introduction with action, type and
                    // id. Later items contribute just their calculation error text, which is empty
                    // when the calculation itself succeeded.
                    string errorMessage = !loggedErrorMessages.Any() ? $"{issueDetectedInDocumentItemMessageIntroduction}{calculationInfoError}" : calculationInfoError;
                    loggedErrorMessages.Add(errorMessage);
                    loggedErrorAdditionalDataMessages.Add(additionalDataError);
                    // Item amounts are fixed before CalculateDocumentPrices runs, so the document
                    // totals below are summed from the corrected item prices.
                    ItemCalculationService.SetDocumentItemPrices(documentItem, calculateItemPricesResult.Value);
                    documentOrDocumentItemComputedIncorrectly = true;
                }
            }

            // Computed after all item repairs. The comparison below therefore judges the stored
            // document totals against the repaired items.
            var documentPrices = CalculateDocumentPrices(document);

            if (!AreDocumentPricesComputedCorrectly(document, documentPrices))
            {
                var documentPricesObj = new DocumentPrices()
                {
                    Price = document.Price,
                    PriceLow = document.PriceLow,
                    PriceLowVAT = document.PriceLowVAT,
                    PriceHigh = document.PriceHigh,
                    PriceHighVAT = document.PriceHighVAT,
                    PriceThird = document.PriceThird,
                    PriceThirdVAT = document.PriceThirdVAT,
                    RoundingAmount = document.RoundingAmount ?? 0,
                    TotalPriceWithVAT = document.TotalPriceWithVAT
                };
                if (foreignCurrencyDocument != null)
                {
                    documentPricesObj.TotalPriceInForeignCurrency = foreignCurrencyDocument.TotalPriceInForeignCurrency;
                    documentPricesObj.TotalPriceWithoutRoundingInForeignCurrency = foreignCurrencyDocument.TotalPriceWithoutRoundingInForeignCurrency;
                    documentPricesObj.RoundingAmountInForeignCurrency = foreignCurrencyDocument.RoundingAmountInForeignCurrency;
                }
                string documentPropsJsonSerialized = jsonSerializerService.SerializeToString(documentPricesObj);
                string expectedDocumentPropsJsonSerialized = jsonSerializerService.SerializeToString(documentPrices);
                string additionalDataError = $"Document amounts: {documentPropsJsonSerialized}{Environment.NewLine}" +
                                             $"Expected amounts: {expectedDocumentPropsJsonSerialized}{Environment.NewLine}";
                // Carries the VAT method correction and the rounding fill notes, so these appear
                // in the log only when the document totals also mismatch.
                string errorMessage = $"Document amounts do not match amounts computed from items.{documentOldVatCalculationMethodInfo}{documentRoundingResultErrorInfo} Action: {actionName}, " +
                                      $"Document type: {document.GetType().FullName}, id: {document.Guid}";
                // Inserted at index 0 so that the document-level message and its data come before
                // all item messages in the single joined log entry.
                loggedErrorMessages.Insert(0, errorMessage);
                loggedErrorAdditionalDataMessages.Insert(0, additionalDataError);
                SetDocumentPrices(document, documentPrices);
                documentOrDocumentItemComputedIncorrectly = true;
            }

            // One combined error entry is logged, and one background backup is made, per call,
            // however many items were wrong.
            if (loggedErrorMessages.Any())
            {
                string errorMessage = loggedErrorMessages.JoinStringsWith(Environment.NewLine);
                string additionalDataError = loggedErrorAdditionalDataMessages.JoinStringsWith(Environment.NewLine);
                LogProvider.ErrorLog.LogError(LoggedError.Create(errorMessage, GetType().Name + "." + nameof(CheckAndFixDocumentAmounts)).WithAdditionalData(additionalDataError));
                Mvx.IoCProvider.Resolve<EntityBackupService>().BackupEntityOnBackground(document, actionName, SharedStrings.AmountDoesNotfitAndWillBeRecalculated);
            }

            DocumentRoundingInfo roundingInfo = DocumentRoundingInfoProvider.GetRoundingInfoUsedOnDocument(document);
            // After the repairs above, RoundingAmount normally has a value, so this returns the
            // stored rounding. For example, with a precision of 0.5, a rounding of 0.7 or -0.7
            // throws, while 0.5 passes.
            decimal calculatedDocumentRounding = CalculateDocumentRounding(document);
            var foreignCurrency = document as IForeignCurrencyDocument;
            bool isDocumentInHomeCurrency = foreignCurrency == null || !foreignCurrency.IsDocumentInForeignCurrency;
            decimal roundingPrecision = roundingInfo.Document.Precision;
            // Only home-currency documents are bounded. Foreign-currency rounding comes from
            // conversion and is not checked here.
            if (isDocumentInHomeCurrency && (Math.Abs(calculatedDocumentRounding) > roundingPrecision))
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create(
                    $"Document rounding is not in tolerated bounds. Action: {actionName}, " +
                    $"Document type: {document.GetType().FullName}, id: {document.Guid}, " +
                    $"rounding: {calculatedDocumentRounding}, companyGuid: {App.Session.CompanyGuid}", GetType().Name + "." + nameof(CheckAndFixDocumentAmounts)));
                // WasLogged is set because the error was just written to the log above. The
                // message is formatted with the offending rounding value.
                throw new AppException("MphDocumentRoundingNotInToleratedBounds",
                    string.Format(SharedStrings.MphDocumentRoundingNotInToleratedBounds, calculatedDocumentRounding))
                {
                    WasLogged = true
                };
            }
            return documentOrDocumentItemComputedIncorrectly;
        }

        private bool IsCalculationSupported(TDocument document)
        {
            // Documents carrying this client id are never checked or repaired; for all others the
            // subclass decides.
            if (document.CreatedByClientId == ClientId.VelsaraPohoda)
            {
                return false;
            }
            return IsCalculationSupportedByDocument(document);
        }

        protected abstract bool IsCalculationSupportedByDocument(TDocument document);


        /// <summary>
        /// Compares with exact decimal equality, with no tolerance. A stored RoundingAmount of null
        /// never equals the computed decimal, so it counts as a mismatch. The three
        /// foreign-currency totals are compared only for documents that implement the
        /// foreign-currency interface.
        /// </summary>
        private bool AreDocumentPricesComputedCorrectly(TDocument document, DocumentPrices expectedDocumentPrices)
        {
            if (document.Price != expectedDocumentPrices.Price ||
                document.PriceLow != expectedDocumentPrices.PriceLow ||
                document.PriceLowVAT != expectedDocumentPrices.PriceLowVAT ||
                document.PriceHigh != expectedDocumentPrices.PriceHigh ||
                document.PriceHighVAT != expectedDocumentPrices.PriceHighVAT ||
                document.PriceThird != expectedDocumentPrices.PriceThird ||
                document.PriceThirdVAT != expectedDocumentPrices.PriceThirdVAT ||
                document.RoundingAmount != expectedDocumentPrices.RoundingAmount ||
                document.TotalPriceWithVAT != expectedDocumentPrices.TotalPriceWithVAT)
            {
                return false;
            }

            if (document is IForeignCurrencyDocument documentForeignCurrency)
            {
                if (documentForeignCurrency.TotalPriceInForeignCurrency != expectedDocumentPrices.TotalPriceInForeignCurrency ||
                    documentForeignCurrency.TotalPriceWithoutRoundingInForeignCurrency != expectedDocumentPrices.TotalPriceWithoutRoundingInForeignCurrency ||
                    documentForeignCurrency.RoundingAmountInForeignCurrency != expectedDocumentPrices.RoundingAmountInForeignCurrency)
                {
                    return false;
                }
            }

            return true;
        }

        private CommonOperationResult CheckAndFillDocumentRounding(TDocument document)
        {
            // All four nullable fields must be present for the document to count as complete. If
            // any one is missing, the three setting fields are recomputed and overwritten, even
            // those that already held a value.
            if (document.RoundingDocument.HasValue &&
                document.RoundingVAT.HasValue &&
                document.CalculateVAT.HasValue &&
                document.RoundingAmount.HasValue)
            {
                return CommonOperationResult.Ok(null);
            }

            DocumentRoundingInfo rounding =
                DocumentRoundingInfoProvider.DetermineRoundingInfo(document);
            // Reuses the provider's result so that DetermineRoundingInfo is not evaluated twice.
            SetRoundingInfo(document, rounding);
            return CommonOperationResult.Error(SharedStrings.DocumentRoundingWasFilled);
        }

        public void SetRoundingInfo(TDocument document, DocumentRoundingInfo rounding = null)
        {
            // When the caller passes no rounding, it is determined from the document itself.
            rounding ??=
                DocumentRoundingInfoProvider.DetermineRoundingInfo(document);
            // The enum values are stored as their integer values on the document.
            document.RoundingVAT = (int)rounding.VatRoundingType;
            document.CalculateVAT = rounding.IsVatCalculatedFromRounding;
            document.RoundingDocument = (int)rounding.DocumentRoundingType;
        }

        public void RecalculateDocumentItemsAndRecapitulation(TDocument document)
        {
            // Items must be recalculated first, because the recapitulation sums the items' Price
            // and PriceVAT.
            RecalculateDocumentItems(document);
            RecalculateDocumentRecapitulation(document);
        }

        public async Task ChangeVatRateIfNeededAndRecalculateDocumentItemsAndRecapitulation(TDocument document)
        {
            // Nothing changes if the third rate is valid on the document's validity date, or if no
            // item uses RateVAT 3. An empty item list also returns here, because All is true for
            // no items.
            if (Mvx.IoCProvider.Resolve<IVatRateItemService>().IsThirdVatRateValid(GetDocumentVatRateValidityDate(document)) ||
                document.Items.All(item => item.RateVAT != 3))
            {
                return;
            }
            await ChangeVatRateAndRecalculateDocumentItemsAndRecapitulation(document);
        }

        /// <summary>
        /// The date which is used to determine whether third vat rate is valid or not on this document
        /// </summary>
        /// <param name="document"></param>
        public virtual DateTime GetDocumentVatRateValidityDate(TDocument document)
        {
            return document.Date;
        }

        protected async Task ChangeVatRateAndRecalculateDocumentItemsAndRecapitulation(TDocument document)
        {
            // Every item with RateVAT 3 is switched to RateVAT 1. Recalculation and the user
            // message follow only after the loop finishes, so one message covers all changed
            // items.
            foreach (var item in document.Items.Where(item => item.RateVAT == 3))
            {
                item.RateVAT = 1;
            }
            RecalculateDocumentAfterVatRateChange(document);
            await Mvx.IoCProvider.Resolve<IUserInteractionService>()
                           .ShowMessageAsync(SharedStrings.DocumentItemVatRateIsChangedMessage);
        }

        /// <summary>
        /// The default recalculates items and then the recapitulation. Subclasses can override this
        /// to add their own steps.
        /// </summary>
        protected virtual void RecalculateDocumentAfterVatRateChange(TDocument document)
        {
            RecalculateDocumentItemsAndRecapitulation(document);
        }

        /// <summary>
        /// The default only recalculates the recapitulation. It is a hook for subclasses that
        /// update more data together with it.
        /// </summary>
        public virtual void RecalculateDocumentRecapitulationWithAdditionalData(TDocument document)
        {
            RecalculateDocumentRecapitulation(document);
        }


        public void RecalculateDocumentItems(TDocument document)
        {
            foreach (var item in document.Items)
            {
                ItemCalculationService.RecalculateDocumentItem(document, item);
            }
        }

        /// <summary>
        /// Overwrites all stored document totals with values computed from the current item
        /// amounts, without recomputing the items themselves.
        /// </summary>
        public void RecalculateDocumentRecapitulation(TDocument document)
        {
            DocumentPrices prices = CalculateDocumentPrices(document);
            SetDocumentPrices(document, prices);
        }

        /// <summary>
        /// Builds one sum per item from its home-currency Price and PriceVAT. The service then
        /// aggregates these using the rounding settings and the calculation reason.
        /// </summary>
        protected virtual List<SumOfAmounts> GetSumOfAmountsList(TDocument document, List<TDocumentItem> itemList, List<VatRateItem> vatRateItems, DocumentRoundingInfo roundingInfo, bool isDocumentInForeignCurrency)
        {
            SumOfAmounts[] sumOfAmountsFromDocumentItems = GetSumOfAmountsFromDocumentItems(itemList, item => item.Price, item => item.PriceVAT);
            return SumOfAmountsService.GetSumOfAmounts(document, vatRateItems, sumOfAmountsFromDocumentItems, roundingInfo, isDocumentInForeignCurrency, DocumentCalculationReason);
        }

        public virtual DocumentPrices CalculateDocumentPrices(TDocument document)
        {
            List<VatRateItem> vatRateItems = App.Session.VatRateItems;
            // True only for documents implementing the foreign-currency interface whose
            // IsDocumentInForeignCurrency flag is set. A foreign-capable document in home currency
            // takes the else branch.
            bool isDocumentInForeignCurrency = document is IForeignCurrencyDocument { IsDocumentInForeignCurrency: true };
            DocumentRoundingInfo roundingInfoUsedOnDocument = DocumentRoundingInfoProvider.GetRoundingInfoUsedOnDocument(document);
            List<TDocumentItem> itemList = GetItemList(document);
            DocumentPrices result = GetDocumentPricesFromSumOfAmounts(GetSumOfAmountsList(document, itemList, vatRateItems, roundingInfoUsedOnDocument, isDocumentInForeignCurrency), vatRateItems);
            if (isDocumentInForeignCurrency)
            {
                var foreignCurrencyDocument = (IForeignCurrencyDocument)document;
                // convert to home currency
                List<IForeignCurrencyDocumentItem> foreignCurrencyDocumentItemsList = itemList.OfType<IForeignCurrencyDocumentItem>().ToList();
                // Items without foreign-currency support are left out of the foreign sums below.
                // The mismatch is logged but does not stop the calculation.
                if (foreignCurrencyDocumentItemsList.Count != itemList.Count)
                {
                    LogProvider.ErrorLog.LogError(LoggedError.Create(
                        $"Foreign currency document of type {document.GetType().FullName} has some items which do not support foreign currency.", GetType().Name + "." + nameof(CalculateDocumentPrices)));
                }
                SumOfAmounts[] sumOfAmountsFromDocumentItems = GetSumOfAmountsFromDocumentItems(foreignCurrencyDocumentItemsList, item => ((IForeignCurrencyDocumentItem)item).PriceInForeignCurrency,
                    item => ((IForeignCurrencyDocumentItem)item).PriceVatInForeignCurrency);
                List<SumOfAmounts> sumOfAmountsList = SumOfAmountsService.GetSumOfAmounts(document, vatRateItems, sumOfAmountsFromDocumentItems, roundingInfoUsedOnDocument, true, DocumentCalculationReason);
                // The foreign total without rounding is the sum of tax base plus VAT over all rate
                // groups. The rounded total and the rounding amount are summed separately from the
                // service's results.
                result.TotalPriceWithoutRoundingInForeignCurrency = sumOfAmountsList.Sum(s => s.TaxBase + s.VAT);
                result.TotalPriceInForeignCurrency = sumOfAmountsList.Sum(s => s.TotalAmount);
                result.RoundingAmountInForeignCurrency = sumOfAmountsList.Sum(s => s.RoundingAmount);
                // The home total is derived from the rounded foreign total, not from the home item
                // sums. Nullable .Value throws when the exchange rate or quantity is missing.
                decimal newHomeCurrencyTotalPriceWithVat = ForeignCurrencyConverter.ConvertAmountToHomeCurrency(result.TotalPriceInForeignCurrency, foreignCurrencyDocument.ExchangeRate.Value, foreignCurrencyDocument.ExchangeRateQuantity.Value);
                newHomeCurrencyTotalPriceWithVat = RoundingService.Round(newHomeCurrencyTotalPriceWithVat, roundingInfoUsedOnDocument.ForeignCurrencyDocument);
                // Home rounding is the gap between the converted total and the home item sums. For
                // example, if the converted and rounded total is 2500.00 and the home sum without
                // rounding is 2499.96, RoundingAmount becomes 0.04 and TotalPriceWithVAT becomes
                // 2500.00.
                result.RoundingAmount = newHomeCurrencyTotalPriceWithVat - result.TotalPriceWithVatWithoutRounding;
                result.TotalPriceWithVAT = newHomeCurrencyTotalPriceWithVat;
            }
            else
            {
                // In home currency the foreign fields mirror the home ones. For example, a total
                // of 1000.40 with rounding 0.40 gives a foreign total without rounding of 1000.00.
                result.TotalPriceInForeignCurrency = result.TotalPriceWithVAT;
                result.RoundingAmountInForeignCurrency = result.RoundingAmount;
                result.TotalPriceWithoutRoundingInForeignCurrency = result.TotalPriceInForeignCurrency - result.RoundingAmountInForeignCurrency;
            }

            return result;
        }


        /// <summary>
        /// Process list of rates got directly from API and create document prices from that data
        /// </summary>
        /// <param name="sumOfAmountsList"></param>
        /// <param name="vatRateItems">list of vat rates got from API</param>
        /// <returns></returns>
        private static DocumentPrices GetDocumentPricesFromSumOfAmounts(IEnumerable<SumOfAmounts> sumOfAmountsList, List<VatRateItem> vatRateItems)
        {
            DocumentPrices result = new DocumentPrices();
            foreach (SumOfAmounts sumOfAmounts in sumOfAmountsList)
            {
                // The bucket comes from the matching VAT rate's Key. If no rate matches and
                // RateVAT is 6, the bucket is "none". If no rate matches and RateVAT is anything
                // else, the type is null, no case applies, and the amounts count only toward the
                // unrounded total.
                VatRateItem rateVatItem = vatRateItems.Find(i => i.VatSort == sumOfAmounts.RateVAT);
                string rateVatType = rateVatItem != null || sumOfAmounts.RateVAT != 6 ? rateVatItem?.Key : "none";
                switch (rateVatType)
                {
                    case "none":
                        // base without VAT.
                        result.Price += sumOfAmounts.TaxBase;
                        // Rounding is taken only from groups in the "none" bucket. Rounding
                        // reported on other rate groups is not added to the document's rounding.
                        result.RoundingAmount += sumOfAmounts.RoundingAmount;
                        break;
                    case "low": // Low VAT rate
                        result.PriceLow += sumOfAmounts.TaxBase;
                        result.PriceLowVAT += sumOfAmounts.VAT;
                        break;
                    case "high": // High VAT rate
                        result.PriceHigh += sumOfAmounts.TaxBase;
                        result.PriceHighVAT += sumOfAmounts.VAT;
                        break;
                    case "third": // Third VAT rate
                        result.PriceThird += sumOfAmounts.TaxBase;
                        result.PriceThirdVAT += sumOfAmounts.VAT;
                        break;
                }
                // Every group, including unmatched ones, adds its tax base plus VAT here. For
                // example, a low group of 100 plus 12 and a none group with rounding 0.20 give 112
                // without rounding and a TotalPriceWithVAT of 112.20.
                result.TotalPriceWithVatWithoutRounding += sumOfAmounts.TaxBase + sumOfAmounts.VAT;
            }
            result.TotalPriceWithVAT = result.TotalPriceWithVatWithoutRounding + result.RoundingAmount;
            return result;
        }

        protected SumOfAmounts[] GetSumOfAmountsFromDocumentItems(IEnumerable<IDocumentItem> items, Func<IDocumentItem, decimal> priceGetter, Func<IDocumentItem, decimal> vatGetter)
        {
            // Returns one entry per item, in item order, using the given getters. This lets the
            // same code sum either home or foreign item prices.
            return items.Select(item => ItemCalculationService.GetSumOfAmountsFromDocumentItem(item, priceGetter, vatGetter))
                .ToArray();
        }

        public void SetDocumentPrices(TDocument document, DocumentPrices prices)
        {
            document.Price = prices.Price;
            document.PriceLow = prices.PriceLow;
            document.PriceLowVAT = prices.PriceLowVAT;
            document.PriceHigh = prices.PriceHigh;
            document.PriceHighVAT = prices.PriceHighVAT;
            document.PriceThird = prices.PriceThird;
            document.PriceThirdVAT = prices.PriceThirdVAT;
            // Totals go through virtual hooks, so subclasses can store a different total than the
            // computed one. The other fields are copied directly.
            document.TotalPriceWithVAT = GetDocumentTotalPriceWithVat(document, prices);
            document.RoundingAmount = prices.RoundingAmount;
            if (document is IForeignCurrencyDocument documentInForeignCurrency)
            {
                documentInForeignCurrency.TotalPriceInForeignCurrency = GetDocumentTotalPriceInForeignCurrency(document, prices);
                documentInForeignCurrency.RoundingAmountInForeignCurrency = prices.RoundingAmountInForeignCurrency;
                // Derived from the values just stored, not from
                // prices.TotalPriceWithoutRoundingInForeignCurrency. This keeps it consistent with
                // an overridden foreign total.
                documentInForeignCurrency.TotalPriceWithoutRoundingInForeignCurrency = documentInForeignCurrency.TotalPriceInForeignCurrency - documentInForeignCurrency.RoundingAmountInForeignCurrency;
            }
        }

        /// <summary>
        /// A stored RoundingAmount takes precedence. Otherwise the rounding is the total minus the
        /// sum of item Price plus PriceVAT. For example, a total of 1000 over items summing to
        /// 999.60 gives 0.40.
        /// </summary>
        public decimal CalculateDocumentRounding(TDocument document)
        {
            if (document.RoundingAmount.HasValue)
            {
                return document.RoundingAmount.Value;
            }

            decimal documentItemsPricePrecise =
                document.Items.Sum(item => item.Price + item.PriceVAT);

            return document.TotalPriceWithVAT -
                   documentItemsPricePrecise;
        }

        /// <summary>
        /// A virtual hook so that subclasses can choose which items take part in
        /// CalculateDocumentPrices.
        /// </summary>
        public virtual List<TDocumentItem> GetItemList(TDocument document)
        {
            return document.Items.AsList();
        }

        /// <summary>
        /// A hook for the home total written by SetDocumentPrices. The default stores the computed
        /// total unchanged.
        /// </summary>
        protected virtual decimal GetDocumentTotalPriceWithVat(TDocument document, DocumentPrices prices)
        {
            return prices.TotalPriceWithVAT;
        }

        /// <summary>
        /// A hook for the foreign total written by SetDocumentPrices. Its result also determines
        /// the stored foreign total without rounding.
        /// </summary>
        protected virtual decimal GetDocumentTotalPriceInForeignCurrency(TDocument document, DocumentPrices prices)
        {
            return prices.TotalPriceInForeignCurrency;
        }
    }
}
