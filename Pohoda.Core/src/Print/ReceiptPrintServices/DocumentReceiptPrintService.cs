/*
 * Turns a domain document into a printable receipt model and sends it to a printer. PrintDocument
 * stores the requested culture and asks the subclass for a print manager. It initializes that
 * manager with printer settings and a string encoder from the MvvmCross container, then builds the
 * printable document and prints the data the manager makes from it. Building runs through the
 * overridable FillPrintableDocument, which fills the header and totals, then the items, then the
 * issuing company; derived services call the base first and then add their own fields. Issuer and
 * company values come from App.Session, and the stored culture picks English or local company
 * texts.
 */
using System.Globalization;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.Constants;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Extensions;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Print.ReceiptPrintServices.Interfaces;
using Pohoda.Core.Services.Calculations.CalculationProviders;
using Pohoda.Core.Util;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using Velsara.Common.Interfaces;
using Velsara.Print.Managers;
using Velsara.Print.Models;
using Velsara.Print.Models.Documents;
using Velsara.Print.Utils;
using PrintableCompany = Velsara.Print.Models.PrintableCompany;
using PrintableDocumentItem = Velsara.Print.Models.Documents.PrintableDocumentItem;

namespace Pohoda.Core.Print.ReceiptPrintServices
{
    /// <summary>
    /// Generic base: TDocument is the domain document with items of type TDocumentItem, and
    /// TPrintableDocument is the print model filled from it; the new() constraint on
    /// TPrintableDocument lets CreatePrintableDocument build it without a factory.
    /// </summary>
    public abstract class DocumentReceiptPrintService<TDocument, TDocumentItem, TPrintableDocument>
        : ReceiptPrintServiceBase, IDocumentReceiptPrintService<TDocument>
        where TDocument : Pohoda.Core.DataModels.Document<TDocumentItem>, new()
        where TDocumentItem : Pohoda.Core.DataModels.DocumentItem, new()
        where TPrintableDocument : Velsara.Print.Models.Documents.PrintableDocument, new()
    {

        /// <summary>
        /// Culture of the current print job, set at the start of PrintDocument and read by the fill
        /// methods. It stays null until the first PrintDocument call, and a later call overwrites
        /// it.
        /// </summary>
        protected CultureInfo CurrentCultureInfo { get; set; }

        /// <summary>
        /// True only when a culture is set and equals the English culture constant; a null culture
        /// gives false, so the local company texts are used.
        /// </summary>
        protected bool IsCurrentCultureInEnglish => CurrentCultureInfo?.Equals(CultureInfoConstants.EnglishCultureInfo) == true;


        /// <summary>
        /// The culture must be stored before filling, because the company register and warning
        /// texts pick their language from it, and the manager must be initialized before
        /// GetPrintableData runs. There is no catch here, so an exception from the manager or
        /// printer reaches the caller; otherwise the result is always Printed for the given
        /// document.
        /// </summary>
        public async Task<DocumentPrintProcessingResult<TDocument>> PrintDocument(TDocument document, CompanyDeviceSettings settings, CultureInfo cultureInfo)
        {
            this.CurrentCultureInfo = cultureInfo;
            
            var printManager = CreatePrintManager(document);
            printManager.Init(cultureInfo, AppInfo.Instance.ApplicationLocale.ToStwEnum());

            // Printer settings are derived from the company device settings; this setup must
            // finish before GetPrintableData below is called.
            PrintHelper.InitializePrintManager(printManager, GetPrinterSettings(settings),
                Mvx.IoCProvider.Resolve<IStringEncoder>());

            var printableDocument = GetPrintableDocument(document);
            // The manager turns the filled model into printer data, which the two-argument
            // PrintDocument overload sends using the same device settings.
            await PrintDocument(printManager.GetPrintableData(printableDocument), settings);
            return DocumentPrintProcessingResult.Printed(document);

        }

        /// <summary>
        /// Each concrete service picks the manager for its document type. Some services throw here,
        /// which stops PrintDocument before any printer setup or printing.
        /// </summary>
        protected abstract IPrintManager<TPrintableDocument> CreatePrintManager(TDocument document);

        /// <summary>
        /// Overridable construction hook; by default it calls the parameterless constructor.
        /// </summary>
        protected virtual TPrintableDocument CreatePrintableDocument()
        {
            return new TPrintableDocument();
        }

        /// <summary>
        /// Builds and fills the model without touching any printer.
        /// </summary>
        protected TPrintableDocument GetPrintableDocument(TDocument document)
        {
            var printableDocument = CreatePrintableDocument();
            FillPrintableDocument(document, printableDocument);

            return printableDocument;
        }

        /// <summary>
        /// Fills the header first, then the items, then the company block, so by the time
        /// AddFooterForPrint runs the header and items are already set.
        /// </summary>
        protected virtual void FillPrintableDocument(TDocument document, TPrintableDocument printableDocument)
        {
            FillPrintableDocumentByDocument(document, printableDocument);
            FillPrintableDocumentItemsByDocument(document, printableDocument);
            FillPrintableCompanyDataByCompanyAndDocument(document, printableDocument);
        }

        private void FillPrintableDocumentByDocument(TDocument document, TPrintableDocument printableDocument)
        {
            printableDocument.DocumentNumber = document.DocumentNumber;
            printableDocument.DocumentText = document.Text;
            printableDocument.Date = document.Date;
            // A missing RoundingAmount counts as 0, so the price alone is printed. Example: 100.40 + (-0.40)
            // prints 100.00.
            printableDocument.Price = document.Price + (document.RoundingAmount ?? 0);
            // VAT bases and VAT amounts for the three rate bands are copied unchanged; only Price
            // above includes the rounding amount.
            printableDocument.PriceHigh = document.PriceHigh;
            printableDocument.PriceHighVat = document.PriceHighVAT;
            printableDocument.PriceLow = document.PriceLow;
            printableDocument.PriceLowVat = document.PriceLowVAT;
            printableDocument.PriceThird = document.PriceThird;
            printableDocument.PriceThirdVat = document.PriceThirdVAT;
            printableDocument.TotalPrice = document.TotalPriceWithVAT;
            printableDocument.CompanyName = document.CompanyName;
            printableDocument.Name = document.Name;
            printableDocument.Division = document.Division;
            printableDocument.City = document.City;
            printableDocument.Street = document.Street;
            printableDocument.Zip = document.ZIP;
            printableDocument.IdentificationNumber = document.IC;
            printableDocument.TaxIdentificationNumber = document.DIC;
            printableDocument.Note = document.Note;
            // Issuer fields come from the logged-in session user, not from the document, so the
            // same document printed by another user shows that user.
            printableDocument.Issuer = App.Session.UserInfo.FullName;
            printableDocument.IssuerUserName = App.Session.UserInfo.UserName;
            // Company-wide print switches, read from the session company at print time.
            printableDocument.IsStockItemChildPrintingAllowed = App.Session.Company.InvAllowPrintItemTemplateChild;
            printableDocument.IsDocumentItemNotePrinted = App.Session.Company.IsDocumentItemNotePrinted;
            printableDocument.IsItemTemplateCodePrinted = App.Session.Company.IsItemTemplateCodePrinted;
            printableDocument.IsEmailOnInvoicePrinted = App.Session.Company.IsEmailOnInvoicePrinted;
            // Rounding is recalculated by the calculation service chosen for this document and
            // item type, not read from a stored field.
            printableDocument.Rounding = DocumentCalculationServiceProvider.Instance.CreateDocumentCalculationService<TDocument, TDocumentItem>(document)
                .CalculateDocumentRounding(document);
            // Payment method stays null when the document lacks IPaymentTypeSupport or returns no
            // payment type.
            printableDocument.PaymentMethod = AddPaymentTypeToPrint(GetPaymentTypeForPrint(document));
            // Reverse charge printing is turned off whenever the application locale is Slovak.
            printableDocument.IsReverseChargePrintAllowed = !ApplicationLocale.IsSlovak;

            // Foreign currency fields are set only for documents implementing
            // IForeignCurrencyDocument; for other documents they keep the print model's defaults.
            if (document is IForeignCurrencyDocument foreignCurrencyDocument)
            {
                printableDocument.ExchangeRate = foreignCurrencyDocument.ExchangeRate;
                printableDocument.ExchangeRateQuantity = foreignCurrencyDocument.ExchangeRateQuantity;
                printableDocument.TotalPriceInForeignCurrency = foreignCurrencyDocument.TotalPriceInForeignCurrency;
                printableDocument.Currency = GetCurrencySymbolOrCodeForPrint(foreignCurrencyDocument.CurrencyGuid);
                printableDocument.RoundingAmountInForeignCurrency = foreignCurrencyDocument.RoundingAmountInForeignCurrency;
            }
        }

        /// <summary>
        /// Adds one print item per document item, in document order; a document with no items gives
        /// an empty item list.
        /// </summary>
        private void FillPrintableDocumentItemsByDocument(TDocument document, TPrintableDocument printableDocument)
        {

            foreach (var documentItem in document.Items)
            {
                // The parent link is kept only for items in a complet or suite relation, so all
                // other items print at the top level. Missing Quantity or UnitPrice becomes 0,
                // VatRate is a direct cast of RateVAT, and every item starts with ShowPriceAndVat
                // true and ShowItem false.
                var printableDocumentItem = new PrintableDocumentItem()
                {
                    Id = documentItem.Guid,
                    ParentItemId = documentItem.RelationType.In((int)DocumentItemRelationType.CompletRelation, (int)DocumentItemRelationType.SuiteRelation) ? documentItem.ParentItemGuid : null,
                    Code = documentItem.Code,
                    Text = documentItem.Text,
                    Note = documentItem.Note,
                    VatRate = (VatRateTypeEnum)documentItem.RateVAT,
                    Quantity = documentItem.Quantity.GetValueOrDefault(),
                    UnitPrice = documentItem.UnitPrice.GetValueOrDefault(),
                    UnitOfMeasurement = documentItem.Unit,
                    Price = documentItem.Price,
                    Vat = documentItem.PriceVAT,
                    DiscountPercentage = documentItem.DiscountPercentage,
                    ShowPriceAndVat = true,
                    ShowItem = false,
                    IsCompletOrSuite = documentItem.ItemTemplateType.In((int?)ItemTemplateTypeEnum.Complet, (int?)ItemTemplateTypeEnum.Suite),
                    IsCompletOrSuiteItem = documentItem.RelationType.In((int)DocumentItemRelationType.CompletRelation, (int)DocumentItemRelationType.SuiteRelation),
                    IsTextItem = documentItem.ItemTemplateType == (int)ItemTemplateTypeEnum.Text,
                    IsVatIncluded = documentItem.PayVAT,
                    IsLiquidationFromAdvanceInvoice = IsItemWithLiquidationFromAdvanceInvoice(documentItem),
                    HasReverseCharge = documentItem.ReverseCharge,

                };

                // Per-item foreign currency prices are copied only when the item type implements
                // IForeignCurrencyDocumentItem.
                if (documentItem is IForeignCurrencyDocumentItem foreignCurrencyDocumentItem)
                {
                    printableDocumentItem.UnitPriceInForeignCurrency = foreignCurrencyDocumentItem.UnitPriceInForeignCurrency;
                    printableDocumentItem.PriceInForeignCurrency = foreignCurrencyDocumentItem.PriceInForeignCurrency;
                    printableDocumentItem.PriceVatInForeignCurrency = foreignCurrencyDocumentItem.PriceVatInForeignCurrency;
                }

                documentItem.SetDocumentItemToPrintableRegistrationNumber(printableDocumentItem);

                // The item is added only after all its fields are set.
                printableDocument.Items.Add(printableDocumentItem);
            }
        }

        /// <summary>
        /// Builds the issuing-company block from the session company, not from the document's
        /// partner fields.
        /// </summary>
        private void FillPrintableCompanyDataByCompanyAndDocument(TDocument document, TPrintableDocument printableDocument)
        {
            var company = App.Session.Company;

            // The company tax ID prints only when the helper allows it for this document,
            // otherwise it is an empty string. Register and InvWarning switch to their English
            // variants when the print culture is English.
            var printableCompany = new PrintableCompany
            {
                IdentificationNumber = company.IC,
                TaxIdentificationNumber =
                    MPohodaPrintHelper.IsTaxIdentificationNumberPrinted<TDocument>(document) ? company.DIC : string.Empty,
                Name = company.CompanyName,
                Street = company.Street,
                Zip = company.ZIP,
                City = company.City,
                Email = company.Email,
                IsVatPayer = company.PayerType == PayerTypeEnum.VatPayer,
                Register = IsCurrentCultureInEnglish ? company.RegisterInEnglish : company.Register,
                Web = company.Web,
                Phone = company.Phone,
                MobilePhone = company.MobilePhone,
                InvWarning = IsCurrentCultureInEnglish ? company.InvWarningInEnglish : company.InvWarning
            };

            printableDocument.Company = printableCompany;

            // Runs after Company is assigned, so an override gets the same object the model holds
            // and can change it in place.
            AddFooterForPrint(printableDocument.Company, document);
        }

        /// <summary>
        /// Empty by default; subclasses override it to add footer data to the company block.
        /// </summary>
        protected virtual void AddFooterForPrint(PrintableCompany printableCompany, TDocument document)
        {

        }

        /// <summary>
        /// True only for issued invoice items whose Transferred value is
        /// LiquidationFromAdvanceInvoice; any other item type gives false.
        /// </summary>
        private bool IsItemWithLiquidationFromAdvanceInvoice(TDocumentItem documentItem)
        {
            return documentItem is IssuedInvoiceItem issuedInvoiceItem &&
                   (issuedInvoiceItem.Transferred == TransferTypeEnum.LiquidationFromAdvanceInvoice);
        }

        /// <summary>
        /// Null when the document does not implement IPaymentTypeSupport.
        /// </summary>
        private PaymentType GetPaymentTypeForPrint(TDocument document)
        {
            return (document as IPaymentTypeSupport)?.GetPaymentType();
        }

        private Velsara.Print.DataTypes.PaymentTypePrintInfo AddPaymentTypeToPrint(PaymentType paymentType)
        {
            return paymentType == null
                ? null
                : new Velsara.Print.DataTypes.PaymentTypePrintInfo()
                {
                    Name = paymentType.Name,
                    Code = paymentType.GeneralPaymentTypeCode
                };
        }

        /// <summary>
        /// Looks up the currency by Guid in the session list and returns its symbol or code, but
        /// swaps the euro sign for the code. Example: a currency that yields € prints EUR, and one
        /// that yields CZK prints CZK.
        /// </summary>
        private string GetCurrencySymbolOrCodeForPrint(System.Guid currencyGuid)
        {
            string currencySymbolOrCode = App.Session.Currencies.Find(x => x.Guid == currencyGuid).GetSymbolOrCode();
            const string euroSymbol = "€";
            return currencySymbolOrCode == euroSymbol ? "EUR" : currencySymbolOrCode;
        }
    }
}
