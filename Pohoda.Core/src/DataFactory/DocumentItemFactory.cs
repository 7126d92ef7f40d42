/*
 * Builds document items for one document type in four ways: blank items with the document's
 * default VAT settings, items filled from an item template, child items of Complet or Suite
 * templates, and copies of existing items. InstantiateFromItemTemplate runs fixed steps in order:
 * VAT, registration number, warranty, subclass hooks, then pricing. Pricing comes last because it
 * looks up the VAT rate item by the RateVAT chosen earlier. Services are resolved from the
 * MvvmCross IoC container, and company settings are read from App.Session. Optional item features
 * (foreign currency, registration numbers, warranty, user-modified VAT) apply only when the item
 * type implements the matching interface.
 */
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.DataTypes;
using Pohoda.Core.DataTypes.Results;
using Pohoda.Core.EntityService;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.EntityService.Services.GeneralLists;
using Pohoda.Core.Extensions;
using Pohoda.Core.Services;
using Pohoda.Core.Services.Calculations.CalculationProviders;
using Pohoda.Core.Services.Calculations.Documents;
using Pohoda.Core.Services.Calculations.DocumentItems;
using Pohoda.Core.Services.ItemTemplatePriceServices;
using Pohoda.Core.Util;
using Velsara.Common.Extensions;
using Velsara.Common.Extensions.SpecificEnumExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Guid = System.Guid;

namespace Pohoda.Core.DataFactory
{
    /// <summary>
    /// The new() constraints let the factory create items directly; subclasses change behaviour by
    /// overriding the virtual steps.
    /// </summary>
    public abstract class DocumentItemFactory<TDocument, TDocumentItem>
                where TDocument : Document<TDocumentItem>, new()
                where TDocumentItem : DocumentItem, new()
    {
        #region DI properties
        /// <summary>
        /// Filled on first use of UserInteractionService, so the service is resolved once per
        /// factory instance and then reused.
        /// </summary>
        private IUserInteractionService userInteractionService;
        private IUserInteractionService UserInteractionService
            => userInteractionService ??= Mvx.IoCProvider.Resolve<IUserInteractionService>();

        private IDocumentService<TDocument> documentService;

        /// <summary>
        /// Resolved lazily the same way and exposed to subclasses, so every step uses the same
        /// document service instance.
        /// </summary>
        protected IDocumentService<TDocument> DocumentService
            => documentService ??= Mvx.IoCProvider.Resolve<IDocumentService<TDocument>>();
        #endregion

        /// <summary>
        /// Makes a new empty line under the parent document: quantity 1, unit price 0, and VAT
        /// settings taken from the document service defaults rather than from any template.
        /// </summary>
        public virtual TDocumentItem Instantiate(Guid parentGuid)
        {
            var quantityToSet = 1;

            // The default price VAT type is read twice, once for the reverse-charge flag and once
            // for the pay-VAT flag. RateVAT stores the numeric value of the default VAT sort.
            var documentItem = new TDocumentItem
            {
                Guid = Guid.NewGuid(),
                MasterGuid = parentGuid,

                Quantity = quantityToSet,
                UnitPrice = 0,

                ReverseCharge = DocumentService.GetDefaultPriceVatTypeForDocument().ToReverseChargeBool(),
                PayVAT = DocumentService.GetDefaultPriceVatTypeForDocument().ToPayVatBool(),
                RateVAT = (int)DocumentService.GetDefaultVatSortTypeForDocument(),
            };

            return documentItem;
        }

        /// <summary>
        /// Creates an item from a template for the given document. SetVatType must run before
        /// CalculateAndSetPriceProperties, because pricing finds its VAT rate item by the RateVAT
        /// set here. Subclass hooks run before pricing so that any property they change feeds into
        /// the calculation.
        /// </summary>
        public virtual DocumentItemFromItemTemplateResult<TDocumentItem> InstantiateFromItemTemplate(
            TransferredItemTemplateInfo itemTemplateInfo, TDocument document, SellingPrice sellingPrice, TransferredRegistrationNumberInfo registrationNumberInfo = null)
        {
            var result = new DocumentItemFromItemTemplateResult<TDocumentItem>();
            var itemTemplate = itemTemplateInfo.Entity;

            // Quantity starts as the template info's transferred quantity. Registration number
            // info can later replace it.
            var documentItem = new TDocumentItem
            {
                Guid = Guid.NewGuid(),
                ItemTemplateGuid = itemTemplate.Guid,
                Code = itemTemplate.Code,
                Text = itemTemplate.Name,
                Unit = itemTemplate.Unit,
                Quantity = itemTemplateInfo.TransferredQuantity,

                DiscountPercentage = itemTemplate.DiscountPercentage,
                ItemTemplateType = (int)itemTemplate.Type,
                Note = itemTemplate.AdditionalText,
                CurrencySymbol = document.CurrencySymbol,
            };

            result.DocumentItem = documentItem;

            SetVatType(document, result.DocumentItem, itemTemplate, sellingPrice);
            // Sets the template's registration number type first; the registration number step
            // that follows checks that type against the company's supported types.
            FillRegistrationNumberType(itemTemplate.RegistrationNumberType, result.DocumentItem);

            // With no registration number info, the item keeps the quantity transferred from the
            // template.
            if (registrationNumberInfo != null)
            {
                FillDocumentItemFromRegistrationNumberInfo(registrationNumberInfo, result.DocumentItem);
            }

            FillWarrantyProperties(itemTemplate, result.DocumentItem);

            ModifyPropertiesByDocumentType(itemTemplate, result.DocumentItem);
            TransferSpecificProperties(itemTemplateInfo, result.DocumentItem);

            // Runs last. For Complet and Suite templates it also zeroes the unit price and VAT
            // rate before totals are computed.
            CalculateAndSetPriceProperties(document, sellingPrice, itemTemplate, result.DocumentItem);

            return result;
        }

        /// <summary>
        /// Chooses RateVAT, PayVAT and ReverseCharge for a template-based item. Rules apply in
        /// order, and later rules override earlier ones: payer status, third-rate validity, then
        /// reverse charge.
        /// </summary>
        protected virtual void SetVatType(TDocument document, TDocumentItem documentItem, ItemTemplate itemTemplate, SellingPrice sellingPrice)
        {
            // The selling price decides whether the price includes VAT, unless there is no selling
            // price or the template is of Text type; then the template's own PayVAT is used.
            var isVatIncluded = sellingPrice != null && itemTemplate.Type != ItemTemplateTypeEnum.Text ? sellingPrice.IsVatIncluded : itemTemplate.PayVAT;

            // A company that is not a VAT payer always gets rate 0, whatever the template says.
            documentItem.RateVAT = IsCompanyVatPayer() ? itemTemplate.RateVAT : 0;

            var vatRateItemService = Mvx.IoCProvider.Resolve<IVatRateItemService>();
            var documentCalculationService = Mvx.IoCProvider.Resolve<IDocumentCalculationService<TDocument, TDocumentItem>>();

            // If the third VAT rate is not valid on the document's VAT validity date, an item on
            // rate 3 falls back to rate 1.
            if (!vatRateItemService.IsThirdVatRateValid(documentCalculationService.GetDocumentVatRateValidityDate(document))
                && documentItem.RateVAT == 3) // Third vat rate
            {
                documentItem.RateVAT = 1; // First vat rate
            }

            // Document-level reverse charge counts only when the document supports it, has it set,
            // and the app runs with the Czech locale.
            bool isReverseCharge = (document as IDocumentWithReverseCharge)?.ReverseCharge == true && ApplicationLocale.IsCzech;
            bool isCompanyVatPayer = IsCompanyVatPayer();

            // Example: a VAT-payer company, no reverse charge, and a selling price with VAT
            // included give PayVAT true. Any reverse charge forces PayVAT false.
            documentItem.PayVAT = !isReverseCharge && isCompanyVatPayer && isVatIncluded;
            // An item is reverse-charged when the document is, or when the company pays VAT and
            // the template is marked reverse charge.
            documentItem.ReverseCharge = isReverseCharge || (isCompanyVatPayer && itemTemplate.ReverseCharge);

            // Reverse-charged items always end with rate 0, overriding the rate chosen above.
            if (documentItem.ReverseCharge)
            {
                documentItem.RateVAT = 0;
            }
        }

        /// <summary>
        /// Read from the session on every call, so it reflects the current company.
        /// </summary>
        private static bool IsCompanyVatPayer()
        {
            return App.Session.Company.PayerType == PayerTypeEnum.VatPayer;
        }

        /// <summary>
        /// Copies warranty data only when the item type supports warranty; otherwise the item is
        /// left unchanged.
        /// </summary>
        private static void FillWarrantyProperties(IWarrantySupport itemTemplate, TDocumentItem documentItem)
        {
            if (documentItem is IWarrantySupport warrantySupportDocumentItem)
            {
                warrantySupportDocumentItem.CopyWarrantyFrom(itemTemplate);
            }
        }

        /// <summary>
        /// Has no effect for item types that do not implement IRegistrationNumberTypeSupport.
        /// </summary>
        public void FillRegistrationNumberType(RegistrationNumberType registrationNumberType, TDocumentItem documentItem)
        {
            if (documentItem is IRegistrationNumberTypeSupport registrationNumberTypeSupport)
            {
                registrationNumberTypeSupport.ItemTemplateRegistrationNumberType = registrationNumberType;
            }
        }

        /// <summary>
        /// Applies a chosen registration number to the item. It has no effect when the feature is
        /// off.
        /// </summary>
        public void FillDocumentItemFromRegistrationNumberInfo(TransferredRegistrationNumberInfo registrationNumberInfo, TDocumentItem documentItem)
        {
            if (!AppFeatureDetection.AreRegistrationNumbersSupported)
            {
                return;
            }

            if (documentItem is IRegistrationNumberSupport documentItemWithRegistrationNumberSupport)
            {
                // If the company does not support this registration number type, the method
                // returns before the Guid and quantity are set, and the expiration date is skipped
                // too.
                if (documentItemWithRegistrationNumberSupport.ItemTemplateRegistrationNumberType.NotIn(AppFeatureDetection.SupportedRegistrationNumbersByCompany))
                {
                    return;
                }

                documentItemWithRegistrationNumberSupport.RegistrationNumberGuid = registrationNumberInfo.Id;
                // The shared empty-registration-number name is stored as null rather than as text.
                documentItemWithRegistrationNumberSupport.RegistrationNumberName = registrationNumberInfo.Entity.Name == SharedStrings.EmptyRegistrationNumber ? null : registrationNumberInfo.Entity.Name;
                // The registration number's transferred quantity replaces the quantity taken from
                // the template.
                documentItem.Quantity = registrationNumberInfo.TransferredQuantity;
            }

            // The expiration date is copied whenever the item supports it, even if the item does
            // not implement IRegistrationNumberSupport.
            if (documentItem is IRegistrationNumberWithExpirationSupport documentItemWithRegistrationNumberWithExpirationSupport)
            {
                documentItemWithRegistrationNumberWithExpirationSupport.ExpirationDate = registrationNumberInfo.Entity.ExpirationDate;
            }
        }

        /// <summary>
        /// Shows a single warning if at least one result reports a changed VAT rate. Nothing is
        /// shown for an empty list.
        /// </summary>
        public async Task ProcessDocumentItemResultsAndShowMessageIfNeeded(
            List<DocumentItemCloneResult<TDocumentItem>> documentItemFromItemTemplateResults)
        {
            if (documentItemFromItemTemplateResults.Any(x => x.WasVatRateChanged))
            {
                await UserInteractionService.ShowAlertDialogAsync(SharedStrings.Warning, SharedStrings.VatRateHasBeenChangedCheckDocumentItems);
            }
        }

        /// <summary>
        /// Hook for document-specific changes; the base version does nothing.
        /// </summary>
        protected virtual void ModifyPropertiesByDocumentType(ItemTemplate itemTemplate, TDocumentItem item) { }

        /// <summary>
        /// Hook for copying extra template info to the item; the base version does nothing.
        /// </summary>
        protected virtual void TransferSpecificProperties(TransferredItemTemplateInfo itemTemplateInfo, TDocumentItem item) { }

        /// <summary>
        /// Clears every VAT-related field, leaving an item with no VAT, no rate and no reverse
        /// charge.
        /// </summary>
        protected void SetVatAndReverseCharge(TDocumentItem item)
        {
            item.PayVAT = false;
            item.ReverseCharge = false;
            item.RateVAT = 0;
            item.PriceVAT = 0M;
        }

        /// <summary>
        /// Sets unit price, then price and VAT, from the template price service chosen for
        /// TDocument. It uses the foreign-currency path only when both the document and the item
        /// support foreign currency.
        /// </summary>
        protected virtual void CalculateAndSetPriceProperties(TDocument document,
                    SellingPrice sellingPrice, ItemTemplate itemTemplate, TDocumentItem item)
        {
            // Matched on the RateVAT already set by SetVatType.
            var selectedVatRateItem = App.Session.VatRateItems.Find(x => x.VatSort == item.RateVAT);

            var docItemCalcService = DocumentItemCalculationServiceProvider.Instance.CreateDocumentItemCalculationService<TDocument, TDocumentItem>(document);
            var itemTemplatePriceService = Mvx.IoCProvider.Resolve<ItemTemplatePriceForDocumentResolver>().GetItemTemplatePriceServiceByDocumentType(typeof(TDocument));

            // A foreign-currency document whose item type lacks foreign-currency support falls
            // through to the home-currency path below.
            if (document is IForeignCurrencyDocument foreignCurrencyDocument)
            {
                if (item is IForeignCurrencyDocumentItem foreignCurrencyDocumentItem)
                {
                    var exchangeRate = foreignCurrencyDocument.ExchangeRate;
                    var exchangeRateQuantity = foreignCurrencyDocument.ExchangeRateQuantity;

                    docItemCalcService.ForeignCurrencyDocumentItemCalculationService
                        .CalculateAndSetDocumentItemUnitPrice(foreignCurrencyDocumentItem, itemTemplatePriceService.GetItemTemplatePrice(itemTemplate), sellingPrice, foreignCurrencyDocument);

                    // Runs between unit price and totals, so Complet and Suite items are totalled
                    // from a zero unit price.
                    SetDocumentItemPropertiesForCompletAndSuite(itemTemplate, item);

                    docItemCalcService.CalculateAndSetDocumentItemPriceAndVat(item, selectedVatRateItem, exchangeRate, exchangeRateQuantity);
                    // Returning here stops the home-currency calculation below from overwriting
                    // the foreign-currency result.
                    return;
                }
            }

            // With no selling price, the rounding passed on is null.
            docItemCalcService.CalculateAndSetDocumentItemUnitPrice(item, itemTemplatePriceService.GetItemTemplatePrice(itemTemplate), sellingPrice?.Rounding);
            SetDocumentItemPropertiesForCompletAndSuite(itemTemplate, item);

            docItemCalcService.CalculateAndSetDocumentItemPriceAndVat(item, selectedVatRateItem);
        }

        /// <summary>
        /// Creates the child items of a Complet or Suite parent, linking each to the parent item
        /// through its Guid and the relation type. Templates with no entity are skipped.
        /// </summary>
        public IEnumerable<DocumentItemFromItemTemplateResult<TDocumentItem>> InstantiateCompleteOrSuitItemsFromItemTemplate(
                    TransferredItemTemplateInfo parentItemTemplateInfo, TDocument document, DocumentItemRelationType relationType, Guid parentItemGuid,
                    IEnumerable<TransferredItemTemplateInfo> itemTemplateTransferInfos, SellingPrice sellingPrice)
        {
            var itemResultsToReturn = new List<DocumentItemFromItemTemplateResult<TDocumentItem>>();

            foreach (var itemTemplateInfo in itemTemplateTransferInfos)
            {
                if (itemTemplateInfo.Entity != null)
                {
                    // The child quantity is multiplied by the parent's transferred quantity.
                    // Example: 2 per parent times a parent quantity of 3 gives 6; a missing
                    // template quantity gives 0. This writes back into the passed info object.
                    itemTemplateInfo.TransferredQuantity = itemTemplateInfo.Entity.Quantity.GetValueOrDefault() * parentItemTemplateInfo.TransferredQuantity;

                    // Children are built without registration number info.
                    var itemResult = InstantiateFromItemTemplate(itemTemplateInfo, document, sellingPrice);
                    itemResult.DocumentItem.ParentItemGuid = parentItemGuid;
                    itemResult.DocumentItem.RelationType = (int)relationType;

                    itemResultsToReturn.Add(itemResult);
                }
            }

            return itemResultsToReturn;
        }

        /// <summary>
        /// Only Complet and Suite templates are affected. Their unit price and VAT rate are zeroed,
        /// including the foreign-currency unit price when the item has one.
        /// </summary>
        protected void SetDocumentItemPropertiesForCompletAndSuite(ItemTemplate itemTemplate, TDocumentItem item)
        {
            if (itemTemplate.Type.NotIn(ItemTemplateTypeEnum.Complet, ItemTemplateTypeEnum.Suite))
            {
                return;
            }

            item.UnitPrice = 0;
            item.RateVAT = 0;

            if (item is IForeignCurrencyDocumentItem foreignCurrencyDocItem)
            {
                foreignCurrencyDocItem.UnitPriceInForeignCurrency = 0M;
            }
        }

        /// <summary>
        /// Copies an item's data into a new instance. The Guid is kept, MasterGuid is set to
        /// Guid.Empty, and QuantityOnApi is reset to 0. Optional interface data is copied by the
        /// helpers that follow.
        /// </summary>
        public virtual async Task<DocumentItemCloneResult<TDocumentItem>> CloneDocumentItemInstance(TDocumentItem originalDocumentItem)
        {
            var clonedDocumentItemCloneResult = new DocumentItemCloneResult<TDocumentItem>();

            var documentItem = new TDocumentItem
            {
                Guid = originalDocumentItem.Guid,
                MasterGuid = Guid.Empty,

                ActivityGuid = originalDocumentItem.ActivityGuid,
                CentreGuid = originalDocumentItem.CentreGuid,
                Code = originalDocumentItem.Code,
                Text = originalDocumentItem.Text,
                Quantity = originalDocumentItem.Quantity,
                Unit = originalDocumentItem.Unit,
                DiscountPercentage = originalDocumentItem.DiscountPercentage,

                ItemTemplateType = originalDocumentItem.ItemTemplateType,
                ItemTemplateGuid = originalDocumentItem.ItemTemplateGuid,

                UnitPrice = originalDocumentItem.UnitPrice,
                Price = originalDocumentItem.Price,
                RateVAT = originalDocumentItem.RateVAT,
                PayVAT = originalDocumentItem.PayVAT,
                PriceVAT = originalDocumentItem.PriceVAT,
                IsDeleted = originalDocumentItem.IsDeleted,
                QuantityOnApi = 0,

                ReverseCharge = originalDocumentItem.ReverseCharge,
                ParentItemGuid = originalDocumentItem.ParentItemGuid,
                RelationType = originalDocumentItem.RelationType,
                Note = originalDocumentItem.Note,
            };

            clonedDocumentItemCloneResult.DocumentItem = documentItem;

            // Copies foreign-currency prices only when both items support them.
            CloneDocumentItemForeignCurrencyProperties(clonedDocumentItemCloneResult.DocumentItem, originalDocumentItem);

            // Awaited because the registration number name is loaded from storage rather than
            // copied.
            await CloneRegistrationNumberProperties(originalDocumentItem, clonedDocumentItemCloneResult.DocumentItem);
            CloneWarrantyProperties(originalDocumentItem, clonedDocumentItemCloneResult.DocumentItem);

            CloneIsVatModifiedByUser(clonedDocumentItemCloneResult.DocumentItem, originalDocumentItem);

            return clonedDocumentItemCloneResult;
        }

        /// <summary>
        /// Copies registration number type, Guid and expiration date. The name is looked up again
        /// by Guid.
        /// </summary>
        private static async Task CloneRegistrationNumberProperties(TDocumentItem originalDocumentItem, TDocumentItem newDocumentItem)
        {
            if (!AppFeatureDetection.AreRegistrationNumbersSupported)
            {
                return;
            }

            if (originalDocumentItem is IRegistrationNumberSupport originalRegNrSupport && newDocumentItem is IRegistrationNumberSupport newRegNrSupport)
            {
                // An unsupported registration number type returns early, so the expiration date is
                // not copied either.
                if (originalRegNrSupport.ItemTemplateRegistrationNumberType.NotIn(AppFeatureDetection.SupportedRegistrationNumbersByCompany))
                {
                    return;
                }

                newRegNrSupport.ItemTemplateRegistrationNumberType = originalRegNrSupport.ItemTemplateRegistrationNumberType;
                newRegNrSupport.RegistrationNumberGuid = originalRegNrSupport.RegistrationNumberGuid;

                // The name is fetched only when a Guid exists. It stays null if the lookup returns
                // nothing.
                if (originalRegNrSupport.RegistrationNumberGuid.HasValue)
                {
                    var registrationNumberService = Mvx.IoCProvider.Resolve<RegistrationNumberService>();
                    var idWithName = await registrationNumberService.GetIdWithNameByIdAsync(originalRegNrSupport.RegistrationNumberGuid.Value);

                    newRegNrSupport.RegistrationNumberName = idWithName?.Name;
                }
            }

            if (originalDocumentItem is IRegistrationNumberWithExpirationSupport originalRegNumExpSupport && newDocumentItem is IRegistrationNumberWithExpirationSupport newRegNumExpSupport)
            {
                newRegNumExpSupport.ExpirationDate = originalRegNumExpSupport.ExpirationDate;
            }
        }

        /// <summary>
        /// Copies warranty only when both the original and the new item support it.
        /// </summary>
        private static void CloneWarrantyProperties(TDocumentItem originalDocumentItem, TDocumentItem newDocumentItem)
        {
            if (originalDocumentItem is IWarrantySupport warrantySupportOriginalDocumentItem && newDocumentItem is IWarrantySupport warrantySupportNewDocumentItem)
            {
                warrantySupportNewDocumentItem.CopyWarrantyFrom(warrantySupportOriginalDocumentItem);
            }
        }

        /// <summary>
        /// Copies unit price, price and VAT in foreign currency. It does nothing unless both items
        /// are foreign-currency items.
        /// </summary>
        private void CloneDocumentItemForeignCurrencyProperties(TDocumentItem newDocumentItem, TDocumentItem originalDocumentItem)
        {
            if (originalDocumentItem is not IForeignCurrencyDocumentItem foreignCurrencyOriginalDocumentItem)
            {
                return;
            }

            if (newDocumentItem is not IForeignCurrencyDocumentItem foreignCurrencyNewDocumentItem)
            {
                return;
            }

            foreignCurrencyNewDocumentItem.UnitPriceInForeignCurrency = foreignCurrencyOriginalDocumentItem.UnitPriceInForeignCurrency;
            foreignCurrencyNewDocumentItem.PriceInForeignCurrency = foreignCurrencyOriginalDocumentItem.PriceInForeignCurrency;
            foreignCurrencyNewDocumentItem.PriceVatInForeignCurrency = foreignCurrencyOriginalDocumentItem.PriceVatInForeignCurrency;
        }

        /// <summary>
        /// Keeps the flag showing the user edited VAT, and does so only when both items support it.
        /// </summary>
        private void CloneIsVatModifiedByUser(TDocumentItem newDocumentItem, TDocumentItem originalDocumentItem)
        {
            if (originalDocumentItem is not IVatModifiedByUserSupport originalDocumentVatModifiedByUserSupport)
            {
                return;
            }
            if (newDocumentItem is not IVatModifiedByUserSupport newDocumentVatModifiedByUserSupport)
            {
                return;
            }

            newDocumentVatModifiedByUserSupport.IsVatModifiedByUser = originalDocumentVatModifiedByUserSupport.IsVatModifiedByUser;
        }
    }
}
