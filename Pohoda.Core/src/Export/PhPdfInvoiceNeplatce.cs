/*
 * Builds a PDF invoice in the non-VAT-payer layout by adapting a Pohoda document, with its
 * company, bank account, cash register and VAT rate list, to the abstract members of the Velsara
 * PdfInvoiceNeplatce base. The constructor stores these inputs, copies currency and payment
 * details from the additional data, renders a QR code PNG through services resolved from the
 * MvvmCross container, and hands it to the QR manager. It calls InitAndCreatePdf last, after every
 * field is assigned. Many members branch on the document's runtime type, and DocumentTypeParsed
 * turns that type into an enum that the date, address and phone members switch on. VAT
 * recapitulation figures come from the document's stored totals for each VAT sort, and item rows
 * come from the table created in GetAppropriateTable.
 */
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.Export.QrCode;
using Pohoda.Core.Extensions;
using Pohoda.Core.Print;
using Pohoda.Core.Services;
using Velsara.Common.Extensions;
using Velsara.Pdf.Constants;
using Velsara.Pdf.Interfaces;
using Velsara.Pdf.Model;
using Velsara.QrCode.DataModels;
using Velsara.QrCode.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using Velsara.Common.Constants.Enums;

namespace Pohoda.Core.Export
{
    /// <summary>
    /// TDocument is used only to cast the stored document for the tax-number check and to type the
    /// item table. The document itself is kept as Document&lt;TDocumentItem&gt;.
    /// </summary>
    public class PhPdfInvoiceNeplatce<TDocument, TDocumentItem> : Velsara.Pdf.PDF.PdfInvoiceNeplatce
        where TDocument : Document<TDocumentItem>, new()
        where TDocumentItem : DocumentItem, new()
    {
        #region Local Variables

        /// <summary>
        /// Source for nearly every property. Most getters dereference it without a null check, so
        /// it must be non-null.
        /// </summary>
        private readonly Document<TDocumentItem> invoice;
        private readonly Company company;
        /// <summary>
        /// May be null. Every account-based property then falls back to an empty string.
        /// </summary>
        private readonly BankAccount account;
        /// <summary>
        /// May be null. ExistCashRegister reports whether it was given, and NazevPokladny then
        /// returns an empty string.
        /// </summary>
        private readonly CashRegister cashRegister;
        /// <summary>
        /// VAT rate rows. The recapitulation indexes them by position, and their VatSort is matched
        /// against an item's RateVAT and against VatSortTypeEnum values.
        /// </summary>
        private readonly List<VatRateItem> vatRateItems;
        /// <summary>
        /// Backing field for the lazily resolved date service.
        /// </summary>
        private IDateTimeService dateTimeService;

        #endregion

        #region Properties

        /// <summary>
        /// Resolved from the IoC container on first access and cached afterwards. It supplies the
        /// current time used as the fallback wherever a document date is missing.
        /// </summary>
        public IDateTimeService DateTimeService => dateTimeService ?? (dateTimeService = Mvx.IoCProvider.Resolve<IDateTimeService>());

        #endregion

        #region Public Methods

        public PhPdfInvoiceNeplatce(Document<TDocumentItem> invoice, BankAccount account, CashRegister cashRegister, Company company,
                                    List<VatRateItem> vatRateItems, PdfAdditionalData pdfAdditionalData, Dictionary<string, object> context,
                                    LanguageTypeEnum language)
            : base(pdfAdditionalData, context, language)
        {
            // Every field must be assigned before the QR code is built and before InitAndCreatePdf
            // runs, because both steps receive this object.
            this.invoice = invoice;
            this.company = company;
            this.account = account;
            this.cashRegister = cashRegister;
            this.vatRateItems = vatRateItems;
            // The currency and payment details are copied from the additional data rather than
            // read from the document.
            ForeignCurrencyCode = pdfAdditionalData.ForeignCurrencyCode;
            ForeignCurrencySymbol = pdfAdditionalData.ForeignCurrencySymbol;
            SaleVoucherPaymentTypes = pdfAdditionalData.SaleVoucherPaymentTypes;
            IsRefundingSaleVoucher = pdfAdditionalData.IsRefundingSaleVoucher;

            // The manager is resolved here because InitializeData below needs it once the PNG
            // exists.
            PdfQrCodeManager = Mvx.IoCProvider.Resolve<IPdfQrCodeManager>();

            // This object is passed in while construction is still running. The init data is
            // therefore built on top of the invoice, company and account fields assigned above.
            QrCodeInitData qrCodeInitData = Mvx.IoCProvider.Resolve<QrCodeService>().CreateQrCodeInitData(this, pdfAdditionalData, invoice);
            IAlredorQrCodeService qrCodeService = Mvx.IoCProvider.Resolve<IAlredorQrCodeService>();
            qrCodeService.InitializeQrCodeService(qrCodeInitData);
            // The PNG is stored on the base's PdfAdditionalData so the same image is available to
            // the QR manager and to rendering.
            PdfAdditionalData.QrCodePng = qrCodeService.GenerateStandaloneQrCodeToPng(10);
            PdfQrCodeManager.InitializeData(this, PdfAdditionalData.QrCodePng, true);

            // The PDF is built as the final construction step, after all fields and the QR image
            // are in place.
            InitAndCreatePdf();
        }

        #endregion

        #region Protected Properties

        /// <summary>
        /// The total including VAT is read directly from the document, not recomputed from its
        /// items.
        /// </summary>
        public override decimal TotalPriceWithVat => invoice.TotalPriceWithVAT;

        /// <summary>
        /// Picks the English register text when printing in English and the local text otherwise.
        /// </summary>
        protected override string CompanyRegister
        {
            get
            {
                if (!IsPrintingInEnglish)
                {
                    return company.Register;
                }

                return company.RegisterInEnglish;
            }
        }

        /// <summary>
        /// Follows the same language switch as CompanyRegister, applied to the invoice warning
        /// text.
        /// </summary>
        protected override string CompanyInvoiceWarning
        {
            get
            {
                if (!IsPrintingInEnglish)
                {
                    return company.InvWarning;
                }

                return company.InvWarningInEnglish;
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The header getters turn a missing document or company value into an empty string, so the
        /// base never gets null for these fields.
        /// </summary>
        public override string CisloDokladu => invoice.DocumentNumber ?? string.Empty;

        public override string NazevFirmy => company.CompanyName ?? string.Empty;

        public override string Ulice => company.Street ?? string.Empty;

        /// <summary>
        /// Number and all the cash-box address and contact members return an empty string whatever
        /// the inputs are.
        /// </summary>
        public override string Number => string.Empty;

        public override string PSC => company.ZIP ?? string.Empty;

        public override string Mesto => company.City ?? string.Empty;

        public override string IC => company.IC ?? string.Empty;

        public override string ICDPH => company.ICDPH ?? string.Empty;

        public override string Telefon => company.Phone ?? string.Empty;

        public override string Mobil => company.MobilePhone ?? string.Empty;

        public override string Email => company.Email ?? string.Empty;

        public override string WWW => company.Web ?? string.Empty;

        public override string BusinessPremises => string.Empty;

        public override string CashBoxStreet => string.Empty;

        public override string CashBoxZip => string.Empty;

        public override string CashBoxCity => string.Empty;

        protected override string CashBoxPhone => string.Empty;

        protected override string CashBoxMobilPhone => string.Empty;

        protected override string CashBoxEmail => string.Empty;

        /// <summary>
        /// The logo and stamp bytes are always tagged as Jpg, whatever format the stored bytes are
        /// in.
        /// </summary>
        protected override ImageSupport Logo => new ImageSupport { ImageBytes = company.Logo, ImageType = ImageType.Jpg };

        protected override ImageSupport Stamp => new ImageSupport { ImageBytes = company.Stamp, ImageType = ImageType.Jpg };

        /// <summary>
        /// The company tax number is printed only when the helper approves it for this document.
        /// The as cast yields null if the stored document is not a TDocument.
        /// </summary>
        public override string DIC => MPohodaPrintHelper.IsTaxIdentificationNumberPrinted<TDocument>(invoice as TDocument) ? company.DIC ?? string.Empty : string.Empty;

        /// <summary>
        /// Takes the order number from whichever supported document type carries one. Any other
        /// type gets an empty string.
        /// </summary>
        public override string CisloObjednavky
        {
            get
            {
                string cisloObjednavky = null;

                if (invoice is IIssuedInvoice)
                {
                    cisloObjednavky = (invoice as IIssuedInvoice).NumberOrder;
                }
                else if (invoice is AdvanceInvoice)
                {
                    cisloObjednavky = (invoice as AdvanceInvoice).NumberOrder;
                }
                else if (invoice is ReceiptCashTransaction)
                {
                    cisloObjednavky = (invoice as ReceiptCashTransaction).NumberOrder;
                }
                else if (invoice is SaleVoucher)
                {
                    cisloObjednavky = (invoice as SaleVoucher).NumberOrder;
                }
                else if (invoice is IssueSlip)
                {
                    cisloObjednavky = (invoice as IssueSlip).NumberOrder;
                }
                return cisloObjednavky ?? string.Empty;
            }
        }

        /// <summary>
        /// Only an issued offer has an end date. For every other type the cast yields null.
        /// </summary>
        public override DateTime? DateTo => (invoice as DataModels.Documents.IssuedOffer)?.DateTo;

        /// <summary>
        /// Only issued, advance and received invoices carry a variable symbol. Other types, and a
        /// null symbol, give an empty string.
        /// </summary>
        public override string VarSymb
        {
            get
            {
                string symVar = null;

                if (invoice is IIssuedInvoice issuedInvoice)
                {
                    symVar = issuedInvoice.SymVar;
                }
                else if (invoice is AdvanceInvoice)
                {
                    symVar = (invoice as AdvanceInvoice).SymVar;
                }
                else if (invoice is ReceivedInvoice)
                {
                    symVar = (invoice as ReceivedInvoice).SymVar;
                }

                return symVar ?? string.Empty;
            }
        }

        /// <summary>
        /// Uses the same three document types as VarSymb, applied to the constant symbol.
        /// </summary>
        public override string KonstSymb
        {
            get
            {
                string symConst = null;

                if (invoice is IIssuedInvoice)
                {
                    symConst = (invoice as IIssuedInvoice).SymConst;
                }
                else if (invoice is AdvanceInvoice)
                {
                    symConst = (invoice as AdvanceInvoice).SymConst;
                }
                else if (invoice is ReceivedInvoice)
                {
                    symConst = (invoice as ReceivedInvoice).SymConst;
                }

                return symConst ?? string.Empty;
            }
        }

        /// <summary>
        /// Works for any document implementing IDocumentSymbols, not only for a fixed list of
        /// types.
        /// </summary>
        public override string SpecificSymb
        {
            get
            {
                string symSpec = null;

                if (invoice is IDocumentSymbols documentSymbols)
                {
                    symSpec = documentSymbols.SymSpec;
                }

                return symSpec ?? string.Empty;
            }
        }

        /// <summary>
        /// Reads the order date from the same types as CisloObjednavky and formats it as
        /// day.month.year. For example, day 7 of month 9 prints as 07.09 followed by the four-digit
        /// year.
        /// </summary>
        public override string DenObjednavky
        {
            get
            {
                DateTime? dateOrder = null;

                if (invoice is IIssuedInvoice)
                {
                    dateOrder = (invoice as IIssuedInvoice).DateOrder;
                }
                else if (invoice is AdvanceInvoice)
                {
                    dateOrder = (invoice as AdvanceInvoice).DateOrder;
                }
                else if (invoice is ReceiptCashTransaction)
                {
                    dateOrder = (invoice as ReceiptCashTransaction).DateOrder;
                }
                else if (invoice is SaleVoucher)
                {
                    dateOrder = (invoice as SaleVoucher).DateOrder;
                }
                else if (invoice is IssueSlip)
                {
                    dateOrder = (invoice as IssueSlip).DateOrder;
                }

                // A type without an order date, or an order date that is not set, gives an empty
                // string.
                if (dateOrder == null)
                {
                    return "";
                }

                return dateOrder.Value.ToString("dd.MM.yyyy");
            }
        }

        /// <summary>
        /// The delivery address replaces the customer address only on issue slips that have a
        /// delivery company name or a delivery name. Example: an issue slip with only DeliveryName
        /// set uses the delivery fields, while an issued invoice with the same data keeps the
        /// customer fields.
        /// </summary>
        private bool IsSetDeliveryAddress => ((!string.IsNullOrEmpty(invoice.DeliveryCompanyName) || !string.IsNullOrEmpty(invoice.DeliveryName)) && DocumentTypeParsed == DocumentTypeEnum.IssueSlip);

        public override string IcOdberatel => invoice.IC ?? string.Empty;

        public override string DicOdberatel => invoice.DIC ?? string.Empty;

        public override string IcDphOdberatel => invoice.ICDPH ?? string.Empty;

        /// <summary>
        /// When the delivery address is used, its values pass through as stored, without the
        /// empty-string fallback that the customer values get.
        /// </summary>
        public override string SpolecnostOdberatel => IsSetDeliveryAddress ? invoice.DeliveryCompanyName : (invoice.CompanyName ?? string.Empty);

        public override string UtvarOdberatel => !IsSetDeliveryAddress ? (invoice.Division ?? string.Empty) : invoice.DeliveryDivision;

        public override string JmenoOdberatel => !IsSetDeliveryAddress ? (invoice.Name ?? string.Empty) : invoice.DeliveryName;

        public override string UliceOdberatel => !IsSetDeliveryAddress ? (invoice.Street ?? string.Empty) : invoice.DeliveryStreet;

        public override string PscOdberatel => !IsSetDeliveryAddress ? (invoice.ZIP ?? string.Empty) : invoice.DeliveryZIP;

        public override string MestoOdberatel => !IsSetDeliveryAddress ? (invoice.City ?? string.Empty) : invoice.DeliveryCity;

        /// <summary>
        /// The country code is turned into display text by PdfCultureInfo, using either the
        /// customer or the delivery country, following the same switch as the other address fields.
        /// </summary>
        public override string ZemeOdberatel => !IsSetDeliveryAddress ? PdfCultureInfo.GetCountryTextByCultureInfoAndCountryCode(invoice.Country) : PdfCultureInfo.GetCountryTextByCultureInfoAndCountryCode(invoice.DeliveryCountry);

        /// <summary>
        /// Customer phone numbers are printed only on received orders. All other types print an
        /// empty string.
        /// </summary>
        public override string TelefonOdberatel => DocumentTypeParsed == DocumentTypeEnum.ReceivedOrder ? (invoice.Phone ?? string.Empty) : string.Empty;

        public override string MobilOdberatel => DocumentTypeParsed == DocumentTypeEnum.ReceivedOrder ? (invoice.MobilePhone ?? string.Empty) : string.Empty;

        /// <summary>
        /// The account number and bank code are taken from the selected account. A null account
        /// gives empty strings.
        /// </summary>
        public override string CisloUctuPrefix => account?.AccountNo ?? string.Empty;

        public override string CisloUctuPostfix => account?.BankCode ?? string.Empty;

        protected override bool ExistCashRegister => cashRegister != null;

        public override string NazevPokladny => cashRegister?.Name ?? string.Empty;

        public override string BankaNazev => account?.BankName ?? string.Empty;

        public override string IBAN => account?.IBAN ?? string.Empty;

        public override string SWIFT => account?.SWIFT ?? string.Empty;

        /// <summary>
        /// Picks the taxable supply date according to DocumentTypeParsed. It falls back first to
        /// the document date and then to the current time.
        /// </summary>
        public override DateTime DatUskutecneni
        {
            get
            {
                switch (DocumentTypeParsed)
                {
                    case DocumentTypeEnum.IssuedInvoice:
                    case DocumentTypeEnum.IssuedInvoiceCreditNote:
                    case DocumentTypeEnum.IssuedInvoiceDebitNote:
                    case DocumentTypeEnum.IssuedInvoiceCorrectiveTaxDocument:
                        // Example: an issued invoice with no DateTax shows its document date. The
                        // current time is used only if the document itself is absent.
                        return (invoice as IIssuedInvoice)?.DateTax ?? invoice?.Date ?? DateTimeService.Now;
                    case DocumentTypeEnum.AdvanceInvoiceTaxDocument:
                        return (invoice as AdvanceInvoiceTaxDocument)?.DateTax ?? DateTimeService.Now;
                    case DocumentTypeEnum.ReceivedInvoice:
                    case DocumentTypeEnum.ReceiptCashTransaction:
                        // Received invoices and cash receipts read DateTax through
                        // IDateTaxSupport, so a document not implementing it falls back to its
                        // date.
                        return (invoice as IDateTaxSupport)?.DateTax ?? invoice?.Date ?? DateTimeService.Now;
                    case DocumentTypeEnum.SaleVoucher:
                    case DocumentTypeEnum.SaleVoucherDeposit:
                    case DocumentTypeEnum.SaleVoucherWithdrawal:
                        // Sale vouchers have no separate tax date, so their document date is used.
                        return (invoice as SaleVoucher)?.Date ?? DateTimeService.Now;
                    case DocumentTypeEnum.IssueSlip:
                    case DocumentTypeEnum.IssuedOffer:
                    case DocumentTypeEnum.ExpenseCashTransaction:
                    case DocumentTypeEnum.ReceivedOrder:
                    // Issue slips, offers, expense transactions, orders and any unlisted type show
                    // the current time.
                    default:
                        return DateTimeService.Now;
                }
            }
        }

        /// <summary>
        /// The issue date is the document date for every type.
        /// </summary>
        public override DateTime DatVystav => invoice.Date;

        /// <summary>
        /// Issued and advance invoices, cash receipts and received invoices pass their dates
        /// through unchanged. When no date applies, the current time is used.
        /// </summary>
        public override DateTime DatSplat
        {
            get
            {
                DateTime? dateDue = null;

                if (invoice is IIssuedInvoice)
                {
                    dateDue = (invoice as IIssuedInvoice).DateDue;
                }
                else if (invoice is AdvanceInvoice)
                {
                    dateDue = (invoice as AdvanceInvoice).DateDue;
                }
                else if (invoice is ReceiptCashTransaction)
                {
                    // A cash receipt has no due date, so its payment date fills that slot. Any
                    // missing value falls back to the current time.
                    dateDue = (invoice as ReceiptCashTransaction).DatePayment;
                }
                else if (invoice is ReceivedInvoice receivedInvoice)
                {
                    dateDue = receivedInvoice.DateDue;
                }

                return dateDue ?? DateTimeService.Now;
            }
        }

        /// <summary>
        /// The consignee block always shows the delivery fields, whatever the document type, unlike
        /// the customer block above.
        /// </summary>
        public override string NazevKonPrij => invoice.DeliveryCompanyName ?? string.Empty;

        public override string OddeleniKonPrij => invoice.DeliveryDivision ?? string.Empty;

        public override string JmenoKonPrij => invoice.DeliveryName ?? string.Empty;

        public override string UliceKonPrij => invoice.DeliveryStreet ?? string.Empty;

        public override string PscKonPrij => invoice.DeliveryZIP ?? string.Empty;

        public override string MestoKonPrij => invoice.DeliveryCity ?? string.Empty;

        /// <summary>
        /// The issuer's name comes from the shared context under UserFullName. It is null if that
        /// value is not a string.
        /// </summary>
        public override string JmenoVystavil => Context["UserFullName"] as string;

        public override string EmailVystavil => PdfAdditionalData.UserEmail;

        public override string Poznamka => invoice.Note ?? string.Empty;

        protected override string FooterCreatedInLabel => GetLocalizedString("FooterCreatedInLabel");

        protected override bool CreateLinkToWeb => true;

        protected override string WebAddress => SharedStrings.WebAddress;

        protected override string WebAddressWithHttp => SharedStrings.WebAddressWithHttp;

        #endregion

        #region Not In Use

        /// <summary>
        /// EET fields are not used by this layout. Each returns an empty string, consistent with
        /// GetDocumentEetStatus returning DoNotSend and IsIEetDocument returning false.
        /// </summary>
        public override string RezimEET => string.Empty;

        public override string DatumTrzby => string.Empty;

        public override string Provozovna => string.Empty;

        public override string Pokladna => string.Empty;

        public override string FIK => string.Empty;

        public override string BKP => string.Empty;

        public override string PKP => string.Empty;

        #endregion

        #region Protected Properties

        /// <summary>
        /// Maps the document's runtime type to the enum used across the date, address and phone
        /// members. The checks run in order and the first match wins. It is recomputed on every
        /// access.
        /// </summary>
        public override DocumentTypeEnum DocumentTypeParsed
        {
            get
            {
                DocumentTypeEnum docType;
                if (invoice is IssuedInvoice)
                {
                    docType = DocumentTypeEnum.IssuedInvoice;
                }
                else if (invoice is IssuedInvoiceCreditNote)
                {
                    docType = DocumentTypeEnum.IssuedInvoiceCreditNote;
                }
                else if (invoice is IssuedInvoiceDebitNote)
                {
                    docType = DocumentTypeEnum.IssuedInvoiceDebitNote;
                }
                else if (invoice is IssuedInvoiceCorrectiveTaxDocument)
                {
                    docType = DocumentTypeEnum.IssuedInvoiceCorrectiveTaxDocument;
                }
                else if (invoice is AdvanceInvoice)
                {
                    docType = DocumentTypeEnum.AdvanceInvoice;
                }
                else if (invoice is AdvanceInvoiceTaxDocument)
                {
                    docType = DocumentTypeEnum.AdvanceInvoiceTaxDocument;
                }
                else if (invoice is ReceiptCashTransaction)
                {
                    docType = DocumentTypeEnum.ReceiptCashTransaction;
                }
                else if (invoice is ExpenseCashTransaction)
                {
                    docType = DocumentTypeEnum.ExpenseCashTransaction;
                }
                else if (invoice is ReceivedOrder)
                {
                    docType = DocumentTypeEnum.ReceivedOrder;
                }
                else if (invoice is SaleVoucher saleVoucher)
                {
                    // A sale voucher splits into three enum values by its SaleVoucherType.
                    if (saleVoucher.SaleVoucherType == Pohoda.Core.DataModels.Enums.SaleVoucherType.SaleVoucher)
                    {
                        docType = DocumentTypeEnum.SaleVoucher;
                    }
                    else if (saleVoucher.SaleVoucherType == Pohoda.Core.DataModels.Enums.SaleVoucherType.Deposit)
                    {
                        docType = DocumentTypeEnum.SaleVoucherDeposit;
                    }
                    else if (saleVoucher.SaleVoucherType == Pohoda.Core.DataModels.Enums.SaleVoucherType.Withdrawal)
                    {
                        docType = DocumentTypeEnum.SaleVoucherWithdrawal;
                    }
                    else
                    {
                        // A sale voucher type outside the three handled values cannot be printed
                        // and throws.
                        throw new NotImplementedException("DocumentTypeForFilterEnum is not implemented in PhPdfInvoice.");
                    }
                }
                else if (invoice is IssueSlip)
                {
                    docType = DocumentTypeEnum.IssueSlip;
                }
                else if (invoice is DataModels.Documents.IssuedOffer)
                {
                    docType = DocumentTypeEnum.IssuedOffer;
                }
                else if (invoice is ReceivedInvoice)
                {
                    docType = DocumentTypeEnum.ReceivedInvoice;
                }
                else
                {
                    // Any document type not listed above throws, so only these types can be
                    // rendered by this class.
                    throw new NotImplementedException("DocumentTypeForFilterEnum is not implemented in PhPdfInvoice.");
                }
                return docType;
            }
        }

        protected override bool IsIEetDocument => false;

        /// <summary>
        /// Only received orders supply a document reference. Reading this for any other type
        /// throws.
        /// </summary>
        protected override string Doklad
        {
            get
            {
                if (invoice is ReceivedOrder)
                {
                    return (invoice as ReceivedOrder).Document ?? string.Empty;
                }

                throw new NotImplementedException("PhPdfInvoiceNeplatce - Doklad");
            }
        }

        /// <summary>
        /// The supplier document number, account number and bank code exist only on received
        /// invoices. Reading any of them for another type throws.
        /// </summary>
        protected override string SupplierDocumentNumber
        {
            get
            {
                if (invoice is ReceivedInvoice receivedInvoice)
                {
                    return receivedInvoice.SupplierDocumentNumber ?? string.Empty;
                }

                throw new NotImplementedException("PhPdfInvoiceNeplatce.SupplierDocumentNumber");
            }
        }

        protected override string SupplierAccountNumber
        {
            get
            {
                if (invoice is ReceivedInvoice receivedInvoice)
                {
                    return receivedInvoice.SupplierAccountNumber ?? string.Empty;
                }

                throw new NotImplementedException("PhPdfInvoiceNeplatce.SupplierAccountNumber");
            }
        }

        protected override string SupplierBankCode
        {
            get
            {
                if (invoice is ReceivedInvoice receivedInvoice)
                {
                    return receivedInvoice.SupplierBankCode ?? string.Empty;
                }

                throw new NotImplementedException("PhPdfInvoiceNeplatce.SupplierBankCode");
            }
        }

        /// <summary>
        /// This count bounds the indexes passed to GetDataForRecapitulation and
        /// GetVatRateItemValue, which must lie between zero and count minus one.
        /// </summary>
        protected override int VatRateItemsCount => vatRateItems.Count;

        /// <summary>
        /// True only when the document implements IForeignCurrencyDocument and flags itself as
        /// being in a foreign currency.
        /// </summary>
        public override bool IsInForeignCurrency => invoice is IForeignCurrencyDocument foreignCurrencyInvoice && foreignCurrencyInvoice.IsDocumentInForeignCurrency;

        public override string ForeignCurrencyCode { get; set; }

        public override string ForeignCurrencySymbol { get; }

        /// <summary>
        /// The rate is returned for any foreign-currency-capable document, even when
        /// IsInForeignCurrency is false. Other types give null.
        /// </summary>
        public override decimal? ExchangeRate
        {
            get
            {
                if (invoice is IForeignCurrencyDocument foreignCurrencyInvoice)
                {
                    return foreignCurrencyInvoice.ExchangeRate;
                }

                return null;
            }
        }

        public override int? ExchangeRateQuantity
        {
            get
            {
                if (invoice is IForeignCurrencyDocument foreignCurrencyInvoice)
                {
                    return foreignCurrencyInvoice.ExchangeRateQuantity;
                }

                return null;
            }
        }

        /// <summary>
        /// These print switches come straight from the company settings.
        /// </summary>
        public override bool IsStockItemChildPrintingAllowed => company.InvAllowPrintItemTemplateChild;

        public override bool IsEmailOnInvoicePrinted => company.IsEmailOnInvoicePrinted;

        public override bool IsItemTemplateCodePrinted => company.IsItemTemplateCodePrinted;

        public override bool IsDocumentItemNotePrinted => company.IsDocumentItemNotePrinted;

        public override bool IsItemTemplateDescriptionPrinted { get; }

        protected override bool IsReturnedPriceCalculateFromPaymentTypeTicket => false;

        /// <summary>
        /// Empty or missing items give false. Otherwise it is true if at least one item has a
        /// RateVAT above zero.
        /// </summary>
        protected override bool HasItemWithNonZeroVatRate
        {
            get
            {
                if (invoice == null || invoice.Items == null || !invoice.Items.Any())
                {
                    return false;
                }

                return invoice.Items.FirstOrDefault(v => v.RateVAT > 0) != null;
            }
        }

        /// <summary>
        /// True only for a cash receipt in which at least one item links to an advance invoice or
        /// invoice liquidation. Every other type gives false.
        /// </summary>
        protected override bool IsCashTransactionWithLiquidation
        {
            get
            {
                if (invoice == null || invoice.Items == null || !invoice.Items.Any())
                {
                    return false;
                }

                ReceiptCashTransaction receiptCashTransaction = invoice as ReceiptCashTransaction;

                if (receiptCashTransaction == null)
                {
                    return false;
                }

                return receiptCashTransaction.Items.Any(v => v.AdvanceInvoiceLiquidationGuid != null || v.InvoiceLiquidationGuid != null);
            }
        }

        /// <summary>
        /// A null RoundingVAT counts as a document without rounding.
        /// </summary>
        public override bool IsDocumentWithRounding => invoice.RoundingVAT != null && invoice.RoundingVAT.In(4, 5, 6, 7);

        /// <summary>
        /// Classifies the items' reverse charge as All, None or ContainsAtLeastOne. With no items
        /// both All checks are true, and because the reverse-charge test runs first, an empty list
        /// gives All. Example: two items, one reverse-charged, gives ContainsAtLeastOne.
        /// </summary>
        public override ReverseChargeType ReverseChargeType
        {
            get
            {
                ReverseChargeType reverseChargeType = ReverseChargeType.ContainsAtLeastOne;
                bool reverseCharge = invoice.Items.All(x => x.ReverseCharge), normalCharge = invoice.Items.All(x => !x.ReverseCharge);
                if (reverseCharge)
                {
                    reverseChargeType = ReverseChargeType.All;
                }
                else if (normalCharge)
                {
                    reverseChargeType = ReverseChargeType.None;
                }
                return reverseChargeType;
            }
        }

        /// <summary>
        /// Only issued invoices can reference an advance invoice, through any item's
        /// AdvanceInvoiceGuid.
        /// </summary>
        public override bool IsDocumentContainsAdvanceInvoiceReference =>
            invoice is IssuedInvoice issuedInvoice && issuedInvoice.Items.Any(y => y.AdvanceInvoiceGuid != null);

        public override string InvoiceText => invoice.Text ?? string.Empty;

        /// <summary>
        /// Unlike DatUskutecneni, this returns null instead of substituting the document date or
        /// the current time, and types without a tax date give null.
        /// </summary>
        public override DateTime? TaxableSupplyDate
        {
            get
            {
                switch (DocumentTypeParsed)
                {
                    case DocumentTypeEnum.IssuedInvoice:
                    case DocumentTypeEnum.IssuedInvoiceCreditNote:
                    case DocumentTypeEnum.IssuedInvoiceDebitNote:
                    case DocumentTypeEnum.IssuedInvoiceCorrectiveTaxDocument:
                        return (invoice as IIssuedInvoice)?.DateTax;
                    case DocumentTypeEnum.AdvanceInvoiceTaxDocument:
                        return (invoice as AdvanceInvoiceTaxDocument)?.DateTax;
                    case DocumentTypeEnum.ReceiptCashTransaction:
                        return (invoice as ReceiptCashTransaction)?.DateTax;
                    case DocumentTypeEnum.IssueSlip:
                    case DocumentTypeEnum.SaleVoucher:
                    case DocumentTypeEnum.SaleVoucherDeposit:
                    case DocumentTypeEnum.SaleVoucherWithdrawal:
                    case DocumentTypeEnum.IssuedOffer:
                    case DocumentTypeEnum.ExpenseCashTransaction:
                    case DocumentTypeEnum.ReceivedOrder:
                    case DocumentTypeEnum.ReceivedInvoice:
                    case DocumentTypeEnum.ReceivedInvoiceCreditNote:
                    case DocumentTypeEnum.ReceivedInvoiceDebitNote:
                        return null;

                    default:
                        return null;
                }
            }
        }

        public override bool IsQrCodeGeneratingEnabledForPdf => company.IsQrCodeGeneratingEnabledForPdf;

        #endregion

        #region Private Methods

        /// <summary>
        /// Creates a new item table for each call, passing the layout position, offset and
        /// first-table flag along with this object.
        /// </summary>
        protected override Velsara.Pdf.PDF.PdfInvoiceItemTable GetAppropriateTable(float relativePositionY, int offset, bool firstTable)
        {
            return new PhPdfInvoiceItemTableNeplatce<TDocument, TDocumentItem>(invoice, vatRateItems, IsNonVatPayer, relativePositionY, this, offset, firstTable, Language);
        }

        protected override DocumentEetStatusEnum GetDocumentEetStatus()
        {
            return DocumentEetStatusEnum.DoNotSend;
        }

        /// <summary>
        /// Totals the prices of reverse-charged items. On received invoices and expense
        /// transactions all of them go into pricePdp. On other types they are split into the low,
        /// high and third buckets. bReverseCharge is true when at least one reverse-charged item
        /// exists.
        /// </summary>
        protected override void GetVatPrices(out decimal priceLow, out decimal priceHigh, out decimal priceThird, out decimal pricePdp,
                                             out bool bReverseCharge)
        {
            // All outputs are set first because the early return below leaves the untouched ones
            // at zero.
            bReverseCharge = false;

            priceLow = 0;
            priceHigh = 0;
            priceThird = 0;
            pricePdp = 0;

            // This check uses the document's own DocumentType property, not DocumentTypeParsed.
            if (invoice.DocumentType.In(DocumentTypeEnum.ReceivedInvoice, DocumentTypeEnum.ExpenseCashTransaction))
            {
                if (invoice is IDocumentWithReverseCharge doc)
                {
                    if (doc.Items.Any(i => i.ReverseCharge))
                    {
                        bReverseCharge = true;
                        // Example: reverse-charged items priced 100 and 50 give pricePdp 150,
                        // while the low, high and third buckets stay zero.
                        pricePdp = doc.Items.Where(i => i.ReverseCharge).Sum(i => i.Price);

                        return;
                    }
                }
            }

            // On other types each reverse-charged item is bucketed by the rate row whose VatSort
            // equals the item's RateVAT. Example: 100 at a low row and 50 at a high row give
            // priceLow 100 and priceHigh 50.
            foreach (TDocumentItem item in invoice.Items.Where(t => t.ReverseCharge))
            {
                bReverseCharge = true;

                VatRateItem rateVat = vatRateItems.Find(x => x.VatSort == item.RateVAT);

                // An item with no matching rate row, or whose row key is not low, high or third,
                // still sets the flag but adds nothing to any bucket.
                if (rateVat != null)
                {
                    switch (rateVat.Key)
                    {
                        case "low":
                            priceLow += item.Price;
                            break;

                        case "high":
                            priceHigh += item.Price;
                            break;

                        case "third":
                            priceThird += item.Price;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Turns a recapitulation row index into that row's VAT sort and formats that sort's
        /// totals.
        /// </summary>
        protected override void GetDataForRecapitulation(int index, out string sPrice, out string sPriceVat, out string sPriceVatSum)
        {
            VatRateItem rateVat = vatRateItems[index];

            GetPricesByRateVat((VatSortTypeEnum)rateVat.VatSort, out sPrice, out sPriceVat, out sPriceVatSum);
        }

        /// <summary>
        /// Formats a VAT sort's base, VAT and total from the document's stored totals using the N
        /// format, which follows the current culture. Example: PriceLow 1000 and PriceLowVAT 120
        /// give 1,000.00, 120.00 and 1,120.00 under an English culture.
        /// </summary>
        public override void GetPricesByRateVat(VatSortTypeEnum vatSortType, out string sPrice, out string sPriceVat, out string sPriceVatSum)
        {
            sPrice = String.Empty;
            sPriceVat = String.Empty;
            sPriceVatSum = String.Empty;

            VatRateItem rateVat = vatRateItems.FirstOrDefault(x => x.VatSort == ((int)vatSortType));

            if (rateVat == null)
            {
                // A VAT sort with no row in vatRateItems throws before anything is formatted.
                throw new Exception("Neexistující sazba DPH.");
            }

            switch (rateVat.VatSort)
            {
                case (int)VatSortTypeEnum.ZeroVatRate:
                    // The zero rate shows the document price plus any rounding amount. Example:
                    // price 99.60 with rounding 0.40 shows 100.00. Its VAT columns stay empty.
                    sPrice = String.Format("{0:N}", invoice.RoundingAmount != null ? invoice.Price + invoice.RoundingAmount : invoice.Price);
                    sPriceVat = String.Empty;
                    sPriceVatSum = String.Empty;
                    break;

                case (int)VatSortTypeEnum.CutVatRate:
                    sPrice = String.Format("{0:N}", invoice.PriceLow);
                    sPriceVat = String.Format("{0:N}", invoice.PriceLowVAT);
                    sPriceVatSum = String.Format("{0:N}", (invoice.PriceLow + invoice.PriceLowVAT));
                    break;

                case (int)VatSortTypeEnum.BaseVatRate:
                    sPrice = String.Format("{0:N}", invoice.PriceHigh);
                    sPriceVat = String.Format("{0:N}", invoice.PriceHighVAT);
                    sPriceVatSum = String.Format("{0:N}", (invoice.PriceHigh + invoice.PriceHighVAT));
                    break;

                case (int)VatSortTypeEnum.CutVatRate2:
                    sPrice = String.Format("{0:N}", invoice.PriceThird);
                    sPriceVat = String.Format("{0:N}", invoice.PriceThirdVAT);
                    sPriceVatSum = String.Format("{0:N}", (invoice.PriceThird + invoice.PriceThirdVAT));
                    break;

                default:
                    // A VAT sort that has a row but is outside the four handled sorts throws.
                    throw new NotImplementedException();
            }
        }

        protected override string GetVatRateItemValue(int index)
        {
            // The index must lie within vatRateItems, as bounded by VatRateItemsCount.
            return vatRateItems[index].Value;
        }

        #endregion
    }
}
