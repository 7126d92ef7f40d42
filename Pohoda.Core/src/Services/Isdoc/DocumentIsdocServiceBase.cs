/*
 * Builds an ISDOC invoice as an XDocument from a business document of type TDocument with items of
 * type TDocumentItem. CreateIsdocDocument first awaits the loading of VAT rate data and the
 * business partner into instance fields, then fills an IsdocInvoice section by section from the
 * document and from App.Session company data, and finally hands the invoice to StwIsdocService for
 * XML generation. The fill steps read the shared fields vatRateItems and businessPartner, so
 * loading must finish before the transformation starts. Several steps are empty virtual hooks for
 * derived services, including order references, deposits, tax subtotals, tax amount and monetary
 * totals.
 */
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.DataTypes;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.EntityService.Services.GeneralLists;
using Pohoda.Core.Extensions;
using Pohoda.Core.Helpers.RoundingUtils;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Services.Calculations;
using Pohoda.Core.Services.Calculations.CalculationProviders;
using Pohoda.Core.Services.Calculations.Rounding;
using Pohoda.Core.Util;
using Velsara.Common;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using Velsara.Isdoc.DataModels;
using Velsara.Isdoc.Services;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using ItemType = Velsara.Isdoc.DataModels.ItemType;

namespace Pohoda.Core.Services.Isdoc
{
    [IocRegisterIncludingInterfacesAsMultiInstance]
    public partial class DocumentIsdocServiceBase<TDocument, TDocumentItem> : IDocumentIsdocService<TDocument>
        where TDocument : Document<TDocumentItem>, IIsdocSupport, IForeignCurrencyDocument, new()
        where TDocumentItem : DocumentItem, new()
    {
        #region Fields

        /// <summary>
        /// Resolved lazily through the StwIsdocService property and then kept, so later conversions
        /// on the same instance reuse it.
        /// </summary>
        private StwIsdocService stwIsdocService;
        /// <summary>
        /// Set by LoadVatRateItems before the transformation runs. It is searched by VatSort
        /// against an item's RateVAT, while App.Session.VatRateItems is matched by VatRateType
        /// instead.
        /// </summary>
        private List<VatRateItem> vatRateItems;
        /// <summary>
        /// Assigned only when the document has a BusinessPartnerGuid. Its Number becomes the
        /// customer's UserID in FillAccountingCustomer; while it is null, that UserID is null.
        /// </summary>
        private BusinessPartner businessPartner;

        #endregion

        #region Properties

        /// <summary>
        /// Resolves the service from the MvvmCross IoC container on first use and caches it in the
        /// backing field.
        /// </summary>
        protected StwIsdocService StwIsdocService
        {
            get
            {
                if (stwIsdocService is null)
                {
                    stwIsdocService = Mvx.IoCProvider.Resolve<StwIsdocService>();
                }

                return stwIsdocService;
            }
        }

        /// <summary>
        /// A derived service can override this with false. Both the document-level and the
        /// line-level VATApplicable flags then come out false, whatever the VAT rates are.
        /// </summary>
        public virtual bool IsVatApplicableSupported => true;

        #endregion

        #region  Public methods

        /// <summary>
        /// The await must complete first, because the transformation reads the fields it fills.
        /// InitializeIsdocService must then run before generation, since GenerateIsdocToXDocument
        /// works on the invoice passed in there.
        /// </summary>
        public async Task<XDocument> CreateIsdocDocument(TDocument document)
        {
            await LoadAdditionalData(document);
            IsdocInvoice invoice = TransformDocumentToIsdocInvoice(document);
            StwIsdocService.InitializeIsdocService(invoice);
            return StwIsdocService.GenerateIsdocToXDocument(false);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Each load is awaited in turn. Overrides that add their own loading should still call
        /// this, because the base fill steps depend on both fields.
        /// </summary>
        protected virtual async Task LoadAdditionalData(TDocument document)
        {
            await LoadVatRateItems();
            await LoadBusinessPartner(document);
        }

        /// <summary>
        /// FillInvoiceLines runs before FillTaxTotal and FillLegalMonetaryTotal, so overrides of
        /// the tax and total hooks can read the lines already stored on isdocInvoice.
        /// </summary>
        protected virtual IsdocInvoice TransformDocumentToIsdocInvoice(TDocument document)
        {
            var isdocInvoice = new IsdocInvoice();

            FillHeader(document, isdocInvoice);
            FillCurrencyData(document, isdocInvoice);
            FillAccountingSupplier(document, isdocInvoice);
            FillAccountingCustomer(document, isdocInvoice);
            FillOrderReferences(document, isdocInvoice);
            FillNonTaxedDeposits(document, isdocInvoice);
            FillDelivery(document, isdocInvoice);
            FillInvoiceLines(document, isdocInvoice);
            FillTaxTotal(document, isdocInvoice);
            FillLegalMonetaryTotal(document, isdocInvoice);
            FillPaymentMeans(document, isdocInvoice);

            return isdocInvoice;
        }

        protected virtual void FillHeader(TDocument document, IsdocInvoice isdocInvoice)
        {
            // Invoice by default. Derived services return another type by overriding
            // GetDocumentType.
            isdocInvoice.DocumentType = GetDocumentType();
            isdocInvoice.ID = document.DocumentNumber;
            isdocInvoice.UUID = GetGuidInString(document.Guid);
            isdocInvoice.IssuingSystem = SharedStrings.MobileApplicationMPOHODA;
            isdocInvoice.IssueDate = document.Date;
            isdocInvoice.VATApplicable = GetVATApplicableForDocument(document);
            // languageID is the two-letter code of the current UI culture, for example "en" for an
            // English culture, not the language of the document text.
            isdocInvoice.Note = new NoteType
            {
                languageID = GetLanguageShortcutForXml(),
                Value = document.Text
            };
        }

        protected virtual DocumentTypeType GetDocumentType()
        {
            return DocumentTypeType.Invoice;
        }

        /// <summary>
        /// The home currency code is set in every case. For a domestic document both rates are 1
        /// and no foreign code is written. For a foreign document the rate and the rate quantity
        /// are copied only when present; otherwise they keep the IsdocInvoice defaults.
        /// </summary>
        private void FillCurrencyData(TDocument document, IsdocInvoice isdocInvoice)
        {
            isdocInvoice.LocalCurrencyCode = App.Session.HomeCurrency.Code;
            if (!document.IsDocumentInForeignCurrency)
            {
                isdocInvoice.CurrRate = 1;
                isdocInvoice.RefCurrRate = 1;
                return;
            }

            Currency currency = document.GetCurrency();
            isdocInvoice.ForeignCurrencyCode = currency.Code;
            if (document.ExchangeRate != null)
            {
                isdocInvoice.CurrRate = document.ExchangeRate.Value;
            }

            if (document.ExchangeRateQuantity != null)
            {
                isdocInvoice.RefCurrRate = document.ExchangeRateQuantity.Value;
            }
        }

        /// <summary>
        /// Fills the supplier entirely from the logged-in company in App.Session, not from the
        /// document. A tax scheme with the company DIC is added only when the company is a VAT
        /// payer.
        /// </summary>
        private void FillAccountingSupplier(TDocument document, IsdocInvoice isdocInvoice)
        {
            var party = new PartyType();
            CountryType country = GetCountryType(App.Session.Company.Country);
            StreetNumber streetAndNumberSplit = TryParseBuildingNumberFromStreet(App.Session.Company.Street);

            party.PartyIdentification = GetPartyIdentificationType(App.Session.Company.IC);
            party.PartyName = new PartyNameType
            {
                Name = App.Session.Company.CompanyName
            };
            party.PostalAddress = GetPostalAddress(
                streetAndNumberSplit.Street,
                streetAndNumberSplit.BuildingNumber,
                App.Session.Company.ZIP,
                App.Session.Company.City,
                country);
            party.RegisterIdentification = GetRegisterIdentificationTypeWithOnlyPreformattedText(App.Session.Company.Register);
            party.Contact = GetContactType(App.Session.Company.CompanyName, App.Session.Company.MobilePhone, App.Session.Company.Email);

            if (App.Session.Company.PayerType == PayerTypeEnum.VatPayer)
            {
                party.PartyTaxScheme = GetPartyTaxScheme(App.Session.Company.DIC);
            }

            isdocInvoice.AccountingSupplierParty = new AccountingSupplierPartyType { Party = party };
        }

        /// <summary>
        /// Fills the customer from the document's own address fields: ID is the document IC and
        /// UserID is the loaded partner's Number. Whether the customer's DIC is written depends on
        /// the supplier company being a VAT payer, not on the customer.
        /// </summary>
        private void FillAccountingCustomer(TDocument document, IsdocInvoice isdocInvoice)
        {
            var party = new PartyType();
            CountryType country = GetCountryType(document.Country);
            StreetNumber streetAndNumberSplit = TryParseBuildingNumberFromStreet(document.Street);

            party.PartyIdentification = GetPartyIdentificationType(document.IC, businessPartner?.Number);
            party.PartyName = new PartyNameType
            {
                Name = document.CompanyName
            };
            party.PostalAddress = GetPostalAddress(
                streetAndNumberSplit.Street,
                streetAndNumberSplit.BuildingNumber,
                document.ZIP,
                document.City,
                country);
            party.Contact = GetContactType(document.Name, document.MobilePhone, document.Email);

            if (App.Session.Company.PayerType == PayerTypeEnum.VatPayer)
            {
                party.PartyTaxScheme = GetPartyTaxScheme(document.DIC);
            }

            // The customer party is stored as the only element of the Items array.
            isdocInvoice.Items = new object[] { new AccountingCustomerPartyType { Party = party } };
        }

        protected virtual void FillOrderReferences(TDocument document, IsdocInvoice isdocInvoice)
        {
        }

        protected virtual void FillNonTaxedDeposits(TDocument document, IsdocInvoice isdocInvoice)
        {
        }

        /// <summary>
        /// Delivery is written only when DeliveryCity is non-empty. The party reuses the customer
        /// IC. For contact details, ?? falls back to the customer's name, phone and email only when
        /// a delivery value is null; an empty delivery string is kept as it is.
        /// </summary>
        private void FillDelivery(TDocument document, IsdocInvoice isdocInvoice)
        {
            if (document.DeliveryCity.IsNullOrEmpty()) return;

            var party = new PartyType();
            CountryType country = GetCountryType(document.DeliveryCountry);
            StreetNumber streetAndNumberSplit = TryParseBuildingNumberFromStreet(document.DeliveryStreet);

            party.PartyIdentification = GetPartyIdentificationType(document.IC);
            party.PartyName = new PartyNameType
            {
                Name = document.DeliveryCompanyName
            };
            party.PostalAddress = GetPostalAddress(
                streetAndNumberSplit.Street,
                streetAndNumberSplit.BuildingNumber,
                document.DeliveryZIP,
                document.DeliveryCity,
                country);
            party.Contact = GetContactType(document.DeliveryName ?? document.Name, document.DeliveryPhone ?? document.MobilePhone, document.DeliveryEmail ?? document.Email);

            if (App.Session.Company.PayerType == PayerTypeEnum.VatPayer)
            {
                party.PartyTaxScheme = GetPartyTaxScheme(document.DIC);
            }

            isdocInvoice.Delivery = new DeliveryType { Party = party };
        }

        /// <summary>
        /// With no items, InvoiceLines is left unset rather than set to an empty array. Otherwise
        /// each item that passes CanAddDocumentItem becomes one line, in item order.
        /// </summary>
        private void FillInvoiceLines(TDocument document, IsdocInvoice isdocInvoice)
        {
            if (document.Items.Count == 0) return;

            isdocInvoice.InvoiceLines = document.Items
                .Where(di => CanAddDocumentItem(di))
                .Select(di => GetInvoiceLineType(di, document, isdocInvoice))
                .ToArray();
        }

        /// <summary>
        /// The hook is called for the rate types None, Low, Third and High, in that order, which
        /// fixes the order of any subtotals an override appends. With the base hooks, TaxSubTotal
        /// ends up an empty array and SetTaxAmount changes nothing.
        /// </summary>
        private void FillTaxTotal(TDocument document, IsdocInvoice isdocInvoice)
        {
            var taxTotalType = new TaxTotalType();
            var taxSubTotalList = new List<TaxSubTotalType>();

            AddTaxSubTotalType(taxSubTotalList, document, isdocInvoice, VatRateTypeEnum.None);
            AddTaxSubTotalType(taxSubTotalList, document, isdocInvoice, VatRateTypeEnum.Low);
            AddTaxSubTotalType(taxSubTotalList, document, isdocInvoice, VatRateTypeEnum.Third);
            AddTaxSubTotalType(taxSubTotalList, document, isdocInvoice, VatRateTypeEnum.High);

            taxTotalType.TaxSubTotal = taxSubTotalList.ToArray();

            SetTaxAmount(document, taxTotalType);

            isdocInvoice.TaxTotal = taxTotalType;
        }

        protected virtual void FillLegalMonetaryTotal(TDocument document, IsdocInvoice isdocInvoice)
        {
        }

        /// <summary>
        /// A document that implements IAccountableDocument with a non-null CashRegisterGuid gets no
        /// PaymentMeans element at all. PaidAmount comes from GetPaidAmount, which is zero unless
        /// overridden.
        /// </summary>
        private void FillPaymentMeans(TDocument document, IsdocInvoice isdocInvoice)
        {
            if (document is IAccountableDocument accountableDocument && accountableDocument.CashRegisterGuid != null) return;

            var paymentMeans = new PaymentMeansType();
            var paymentMeansType = new IsdocPaymentType();

            paymentMeansType.PaidAmount = GetPaidAmount(document);
            FillPaymentMeansCodeType(paymentMeansType, document);
            paymentMeansType.Details = GetDetailsType(document);

            paymentMeans.Payment = new IsdocPaymentType[] { paymentMeansType };

            isdocInvoice.PaymentMeans = paymentMeans;
        }

        /// <summary>
        /// The code is left unset when the document does not implement IPaymentTypeSupport, when
        /// its payment type GUID is not in App.Session.PaymentTypes, or when the general code
        /// matches none of the cases.
        /// </summary>
        private void FillPaymentMeansCodeType(IsdocPaymentType isdocPaymentType, TDocument document)
        {
            if (!(document is IPaymentTypeSupport paymentTypeDocument))
            {
                return;
            }

            if (document is IAccountableDocument accountableDocument && accountableDocument.CashRegisterGuid != null)
            {
                isdocPaymentType.PaymentMeansCode = PaymentMeansCodeType.cash;
                return;
            }

            PaymentType paymentType = App.Session.PaymentTypes.FirstOrDefault(x=>x.Guid == paymentTypeDocument.PaymentTypeGuid);
            if (paymentType is null)
            {
                return;
            }

            // Matching is case-sensitive, so both the "creditcard" and the "creditCard" spellings
            // map to payCard. An advance payment is reported as a bank transfer.
            switch (paymentType.GeneralPaymentTypeCode)
            {
                case "cash":
                    isdocPaymentType.PaymentMeansCode = PaymentMeansCodeType.cash;
                    break;
                case "cheque":
                    isdocPaymentType.PaymentMeansCode = PaymentMeansCodeType.cheque;
                    break;
                case "transfer":
                    isdocPaymentType.PaymentMeansCode = PaymentMeansCodeType.bankTransfer;
                    break;
                case "creditcard":
                    isdocPaymentType.PaymentMeansCode = PaymentMeansCodeType.payCard;
                    break;
                case "creditCard":
                    isdocPaymentType.PaymentMeansCode = PaymentMeansCodeType.payCard;
                    break;
                case "delivery":
                    isdocPaymentType.PaymentMeansCode = PaymentMeansCodeType.cashOnDelivery;
                    break;
                case "advance":
                    isdocPaymentType.PaymentMeansCode = PaymentMeansCodeType.bankTransfer;
                    break;
            }
        }

        private PartyIdentificationType GetPartyIdentificationType(string id, string userID = null, string catalogFirmIdentification = null)
        {
            return new PartyIdentificationType
            {
                ID = id,
                UserID = userID,
                CatalogFirmIdentification = catalogFirmIdentification
            };
        }

        /// <summary>
        /// A null or unknown country code gives a CountryType whose code and name are empty
        /// strings, not a null country.
        /// </summary>
        private CountryType GetCountryType(string countryShortCode)
        {
            CountryComboItem country = App.Session.Countries.FindByCode(countryShortCode);
            if (country == null)
            {
                return new CountryType
                {
                    IdentificationCode = string.Empty,
                    Name = string.Empty
                };
            }

            return new CountryType
            {
                IdentificationCode = country.Country.Code,
                Name = country.Name
            };
        }

        private PostalAddressType GetPostalAddress(
            string streetName,
            string buildingNumber,
            string postalZone,
            string cityName,
            CountryType countryType)
        {
            return new PostalAddressType
            {
                StreetName = streetName,
                BuildingNumber = buildingNumber,
                PostalZone = postalZone,
                CityName = cityName,
                Country = countryType
            };
        }

        /// <summary>
        /// The default taxScheme is the text "VAT", produced by nameof. A null companyID is written
        /// as an empty string.
        /// </summary>
        private PartyTaxSchemeType[] GetPartyTaxScheme(string companyID, string taxScheme = nameof(Velsara.Isdoc.DataModels.TaxSchemeEnum.VAT))
        {
            return new PartyTaxSchemeType[]
            {
                new PartyTaxSchemeType
                {
                    CompanyID = companyID ?? string.Empty,
                    TaxScheme = taxScheme
                }
            };
        }

        private RegisterIdentificationType GetRegisterIdentificationTypeWithOnlyPreformattedText(string preformatted)
        {
            var registerIdentificationType = new RegisterIdentificationType();
            registerIdentificationType.ItemsElementName = new ItemsChoiceType[1];
            registerIdentificationType.Items = new object[] { "" };

            return registerIdentificationType;
        }

        private ContactType GetContactType(string name, string telephone, string electronicMail)
        {
            return new ContactType
            {
                Name = name,
                Telephone = telephone,
                ElectronicMail = electronicMail
            };
        }

        /// <summary>
        /// The line ID is the item GUID in upper case. Note and quantity are added only when
        /// present. Home-currency amounts are copied directly from the item's Price,
        /// TotalPriceWithVat and PriceVAT.
        /// </summary>
        protected virtual InvoiceLineType GetInvoiceLineType(TDocumentItem documentItem, TDocument document, IsdocInvoice isdocInvoice)
        {
            var invoiceLineType = new InvoiceLineType();

            invoiceLineType.ID = GetGuidInString(documentItem.Guid);
            if (!documentItem.Note.IsNullOrEmpty())
            {
                invoiceLineType.Note = new NoteType
                {
                    Value = documentItem.Note
                };
            }
            if (documentItem.Quantity != null)
            {
                invoiceLineType.InvoicedQuantity = GetQuantityType(documentItem);
            }
            invoiceLineType.LineExtensionAmount = documentItem.Price;
            invoiceLineType.LineExtensionAmountTaxInclusive = documentItem.TotalPriceWithVat;
            invoiceLineType.LineExtensionTaxAmount = documentItem.PriceVAT;

            // Foreign-currency amounts need the document and the item to both support foreign
            // currency and the document to actually be in one. Setting the *Specified flags is
            // what makes the XmlSerializer-style model emit those optional values.
            if(document is IForeignCurrencyDocument foreignCurrencyDocument && 
               documentItem is IForeignCurrencyDocumentItem foreignCurrencyDocumentItem)
            {
                if(foreignCurrencyDocument.IsDocumentInForeignCurrency)
                {
                    invoiceLineType.LineExtensionAmountCurr = foreignCurrencyDocumentItem.PriceInForeignCurrency;
                    invoiceLineType.LineExtensionAmountCurrSpecified = true;
                    invoiceLineType.LineExtensionAmountTaxInclusiveCurr = foreignCurrencyDocumentItem.TotalPriceInForeignCurrency;
                    invoiceLineType.LineExtensionAmountTaxInclusiveCurrSpecified = true;
                }
            }
			
            // Runs after the amounts are set and changes only UnitPrice and UnitPriceTaxInclusive.
            CalculateAndSetDocumentItemUnitPrice(document, documentItem, invoiceLineType);

            invoiceLineType.ClassifiedTaxCategory = GetClassifiedTaxCategoryType(documentItem);
            invoiceLineType.Item = GetItemType(documentItem);

            return invoiceLineType;
        }

        /// <summary>
        /// Two independent decisions are made here. The first chooses UnitPrice, the second
        /// UnitPriceTaxInclusive, and each tests PayVAT, ReverseCharge and a rate other than None.
        /// An item without a UnitPrice gets neither field.
        /// </summary>
        private void CalculateAndSetDocumentItemUnitPrice(TDocument document, TDocumentItem documentItem, InvoiceLineType invoiceLineType)
        {
            if (documentItem.UnitPrice == null) return;

            // The rate is found in App.Session.VatRateItems by comparing the integer value of
            // VatRateType with the item's RateVAT.
            VatRateItem vatRateItem = App.Session.VatRateItems.First(x => (int)x.VatRateType == documentItem.RateVAT);
            if (vatRateItem == null) return;

            //When the price is without vat, and vat is not applicable, show the price without vat.
            //When the unit price is with vat, we need to remove vat and give isdoc the price without it.
            if (documentItem.PayVAT &&
                documentItem.ReverseCharge == false &&
                vatRateItem.VatRateType != VatRateTypeEnum.None)
            {
                // Uses the document's calculation service to derive the tax base from the
                // VAT-inclusive unit price. The rate passed in comes from the loaded vatRateItems,
                // matched by VatSort.
                invoiceLineType.UnitPrice = DocumentCalculationServiceProvider.Instance
                    .CreateDocumentCalculationService<TDocument, TDocumentItem>(document)
                     .CalculateTaxBaseFromPriceWithVat(documentItem.UnitPrice.Value, vatRateItems.Find(x => x.VatSort == documentItem.RateVAT));
            }
            else
            {
                // Covers reverse-charge items, items with PayVAT false and items at the None rate.
                // All of them pass the stored unit price through unchanged.
                invoiceLineType.UnitPrice = documentItem.UnitPrice.Value;
            }

            //we want to have exact price with the vat, because 19% and 20% isdoc cannot handle
            //so we round the value according to the document and work with that instead of unit prices
            if (documentItem.PayVAT == false &&
                documentItem.ReverseCharge == false &&
                vatRateItem.VatRateType != VatRateTypeEnum.None)
            {

                ICommonCalculationService calculationService = CommonCalculationServiceProvider.Instance
                     .CreateCommonCalculationService(document);

                // With a quantity of 1 the result is a per-unit price after the item's discount
                // percentage. A null decimal-place count is passed so the calculation itself does
                // not round.
                const decimal QUANTITY = 1;
                int? decimalPlacesOnPrices = null;

                CommonOperationResult<PriceAndVatValues> priceAndVat = calculationService.CalculatePriceAndVat(QUANTITY,
                    documentItem.UnitPrice,
                    documentItem.DiscountPercentage, 
                    documentItem.PayVAT, 
                    vatRateItems.Find(x => x.VatSort == documentItem.RateVAT), 
                    null, 
                    decimalPlacesOnPrices);

                DocumentRoundingInfo documentRoundingInfo = Mvx.IoCProvider.Resolve<IDocumentRoundingInfoByDocumentProvider<TDocument, TDocumentItem>>().GetRoundingInfoUsedOnDocument(document);

                // The home-currency price and VAT are added together, then rounded with the
                // rounding Amount setting the document itself uses. Derived values then agree with
                // the document's own rounding.
                invoiceLineType.UnitPriceTaxInclusive = Mvx.IoCProvider.Resolve<IRoundingService>()
                    .Round(priceAndVat.Value.PriceInHomeCurrency +
                    priceAndVat.Value.VatInHomeCurrency, documentRoundingInfo.Amount);
            }
            else
            {
                // For PayVAT items, reverse-charge items and items at the None rate, the stored
                // unit price is taken as the tax-inclusive value.
                invoiceLineType.UnitPriceTaxInclusive = documentItem.UnitPrice.Value;
            }
        }

        /// <summary>
        /// Callers must check Quantity for null first, because Value is read directly. Unit is
        /// copied as the unit code without conversion.
        /// </summary>
        private QuantityType GetQuantityType(TDocumentItem documentItem)
        {
            return new QuantityType
            {
                unitCode = documentItem.Unit,
                Value = documentItem.Quantity.Value
            };
        }

        /// <summary>
        /// Percent is the VatTariff of the rate matched by VatRateType. The calculation method
        /// follows PayVAT.
        /// </summary>
        private ClassifiedTaxCategoryType GetClassifiedTaxCategoryType(TDocumentItem documentItem)
        {
            VatRateItem vatRateItem = App.Session.VatRateItems.First(x => (int)x.VatRateType == documentItem.RateVAT);
            if (vatRateItem == null)
            {
                return null;
            }
            return new ClassifiedTaxCategoryType
            {
                Percent = vatRateItem.VatTariff,
                VATApplicable = GetVATApplicableForDocumentItem(documentItem.RateVAT, documentItem.ReverseCharge),
                VATApplicableSpecified = true,
                VATCalculationMethod = GetVATCalculationMethodType(documentItem.PayVAT)
            };
        }

        /// <summary>
        /// True when at least one item has a non-zero PriceVAT. A document with no items, or with
        /// only zero-VAT items, gives false.
        /// </summary>
        protected virtual bool GetVATApplicableForDocument(TDocument document)
        {
            if (IsVatApplicableSupported == false)
            {
                return false;
            }

            return document.Items.Any(x => x.PriceVAT != decimal.Zero);
        }

        protected virtual bool GetVATApplicableForDocumentItem(int rateVat, bool reverseCharge)
        {
            if (IsVatApplicableSupported == false)
            {
                return false;
            }

            // Because && binds tighter than ||, rates 1, 2 and 3 are always applicable, and rate 0
            // only with reverse charge. For example, (0, true) gives true, (0, false) gives false
            // and (2, false) gives true.
            return rateVat == 1 || rateVat == 2 || rateVat == 3 || rateVat == 0 && reverseCharge;
        }

        private VATCalculationMethodType GetVATCalculationMethodType(bool payVat)
        {
            // PayVAT true maps to OutputScheme and false to InputScheme.
            return payVat ? VATCalculationMethodType.OutputScheme : VATCalculationMethodType.InputScheme;
        }

        /// <summary>
        /// The item text becomes the description. A seller identification is added only for a
        /// non-empty item code.
        /// </summary>
        private ItemType GetItemType(TDocumentItem documentItem)
        {
            var itemType = new ItemType
            {
                Description = documentItem.Text
            };

            if (!documentItem.Code.IsNullOrEmpty())
            {
                itemType.SellersItemIdentification = new SellersItemIdentificationType
                {
                    ID = documentItem.Code
                };
            }

            return itemType;
        }

        /// <summary>
        /// These base versions add nothing and leave the tax amount untouched. Derived services
        /// supply the rate-specific subtotals and totals.
        /// </summary>
        protected virtual void AddTaxSubTotalType(List<TaxSubTotalType> taxSubTotalTypes, TDocument document, IsdocInvoice isdocInvoice, VatRateTypeEnum vatRateType)
        {
        }

        protected virtual void SetTaxAmount(TDocument document, TaxTotalType taxTotalType)
        {
        }

        protected virtual decimal GetDeductionAmount(TDocument document)
        {
            return decimal.Zero;
        }

        /// <summary>
        /// Zero unless overridden, so the base service reports nothing as paid.
        /// </summary>
        protected virtual decimal GetPaidAmount(TDocument document)
        {
            return decimal.Zero;
        }

        /// <summary>
        /// Every item is accepted unless a derived service filters some out.
        /// </summary>
        protected virtual bool CanAddDocumentItem(TDocumentItem documentItem)
        {
            return true;
        }

        private string GetLanguageShortcutForXml()
        {
            return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
        }

        private string GetGuidInString(Guid guid)
        {
            // Guid.ToString uses the hyphenated lower-case form, so ToUpper is what produces the
            // upper-case value.
            return guid.ToString().ToUpper(); //PDA stores uppercase guid
        }

        /// <summary>
        /// Splits on single spaces and treats the last token as the building number. "Main Street
        /// 12" gives street "Main Street" and number "12". "Main 12/3" keeps the whole text as the
        /// street, with number "12/3". "Long Road" keeps the street and gives an empty number.
        /// </summary>
        public StreetNumber TryParseBuildingNumberFromStreet(string streetWithNumber)
        {
            StreetNumber streetNumber = new StreetNumber
            {
                Street = streetWithNumber,
                BuildingNumber = ""
            };

            try
            {
                if (streetWithNumber.IsNullOrEmpty())
                    return streetNumber;

                // split street by spaces (" ")
                string[] streetSeparated = streetWithNumber.Split(' ');
                if (streetSeparated.Length <= 1)
                    return streetNumber;

                // we want last value in street split by spaces
                string buildingNumber = streetSeparated[streetSeparated.Length - 1];
                streetNumber.BuildingNumber = buildingNumber;

                // A token containing a slash is kept verbatim as the building number, and the
                // street text is left untouched.
                if (!buildingNumber.Contains("/"))
                {
                    //if number cannot be converted to int, it's probably invalid, we'll want to supress
                    int.TryParse(buildingNumber, out int number);
                    // A failed parse and the literal "0" both give 0, so either clears the number.
                    // A token such as "007" is normalized to "7".
                    streetNumber.BuildingNumber = number == 0 ? string.Empty : number.ToString();
                    int buildingNumberIndex = streetWithNumber.LastIndexOf(buildingNumber);
                    // The prefix ends one character before the token, which drops the separating
                    // space. In "Main Street 12" the token starts at index 12, so the first 11
                    // characters are kept.
                    streetNumber.Street = number == 0 ? streetWithNumber : streetWithNumber.Substring(0, buildingNumberIndex - 1);
                }
            }
            catch (Exception ex)
            {
                // On an exception the error is logged and the partly filled result is returned, so
                // callers never see the exception.
                Logging.LogProvider.ErrorLog.LogError(LoggedError.Create(ex, GetType().Name + ".TryParseBuildingNumberFromStreet"));
            }

            return streetNumber;
        }

        /// <summary>
        /// Replaces the field on every call, so each conversion uses freshly loaded rates.
        /// </summary>
        private async Task LoadVatRateItems()
        {
            vatRateItems = await Mvx.IoCProvider.Resolve<IVatRateItemService>().GetVatRateItemsAsync();
        }

        /// <summary>
        /// When the document has no partner GUID the field is left as it is and nothing is loaded.
        /// </summary>
        private async Task LoadBusinessPartner(TDocument document)
        {
            if (document.BusinessPartnerGuid is null)
            {
                return;
            }

            businessPartner = await Mvx.IoCProvider.Resolve<BusinessPartnerService>().GetEntityAsync(document.BusinessPartnerGuid.Value);
        }

        #endregion
    }
}
