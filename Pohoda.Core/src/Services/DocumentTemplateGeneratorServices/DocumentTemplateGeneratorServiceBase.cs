/*
 * Builds new documents, with their items, from a stored document template: one document per
 * template business partner, or a single document when the template has zero or one partner.
 * CreateDocumentsFromDocumentTemplate re-reads the template and checks that the user may add the
 * documents. It then creates a document through the overridable InstantiateDocumentFromTemplate,
 * checks item-template stock and recalculates the recapitulation. Instantiation runs in a fixed
 * order: factory, header copy, item copy returning a template-item-to-document-item Guid map,
 * parent-link remapping, then variable substitution in texts. CurrentViewModel is the shared state
 * that DoWithViewModel sets and restores.
 */
using MvvmCross;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Interfaces;
using Pohoda.Core.EntityService;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.EntityService.Services.DocumentTemplates;
using Pohoda.Core.Extensions;
using Pohoda.Core.Providers;
using Pohoda.Core.Services.Calculations;
using Pohoda.Core.Services.Calculations.CalculationProviders;
using Pohoda.Core.Services.Calculations.Documents;
using Pohoda.Core.Services.Calculations.ItemTemplate;
using Pohoda.Core.Services.Calculations.Rounding;
using Pohoda.Core.Services.UserCompanyRightsCheck;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels;
using Velsara.Calculations.Rounding.Enums;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using Velsara.DocumentTemplateVariables.Services;
using Velsara.DocumentTemplateVariables.VariableDefinition.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.Services.DocumentTemplateGeneratorServices
{
    /// <summary>
    /// The new() constraints let the class create the factory, documents and items directly.
    /// </summary>
    [IocRegisterIncludingInterfacesAsMultiInstance]
    public abstract class DocumentTemplateGeneratorServiceBase<TDocument, TDocumentItem, TDocumentFactory, TNumericalSeries>
        : IDocumentTemplateGeneratorService<TDocument>
            where TDocument : Document<TDocumentItem>, new()
            where TDocumentItem : DocumentItem, new()
            where TDocumentFactory : DocumentFactory<TDocument, TDocumentItem>, new()
            where TNumericalSeries : NumericalSeriesBase, new()
    {
        /// <summary>
        /// Backing fields for the lazy properties below; each stays null until its property is
        /// first read.
        /// </summary>
        private TDocumentFactory documentFactory;

        private IDocumentService<TDocument> documentService;

        private BusinessPartnerService businessPartnerService;

        private DeliveryAddressService deliveryAddressService;

        /// <summary>
        /// Each property creates or resolves its service on first access and reuses the stored
        /// instance afterwards.
        /// </summary>
        protected TDocumentFactory DocumentFactory => documentFactory ?? (documentFactory = new TDocumentFactory());

        protected IDocumentService<TDocument> DocumentService => documentService ?? (documentService = Mvx.IoCProvider.Resolve<IDocumentService<TDocument>>());

        protected BusinessPartnerService BusinessPartnerService => businessPartnerService ?? (businessPartnerService = Mvx.IoCProvider.Resolve<BusinessPartnerService>());

        protected DeliveryAddressService DeliveryAddressService => deliveryAddressService ?? (deliveryAddressService = Mvx.IoCProvider.Resolve<DeliveryAddressService>());

        /// <summary>
        /// Set only through DoWithViewModel and null until then; it is handed to the view-model
        /// context for the rights check in CreateDocumentsFromDocumentTemplate.
        /// </summary>
        protected IViewModel CurrentViewModel { get; private set; }

        /// <summary>
        /// Returns an error with an empty list when the rights check fails or the user declines a
        /// stock shortage. With several partners a shortage gives an error carrying a message;
        /// otherwise the result is OK with the generated documents.
        /// </summary>
        public async Task<CommonOperationResult<List<TDocument>>> CreateDocumentsFromDocumentTemplate(DocumentTemplate documentTemplate, CancellationToken token = default)
        {
            List<TDocument> documents = new List<TDocument>();

            // Used only to create the calculation service below.
            DateTime today = Mvx.IoCProvider.Resolve<IDateTimeService>().Today;

            // Only the Guid of the argument is used; the template is re-read with its children, so
            // BusinessPartners and Items are filled for the steps below.
            documentTemplate = await Mvx.IoCProvider.Resolve<DocumentTemplateService>().GetEntityWithChildrenAsync(documentTemplate.Guid, token);

            // The context provider carries CurrentViewModel only for the duration of the rights
            // check; the using scope ends right after it.
            using (Mvx.IoCProvider.Resolve<IViewModelContextProvider>().DoWithViewModel(CurrentViewModel))
            {
                // The number of documents requested is the partner count, so a template with no
                // partners asks for 0 here.
                if (!await Mvx.IoCProvider.Resolve<IUserCompanyRightsCheckService>().CanAddNewEntity<TDocument>(documentTemplate.BusinessPartners.Count))
                {
                    return CommonOperationResult.ErrorWithValue(string.Empty, documents);
                }
            }

            // A partner is passed on only when there is exactly one; with zero or several, the
            // first instantiated document gets no partner.
            DocumentTemplateBusinessPartner documentTemplateBusinessPartner = documentTemplate.BusinessPartners.Count == 1 ? documentTemplate.BusinessPartners.First() : null;
            IDocumentCalculationService<TDocument, TDocumentItem> documentCalculationService = DocumentCalculationServiceProvider.Instance.CreateDocumentCalculationService<TDocument, TDocumentItem>(today);

            // Zero or one partner gives 1 document, three partners give 3.
            int numberOfGeneratedDocuments = documentTemplate.BusinessPartners.Count <= 1 ? 1 : documentTemplate.BusinessPartners.Count;

            // Built up front so its items can be stock-checked; on the multi-partner path this
            // instance is used only for the check and is replaced in the loop below.
            TDocument instantiatedDocumentFromTemplate = await InstantiateDocumentFromTemplate(documentTemplate, documentTemplateBusinessPartner);

            // The number of documents to be generated is passed along with the items of this one
            // document.
            ItemTemplateQuantityCheckResult itemTemplateQuantityCheckResult =
                await DocumentService.CheckIfItemTemplatesHaveSufficientQuantity(instantiatedDocumentFromTemplate.Items,
                                                                                 token,
                                                                                 numberOfGeneratedDocuments);

            // Single-document path: a stock shortage can be accepted by the user instead of
            // stopping the generation.
            if (numberOfGeneratedDocuments == 1)
            {
                bool adjustItemTemplateQuantityOnProjectedStockOnly = false;

                if (!itemTemplateQuantityCheckResult.IsSufficientQuantity)
                {
                    // Declining returns an error with an empty message and no documents.
                    if (!await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowYesNoDialogAsync(SharedStrings.CreateInvoice, SharedStrings.RequiredQuantityOfSomeItemTemplateIsNotAvailable))
                    {
                        return CommonOperationResult.ErrorWithValue(string.Empty, documents);
                    }

                    // Accepting sets the flag that is passed to the quantity adjustment below.
                    adjustItemTemplateQuantityOnProjectedStockOnly = true;
                }

                // The VAT calculation method and the item defaults are set before quantities are
                // adjusted, so the adjustment and the recapitulation work on configured items.
                documentCalculationService.SetVatCalculationMethodForDocument(instantiatedDocumentFromTemplate);
                DocumentItemCalculationServiceProvider.Instance.CreateDocumentItemCalculationService<TDocument, TDocumentItem>(instantiatedDocumentFromTemplate).SetDefaultSettingsForDocumentItem(instantiatedDocumentFromTemplate);

                Mvx.IoCProvider.Resolve<IItemTemplateCalculationService>().AdjustDocumentItemsByAvailableStockQuantity<TDocument, TDocumentItem>(instantiatedDocumentFromTemplate,
                                                                                                                        adjustItemTemplateQuantityOnProjectedStockOnly,
                                                                                                                        itemTemplateQuantityCheckResult);

                // Recalculated last so the totals reflect the adjusted quantities.
                documentCalculationService.RecalculateDocumentRecapitulation(instantiatedDocumentFromTemplate);
                documents.Add(instantiatedDocumentFromTemplate);

                return CommonOperationResult.OkWithValue(documents);
            }

            // Multi-partner path: any shortage is fatal and the user is not asked.
            if (!itemTemplateQuantityCheckResult.IsSufficientQuantity)
            {
                return CommonOperationResult.ErrorWithValue(SharedStrings.DocumentsCannotBeCreatedFromTheTemplateBecauseThereAreNotEnoughStocksInStock, documents);
            }

            // Each partner gets a freshly instantiated document. Unlike the single path, only the
            // recapitulation is recalculated; no VAT method, item defaults or stock adjustment are
            // applied.
            foreach (DocumentTemplateBusinessPartner businessPartner in documentTemplate.BusinessPartners)
            {
                instantiatedDocumentFromTemplate = await InstantiateDocumentFromTemplate(documentTemplate, businessPartner);

                documentCalculationService.RecalculateDocumentRecapitulation(instantiatedDocumentFromTemplate);

                documents.Add(instantiatedDocumentFromTemplate);
            }

            return CommonOperationResult.OkWithValue(documents);
        }

        /// <summary>
        /// Saves the previous CurrentViewModel and returns a handle that restores it on dispose, so
        /// nested using blocks unwind to the outer value.
        /// </summary>
        public UsingBlockExecutionHandler DoWithViewModel(IViewModel viewModel)
        {
            var originalCurrentViewModel = CurrentViewModel;

            CurrentViewModel = viewModel;

            return new UsingBlockExecutionHandler(() => { CurrentViewModel = originalCurrentViewModel; });
        }

        /// <summary>
        /// Public variant without a business partner. It does not remap parent links or transform
        /// variable texts; it returns the template-item-to-document-item Guid map so the caller can
        /// do that itself.
        /// </summary>
        public async Task<(TDocument document, Dictionary<Guid, Guid> oldToNewGuidDictionary)> InstantiateDocumentFromTemplate(DocumentTemplate template)
        {
            TDocument document = await DocumentFactory.Instantiate();

            await CopyTemplatePropertyValuesToDocument(document, template, null);
            Dictionary<Guid, Guid> templateItemGuidDocumentItemGuidDictionary = await CopyTemplateItemPropertyValuesToDocumentItem(document, template.Items);

            return (document, templateItemGuidDocumentItemGuidDictionary);
        }

        /// <summary>
        /// Creates a document through the factory and copies the header with the given partner,
        /// which may be null. It then copies the items, remaps parent links and substitutes
        /// variables in the texts.
        /// </summary>
        protected virtual async Task<TDocument> InstantiateDocumentFromTemplate(DocumentTemplate documentTemplate, DocumentTemplateBusinessPartner documentTemplateBusinessPartner)
        {
            TDocument document = await DocumentFactory.Instantiate();

            await CopyTemplatePropertyValuesToDocument(document, documentTemplate, documentTemplateBusinessPartner);
            Dictionary<Guid, Guid> templateItemGuidDocumentItemGuidDictionary = await CopyTemplateItemPropertyValuesToDocumentItem(document, documentTemplate.Items);

            // Only tied and complete relations are remapped. Their ParentItemGuid still holds the
            // template item's Guid; it is replaced with the Guid of the document item made from
            // that template item, or set to null when the map has no such key. For example,
            // template parent T1 copied to item D1 turns a child's parent T1 into D1.
            foreach (TDocumentItem item in document.Items.Where(item => item.ParentItemGuid.HasValue && item.RelationType.In((int)Pohoda.Core.DataModels.Enums.DocumentItemRelationType.TiedRelation, (int)Pohoda.Core.DataModels.Enums.DocumentItemRelationType.CompletRelation)))
            {
                item.ParentItemGuid = templateItemGuidDocumentItemGuidDictionary.GetValueOrNull(item.ParentItemGuid.Value);
            }

            // Runs after the header and items are filled, so the source variables come from the
            // finished document.
            TransformTextFromVariables(document);

            return document;
        }

        /// <summary>
        /// Order matters: date and partner come first, then the template link and the payment type.
        /// The rounding helpers at the end compare the document's payment type with the template's.
        /// </summary>
        protected virtual async Task CopyTemplatePropertyValuesToDocument(TDocument document, DocumentTemplate template, DocumentTemplateBusinessPartner documentTemplateBusinessPartner)
        {
            // Uses the current date and time, not the date-only value from the date-time service.
            document.Date = DateTime.Now;

            // Sets the partner Guid, which is null when there is no partner, plus the partner's
            // data, e-mail and delivery address when they are found.
            await FillBusinessPartnerPropertyValues(document, documentTemplateBusinessPartner);

            AddLinkToTemplateOnDocument(document, template);

            if (document is IPaymentTypeSupport paymentTypeSupportDocument)
            {
                paymentTypeSupportDocument.PaymentTypeGuid = template.PaymentTypeGuid;

                if (document is ILegacyPaymentTypeSupport legacyDocument)
                {
                    // On legacy documents, the template's payment type is kept only if the
                    // resolved type is used in other agendas. Otherwise the Guid and the legacy
                    // code both fall back to the company defaults, overriding the template.
                    var paymentType = legacyDocument.GetPaymentType(null);
                    if (paymentType?.IsUsedInOtherAgendas == true)
                    {
                        paymentTypeSupportDocument.PaymentTypeGuid = paymentType.Guid;
                        legacyDocument.PaymentType = paymentType.GeneralPaymentTypeCode;
                    }
                    else
                    {
                        paymentTypeSupportDocument.PaymentTypeGuid = App.Session.Company.DefaultPaymentTypeGuid;
                        legacyDocument.PaymentType = App.Session.Company.InvPaymentType;
                    }
                }
            }

            if (document is IForeignCurrencyDocument foreignCurrencyDocument)
            {
                foreignCurrencyDocument.CurrencyGuid = template.CurrencyGuid;
                foreignCurrencyDocument.ExchangeRate = template.ExchangeRate;
                foreignCurrencyDocument.ExchangeRateQuantity = template.ExchangeRateQuantity;
            }

            if (document is IBankAccountSupport bankAccountSupportDocument)
            {
                bankAccountSupportDocument.BankAccountGuid = template.BankAccountGuid;
            }

            if (document is IAccountableDocument accountableDocument)
            {
                accountableDocument.CashRegisterGuid = template.CashRegisterGuid;
            }

            if (document is IOrderDateOrderNumberSupport orderDateOrderNumberSupportDocument)
            {
                orderDateOrderNumberSupportDocument.NumberOrder = template.NumberOrder;
                orderDateOrderNumberSupportDocument.DateOrder = template.DateOrder;
            }

            if (document is IDocumentWithReverseCharge documentWithReverseCharge)
            {
                documentWithReverseCharge.ReverseCharge = template.ReverseCharge;
            }

            if (document is IDocumentSymbols documentSymbols)
            {
                documentSymbols.SymConst = template.SymConst;
                // The partner's variable symbol wins when it is not blank; otherwise the document
                // number is used.
                documentSymbols.SymVar = documentTemplateBusinessPartner != null && !string.IsNullOrWhiteSpace(documentTemplateBusinessPartner.VariableSymbol) ? documentTemplateBusinessPartner.VariableSymbol : document.DocumentNumber;
            }

            if (document is ISellingPriceSupport sellingPriceSupportDocument)
            {
                sellingPriceSupportDocument.SellingPriceType = template.SellingPriceType;
            }

            // Contract, activity and centre are copied only when the company uses them; otherwise
            // they are cleared.
            document.Contract = App.Session.Company.IsContractUsed ? template.Contract : null;
            document.Text = template.Text;
            document.Note = template.Note;
            document.InternalNote = template.InternalNote;
            document.ActivityGuid = App.Session.Company.IsActivityUsed ? template.ActivityGuid : (Guid?)null;
            document.CentreGuid = App.Session.Company.IsCentreUsed ? template.CentreGuid : (Guid?)null;
            // Computed after the payment type is settled, because both helpers check whether it
            // still equals the template's.
            document.RoundingDocument = (int)GetDocumentRounding(document, template);
            document.RoundingVAT = (int)GetVatRounding(document, template);
            document.CalculateVAT = template.CalculateVat;
        }

        /// <summary>
        /// The template's rounding is used only when it is set, the document supports payment
        /// types, its payment type still matches the template's (not replaced by the legacy
        /// fallback) and the licence variant is not None. In every other case the rounding is
        /// derived from the document by the provider.
        /// </summary>
        private SupportedDocumentRoundingTypeEnum GetDocumentRounding(TDocument document, DocumentTemplate template)
        {
            if (template.RoundingDocument != null &&
                document is IPaymentTypeSupport paymentTypeSupportDocument &&
                paymentTypeSupportDocument.PaymentTypeGuid == template.PaymentTypeGuid &&
                App.Session.LicenceInfo.MphVariant != Velsara.Common.Licencing.Enums.MphVariantEnum.None)
            {
                return (SupportedDocumentRoundingTypeEnum)template.RoundingDocument.Value;
            }

            DocumentRoundingInfo documentRoundingInfo = Mvx.IoCProvider.Resolve<IDocumentRoundingInfoByDocumentProvider<TDocument, TDocumentItem>>()
                                                                         .DetermineRoundingInfo(document);

            return documentRoundingInfo.DocumentRoundingType;
        }

        /// <summary>
        /// Same rules as GetDocumentRounding, applied to VAT rounding.
        /// </summary>
        private SupportedVatRoundingTypeEnum GetVatRounding(TDocument document, DocumentTemplate template)
        {
            if (template.RoundingVat != null &&
                document is IPaymentTypeSupport paymentTypeSupportDocument &&
                paymentTypeSupportDocument.PaymentTypeGuid == template.PaymentTypeGuid &&
                App.Session.LicenceInfo.MphVariant != Velsara.Common.Licencing.Enums.MphVariantEnum.None)
            {
                return (SupportedVatRoundingTypeEnum)template.RoundingVat.Value;
            }

            DocumentRoundingInfo documentRoundingInfo = Mvx.IoCProvider.Resolve<IDocumentRoundingInfoByDocumentProvider<TDocument, TDocumentItem>>().DetermineRoundingInfo(document);

            return documentRoundingInfo.VatRoundingType;
        }

        /// <summary>
        /// Hook for subclasses to record the source template on the document; it does nothing by
        /// default.
        /// </summary>
        protected virtual void AddLinkToTemplateOnDocument(TDocument document, DocumentTemplate documentTemplate)
        {
        }

        /// <summary>
        /// Appends one new item per template item, in list order, each with a fresh Guid. It
        /// returns a map from template item Guid to new item Guid. A template Guid that appears
        /// twice makes Dictionary.Add throw.
        /// </summary>
        private async Task<Dictionary<Guid, Guid>> CopyTemplateItemPropertyValuesToDocumentItem(TDocument document, List<DocumentTemplateItem> templateItems)
        {
            Dictionary<Guid, Guid> templateItemGuidDocumentItemGuidDictionary = new Dictionary<Guid, Guid>();

            foreach (DocumentTemplateItem templateItem in templateItems)
            {
                // ParentItemGuid is still the template item's Guid here; the caller remaps it with
                // the returned map.
                TDocumentItem documentItem = new TDocumentItem
                {
                    Guid = Guid.NewGuid(),
                    ItemTemplateGuid = templateItem.ItemTemplateGuid,
                    ItemTemplateType = (int)templateItem.ItemTemplateType,
                    Code = templateItem.Code,
                    Text = templateItem.Text,
                    Quantity = templateItem.Quantity,
                    Unit = templateItem.Unit,
                    DiscountPercentage = templateItem.DiscountPercentage,
                    UnitPrice = templateItem.UnitPrice,
                    Price = templateItem.Price,
                    RateVAT = templateItem.RateVat,
                    PayVAT = templateItem.PayVat,
                    PriceVAT = templateItem.PriceVat,
                    Order = templateItem.Order,
                    ReverseCharge = templateItem.ReverseCharge,
                    ParentItemGuid = templateItem.ParentItemGuid,
                    RelationType = templateItem.RelationType,
                    CentreGuid = App.Session.Company.IsCentreUsed ? templateItem.CentreGuid : (Guid?)null,
                    ActivityGuid = App.Session.Company.IsActivityUsed ? templateItem.ActivityGuid : (Guid?)null,
                    Note = templateItem.Note
                };

                if (documentItem is IForeignCurrencyDocumentItem foreignCurrencyDocumentItem)
                {
                    foreignCurrencyDocumentItem.PriceInForeignCurrency = templateItem.PriceInForeignCurrency;
                    foreignCurrencyDocumentItem.PriceVatInForeignCurrency = templateItem.PriceVatInForeignCurrency;
                    foreignCurrencyDocumentItem.UnitPriceInForeignCurrency = templateItem.UnitPriceInForeignCurrency;
                }

                if (documentItem is IRegistrationNumberTypeSupport registrationNumberTypeSupport)
                {
                    registrationNumberTypeSupport.ItemTemplateRegistrationNumberType = templateItem.ItemTemplateRegistrationNumberType;
                }

                if (documentItem is IRegistrationNumberSupport registrationNumberSupport)
                {
                    registrationNumberSupport.RegistrationNumberGuid = templateItem.RegistrationNumberGuid;
                    // The name is looked up only when a registration number is set; it stays null
                    // if the lookup finds nothing.
                    if (registrationNumberSupport.RegistrationNumberGuid.HasValue)
                    {
                        registrationNumberSupport.RegistrationNumberName = (await Mvx.IoCProvider.Resolve<RegistrationNumberService>().GetIdWithNameByIdAsync(registrationNumberSupport.RegistrationNumberGuid.Value))?.Name;
                    }

                    // The template quantity is also written through the registration-number
                    // interface.
                    registrationNumberSupport.Quantity = templateItem.Quantity;
                }

                if (documentItem is IRegistrationNumberWithExpirationSupport registrationNumberWithExpirationSupport)
                {
                    registrationNumberWithExpirationSupport.ExpirationDate = templateItem.ExpirationDate;
                }

                if (documentItem is IWarrantySupport warrantySupportDocumentItem)
                {
                    warrantySupportDocumentItem.CopyWarrantyFrom(templateItem);
                }

                document.Items.Add(documentItem);
                templateItemGuidDocumentItemGuidDictionary.Add(templateItem.Guid, documentItem.Guid);
            }

            return templateItemGuidDocumentItemGuidDictionary;
        }

        /// <summary>
        /// The partner Guid is set before any lookup, so a partner that is not found leaves the
        /// Guid set but copies no partner data or e-mail. The delivery address is applied only when
        /// the template names one and it is found.
        /// </summary>
        private async Task FillBusinessPartnerPropertyValues(TDocument document, DocumentTemplateBusinessPartner documentTemplateBusinessPartner)
        {
            document.BusinessPartnerGuid = documentTemplateBusinessPartner?.BusinessPartnerGuid;

            if (documentTemplateBusinessPartner is null)
            {
                return;
            }

            BusinessPartner businessPartner = await BusinessPartnerService.GetEntityAsync(documentTemplateBusinessPartner.BusinessPartnerGuid);

            if (businessPartner is null)
            {
                return;
            }

            await DocumentService.SetBusinessPartnerIntoDocument(document, businessPartner);

            document.Email = documentTemplateBusinessPartner.Email;

            if (documentTemplateBusinessPartner.BusinessPartnerDeliveryAddressGuid is null)
            {
                return;
            }

            DeliveryAddress deliveryAddress = await DeliveryAddressService.GetEntityAsync(documentTemplateBusinessPartner.BusinessPartnerDeliveryAddressGuid.Value);

            if (deliveryAddress is null)
            {
                return;
            }

            DocumentService.SetDeliveryAddress(document, deliveryAddress);
        }

        /// <summary>
        /// Builds the variable sources from the document once and applies them to the header text,
        /// note and internal note, and to each item's text and note.
        /// </summary>
        private static void TransformTextFromVariables(TDocument document)
        {
            IDocumentTemplateVariablesService documentTemplateVariableService = Mvx.IoCProvider.Resolve<IDocumentTemplateVariablesService>();

            List<VariableDefinitionSourceValue<DateTime>> textSourceVariables = document.GetSourceVariablesForText();

            document.Text = documentTemplateVariableService.GetTransformedText(textSourceVariables, document.Text);
            document.Note = documentTemplateVariableService.GetTransformedText(textSourceVariables, document.Note);
            document.InternalNote = documentTemplateVariableService.GetTransformedText(textSourceVariables, document.InternalNote);

            document.Items.ForEach(item =>
            {
                item.Text = documentTemplateVariableService.GetTransformedText(textSourceVariables, item.Text);
                item.Note = documentTemplateVariableService.GetTransformedText(textSourceVariables, item.Note);
            });
        }
    }
}
