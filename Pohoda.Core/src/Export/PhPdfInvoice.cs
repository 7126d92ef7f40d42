/*
 * Turns one accounting document, together with a company, an optional bank account, an optional
 * cash register and a VAT rate list, into the values a PdfInvoice base class reads when it lays
 * out a PDF. The constructor stores these inputs, copies currency and sale-voucher data from
 * PdfAdditionalData, resolves QR code services from the MvvmCross container and builds a QR image.
 * Its last step is InitAndCreatePdf, after every field is set. Most overrides test the document's
 * runtime type with is/as chains and fall back to an empty string, null or the current time.
 * DocumentTypeParsed drives the address, date and phone choices, and the VAT recapitulation
 * methods read vatRateItems by position or by VatSort.
 */
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.Extensions;
using Pohoda.Core.Export.QrCode;
using Pohoda.Core.Services;
using Velsara.Common.Constants.Enums;
using Velsara.Pdf.Constants;
using Velsara.Pdf.Interfaces;
using Velsara.Pdf.Model;
using Velsara.Pdf.PDF;
using Velsara.QrCode.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using DocumentTypeEnum = Velsara.Common.Constants.Enums.DocumentTypeEnum;
using Velsara.Common.Extensions;
using CommonExtensions = Velsara.Common.Extensions.CommonExtensions;
using SharedStrings = Pohoda.Core.SharedStrings;

namespace Pohoda.Core.Export
{
    /// <summary>
    /// TDocument is never used for a field here; it is only passed on to PhPdfInvoiceItemTable,
    /// while the document itself is held as its base Document type.
    /// </summary>
    public class PhPdfInvoice<TDocument, TDocumentItem> : PdfInvoice
        where TDocument : Document<TDocumentItem>, new()
        where TDocumentItem : DocumentItem, new()
    {
        /// <summary>
        /// Every per-document property reads this field, and because it is typed as the base
        /// Document, values that only some document kinds carry need a type test and cast first.
        /// </summary>
        private readonly Document<TDocumentItem> invoice;
        private readonly Company company;
        /// <summary>
        /// May be null; each bank property below reads it through ?. and so yields an empty string
        /// when no account is given.
        /// </summary>
        private readonly BankAccount account;
        /// <summary>
        /// May be null; ExistCashRegister reports whether one was given, and NazevPokladny is the
        /// only value read from it.
        /// </summary>
        private readonly CashRegister cashRegister;
        /// <summary>
        /// Read by position in GetDataForRecapitulation and GetVatRateItemValue, and by VatSort in
        /// GetVatPrices and GetPricesByRateVat. VatRateItemsCount exposes its size. It is not
        /// null-checked anywhere.
        /// </summary>
        private readonly List<VatRateItem> vatRateItems;
        private IDateTimeService dateTimeService;
        /// <summary>
        /// Resolved from the MvvmCross container on first access and cached, so the service is only
        /// needed once a date falls back to the current time.
        /// </summary>
        public IDateTimeService DateTimeService => dateTimeService ?? (dateTimeService = Mvx.IoCProvider.Resolve<IDateTimeService>());

        public override decimal TotalPriceWithVat { get { return invoice.TotalPriceWithVAT; } }

        /// <summary>
        /// The English register text is chosen whenever IsPrintingInEnglish is set. Otherwise the
        /// default one is used, and neither is null-coalesced.
        /// </summary>
        protected override string CompanyRegister => IsPrintingInEnglish ? company.RegisterInEnglish : company.Register;

        protected override string CompanyInvoiceWarning => IsPrintingInEnglish ? company.InvWarningInEnglish : company.InvWarning;       

        /// <summary>
        /// Like most text values below, a null in the source becomes an empty string, so the layout
        /// never receives null for these fields.
        /// </summary>
        public override string CisloDokladu => invoice.DocumentNumber ?? string.Empty;

        public override string NazevFirmy => company.CompanyName ?? string.Empty;

        public override string Ulice => company.Street ?? string.Empty;

        /// <summary>
        /// Číslo popisné
        /// </summary>
        public override string Number => string.Empty;

        public override string PSC => company.ZIP ?? string.Empty;

        public override string Mesto => company.City ?? string.Empty;

        public override string IC => company.IC ?? string.Empty;

        public override string DIC => company.DIC ?? string.Empty;

        public override string ICDPH => company.ICDPH ?? string.Empty;

        public override string Telefon => company.Phone ?? string.Empty;

        public override string Mobil => company.MobilePhone ?? string.Empty;

        public override string Email => company.Email ?? string.Empty;

        public override string WWW => company.Web ?? string.Empty;

        /// <summary>
        /// Provozovna
        /// </summary>
        public override string BusinessPremises => string.Empty;

        /// <summary>
        /// The cash box address and contact fields are always empty, even when a cash register is
        /// supplied.
        /// </summary>
        public override string CashBoxStreet => string.Empty;

        public override string CashBoxZip => string.Empty;

        public override string CashBoxCity => string.Empty;

        protected override string CashBoxPhone => string.Empty;

        protected override string CashBoxMobilPhone => string.Empty;

        protected override string CashBoxEmail => string.Empty;

        /// <summary>
        /// A new ImageSupport is built on each read, and the bytes are always labelled as JPEG
        /// whatever they contain. Stamp below follows the same pattern.
        /// </summary>
        protected override ImageSupport Logo => new ImageSupport { ImageBytes = company.Logo, ImageType = ImageType.Jpg };

        protected override ImageSupport Stamp => new ImageSupport { ImageBytes = company.Stamp, ImageType = ImageType.Jpg };

        /// <summary>
        /// Only issued invoices (through the IIssuedInvoice interface), advance invoices, cash
        /// receipts, sale vouchers and issue slips carry an order number. The first matching test
        /// wins, and any other type gives an empty string.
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
        /// Only an issued offer has a validity end date; every other document type returns null.
        /// </summary>
        public override DateTime? DateTo
        {
            get
            {
                DateTime? dateTo = null;
                if (invoice is DataModels.Documents.IssuedOffer)
                {
                    dateTo = (invoice as DataModels.Documents.IssuedOffer).DateTo;
                }

                return dateTo;
            }
        }

        /// <summary>
        /// The variable symbol comes only from issued, advance and received invoices. KonstSymb
        /// below uses the same three types for the constant symbol.
        /// </summary>
        public override string VarSymb
        {
            get
            {
                string symVar = null;

                if (invoice is IIssuedInvoice)
                {
                    symVar = (invoice as IIssuedInvoice).SymVar;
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
        /// Unlike the other symbols, the specific symbol is read through the IDocumentSymbols
        /// interface, so any document type that implements it supplies a value.
        /// </summary>
        public override string SpecificSymb
        {
            get
            {
                string specSymVar = null;

                if (invoice is IDocumentSymbols)
                {
                    specSymVar = (invoice as IDocumentSymbols).SymSpec;
                }

                return specSymVar ?? string.Empty;
            }
        }

        /// <summary>
        /// Uses the same type set as CisloObjednavky. A found date is written as two-digit day and
        /// month and a four-digit year, separated by literal dots.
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

                return dateOrder.HasValue ? dateOrder.Value.ToString("dd.MM.yyyy") : "";
            }
        }

        #region Odberatel

        /// <summary>
        /// True only for issue slips that have a delivery company name or a delivery name. In that
        /// case the customer block below shows the delivery address instead of the billing one.
        /// </summary>
        private bool IsSetDeliveryAddress => (!string.IsNullOrEmpty(invoice.DeliveryCompanyName) || !string.IsNullOrEmpty(invoice.DeliveryName)) && DocumentTypeParsed == DocumentTypeEnum.IssueSlip;

        public override string IcOdberatel => invoice.IC ?? string.Empty;

        public override string DicOdberatel => invoice.DIC ?? string.Empty;

        public override string IcDphOdberatel => invoice.ICDPH ?? string.Empty;

        /// <summary>
        /// On the delivery branch, each customer value is returned as stored, without the
        /// empty-string fallback used on the billing branch. For example, an issue slip with only
        /// DeliveryName set shows DeliveryName here and whatever DeliveryCompanyName holds.
        /// </summary>
        public override string SpolecnostOdberatel => !IsSetDeliveryAddress ? (invoice.CompanyName ?? string.Empty) : invoice.DeliveryCompanyName;

        public override string UtvarOdberatel => !IsSetDeliveryAddress ? (invoice.Division ?? string.Empty) : invoice.DeliveryDivision;

        public override string JmenoOdberatel => !IsSetDeliveryAddress ? (invoice.Name ?? string.Empty) : invoice.DeliveryName;

        public override string UliceOdberatel => !IsSetDeliveryAddress ? (invoice.Street ?? string.Empty) : invoice.DeliveryStreet;

        public override string PscOdberatel => !IsSetDeliveryAddress ? (invoice.ZIP ?? string.Empty) : invoice.DeliveryZIP;

        public override string MestoOdberatel => !IsSetDeliveryAddress ? (invoice.City ?? string.Empty) : invoice.DeliveryCity;

        /// <summary>
        /// Both branches pass the stored country code to PdfCultureInfo, which turns it into the
        /// country text shown on the document.
        /// </summary>
        public override string ZemeOdberatel => !IsSetDeliveryAddress
            ? PdfCultureInfo.GetCountryTextByCultureInfoAndCountryCode(invoice.Country)
            : PdfCultureInfo.GetCountryTextByCultureInfoAndCountryCode(invoice.DeliveryCountry);

        /// <summary>
        /// Customer phone numbers are printed only on received orders. MobilOdberatel follows the
        /// same rule, and every other type gets an empty string.
        /// </summary>
        public override string TelefonOdberatel => DocumentTypeParsed == DocumentTypeEnum.ReceivedOrder ? (invoice.Phone ?? string.Empty) : string.Empty;

        public override string MobilOdberatel => DocumentTypeParsed == DocumentTypeEnum.ReceivedOrder ? (invoice.MobilePhone ?? string.Empty) : string.Empty;

        #endregion

        /// <summary>
        /// Account number and bank code are exposed separately as prefix and postfix, and both are
        /// empty when no account is given.
        /// </summary>
        public override string CisloUctuPrefix => account?.AccountNo ?? string.Empty;

        public override string CisloUctuPostfix => account?.BankCode ?? string.Empty;

        protected override bool ExistCashRegister => cashRegister != null;

        public override string NazevPokladny => cashRegister?.Name ?? string.Empty;

        public override string BankaNazev => account?.BankName ?? string.Empty;

        public override string IBAN => account?.IBAN ?? string.Empty;

        public override string SWIFT => account?.SWIFT ?? string.Empty;

        /// <summary>
        /// Works out the date of the taxable event through a fallback chain per type. Issued
        /// invoices and their corrections, received invoices and cash receipts try the tax date,
        /// then the document date, then the current time. Advance tax documents skip the document
        /// date. Sale vouchers of every kind use their date, and all other types use the current
        /// time. Reading DocumentTypeParsed throws for unmapped document types.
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
                        return (invoice as IDateTaxSupport)?.DateTax ?? invoice?.Date ?? DateTimeService.Now;
                    case DocumentTypeEnum.AdvanceInvoiceTaxDocument:
                        return (invoice as IDateTaxSupport)?.DateTax ?? DateTimeService.Now;
                    case DocumentTypeEnum.ReceivedInvoice:
                    case DocumentTypeEnum.ReceiptCashTransaction:
                        return (invoice as IDateTaxSupport)?.DateTax ?? invoice?.Date ?? DateTimeService.Now;
                    case DocumentTypeEnum.SaleVoucher:
                    case DocumentTypeEnum.SaleVoucherDeposit:
                    case DocumentTypeEnum.SaleVoucherWithdrawal:
                        return (invoice as SaleVoucher)?.Date ?? DateTimeService.Now;
                    default:
                        return DateTimeService.Now;
                }
            }
        }

        /// <summary>
        /// The issue date is read directly, with no fallback.
        /// </summary>
        public override DateTime DatVystav => invoice.Date;

        /// <summary>
        /// Due date for the document. Issued and advance invoices use their due date as stored,
        /// while cash receipts use their payment date and received invoices use their due date as
        /// stored. Every other type gets the current time.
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
                    dateDue = (invoice as ReceiptCashTransaction).DatePayment;
                }
                else if (invoice is ReceivedInvoice)
                {
                    dateDue = (invoice as ReceivedInvoice).DateDue;
                }

                return (dateDue ?? DateTimeService.Now);
            }
        }

        #region Konecny prijemce

        /// <summary>
        /// The final-recipient block always shows the delivery fields, whatever the document type
        /// and whether or not IsSetDeliveryAddress holds.
        /// </summary>
        public override string NazevKonPrij => invoice.DeliveryCompanyName ?? string.Empty;

        public override string OddeleniKonPrij => invoice.DeliveryDivision ?? string.Empty;

        public override string JmenoKonPrij => invoice.DeliveryName ?? string.Empty;

        public override string UliceKonPrij => invoice.DeliveryStreet ?? string.Empty;

        public override string PscKonPrij => invoice.DeliveryZIP ?? string.Empty;

        public override string MestoKonPrij => invoice.DeliveryCity ?? string.Empty;

        #endregion

        /// <summary>
        /// The issuer name comes from the shared context under the "UserFullName" key. The as cast
        /// gives null when the stored value is not a string.
        /// </summary>
        public override string JmenoVystavil => Context["UserFullName"] as string;

        public override string EmailVystavil => PdfAdditionalData.UserEmail;

        public override string Poznamka => invoice.Note ?? string.Empty;

        /// <summary>
        /// The footer label is looked up by key in the language chosen for this PDF.
        /// </summary>
        protected override string FooterCreatedInLabel => GetLocalizedString("FooterCreatedInLabel");

        protected override bool CreateLinkToWeb => true;

        protected override string WebAddress => SharedStrings.WebAddress;

        protected override string WebAddressWithHttp => SharedStrings.WebAddressWithHttp;

        #region EETExtensions

        /// <summary>
        /// EET values are all empty here. IsIEetDocument is false and GetDocumentEetStatus returns
        /// DoNotSend, so these documents are never treated as EET receipts.
        /// </summary>
        public override string RezimEET => string.Empty;

        public override string DatumTrzby => string.Empty;

        public override string Provozovna => string.Empty;

        public override string Pokladna => string.Empty;

        public override string FIK => string.Empty;

        public override string BKP => string.Empty;

        public override string PKP => string.Empty;

        /// <summary>
        /// Maps the runtime type to a DocumentTypeEnum and recomputes it on every read. The tests
        /// run in order and the first match wins, so an object that passes more than one test gets
        /// the earlier value. Sale vouchers split further by SaleVoucherType. An unlisted type or
        /// voucher kind throws NotImplementedException, and so does every property that reads this
        /// value.
        /// </summary>
        public override DocumentTypeEnum DocumentTypeParsed
        {
            get
            {
                DocumentTypeEnum documentType;
                if (invoice is IssuedInvoice)
                    documentType = DocumentTypeEnum.IssuedInvoice;
                else if (invoice is IssuedInvoiceCreditNote)
                    documentType = DocumentTypeEnum.IssuedInvoiceCreditNote;
                else if (invoice is IssuedInvoiceDebitNote)
                    documentType = DocumentTypeEnum.IssuedInvoiceDebitNote;
                else if (invoice is IssuedInvoiceCorrectiveTaxDocument)
                    documentType = DocumentTypeEnum.IssuedInvoiceCorrectiveTaxDocument;
                else if (invoice is AdvanceInvoice)
                    documentType = DocumentTypeEnum.AdvanceInvoice;
                else if (invoice is AdvanceInvoiceTaxDocument)
                    documentType = DocumentTypeEnum.AdvanceInvoiceTaxDocument;
                else if (invoice is ReceiptCashTransaction)
                    documentType = DocumentTypeEnum.ReceiptCashTransaction;
                else if (invoice is ExpenseCashTransaction)
                    documentType = DocumentTypeEnum.ExpenseCashTransaction;
                else if (invoice is SaleVoucher)
                {
                    var customInvoice = invoice as SaleVoucher;

                    if (customInvoice.SaleVoucherType == SaleVoucherType.SaleVoucher)
                        documentType = DocumentTypeEnum.SaleVoucher;
                    else if (customInvoice.SaleVoucherType == SaleVoucherType.Deposit)
                        documentType = DocumentTypeEnum.SaleVoucherDeposit;
                    else if (customInvoice.SaleVoucherType == SaleVoucherType.Withdrawal)
                        documentType = DocumentTypeEnum.SaleVoucherWithdrawal;
                    else
                        throw new NotImplementedException("DocumentTypeForFilterEnum is not implemented in PhPdfInvoice.");
                }
                else if (invoice is ReceivedOrder)
                    documentType = DocumentTypeEnum.ReceivedOrder;
                else if (invoice is IssueSlip)
                    documentType = DocumentTypeEnum.IssueSlip;
                else if (invoice is DataModels.Documents.IssuedOffer)
                    documentType = DocumentTypeEnum.IssuedOffer;
                else if (invoice is ReceivedInvoice)
                    documentType = DocumentTypeEnum.ReceivedInvoice;
                else
                    throw new NotImplementedException("DocumentTypeForFilterEnum is not implemented in PhPdfInvoice.");

                return documentType;
            }
        }

        protected override bool IsIEetDocument => false;

        /// <summary>
        /// Only a received order provides this value; for any other document type the getter
        /// throws.
        /// </summary>
        protected override string Doklad
        {
            get
            {
                if (invoice is ReceivedOrder)
                    return (invoice as ReceivedOrder).Document ?? string.Empty;

                throw new NotImplementedException("PhPdfInvoice - Doklad");
            }
        }

        /// <summary>
        /// The three supplier values here and below are only available on a received invoice, and
        /// any other type throws NotImplementedException.
        /// </summary>
        protected override string SupplierDocumentNumber
        {
            get
            {
                if (invoice is ReceivedInvoice)
                {
                    return (invoice as ReceivedInvoice).SupplierDocumentNumber ?? string.Empty;
                }

                throw new NotImplementedException("PhPdfInvoice.SupplierDocumentNumber");
            }
        }

        protected override string SupplierAccountNumber
        {
            get
            {
                if (invoice is ReceivedInvoice)
                {
                    return (invoice as ReceivedInvoice).SupplierAccountNumber ?? string.Empty;
                }

                throw new NotImplementedException("PhPdfInvoice.SupplierAccountNumber");
            }
        }

        protected override string SupplierBankCode
        {
            get
            {
                if (invoice is ReceivedInvoice)
                {
                    return (invoice as ReceivedInvoice).SupplierBankCode ?? string.Empty;
                }

                throw new NotImplementedException("PhPdfInvoice.SupplierBankCode");
            }
        }

        #endregion

        protected override int VatRateItemsCount => vatRateItems.Count;
               
        /// <summary>
        /// True only when the document implements IForeignCurrencyDocument and flags itself as
        /// being in a foreign currency. The exchange rate and quantity below are null for documents
        /// without that interface.
        /// </summary>
        public override bool IsInForeignCurrency => invoice is DataModels.Documents.IForeignCurrencyDocument foreignCurrencyDocument && foreignCurrencyDocument.IsDocumentInForeignCurrency;

        /// <summary>
        /// The currency code can be set after construction, while the symbol is get-only and set
        /// once in the constructor. Both start from PdfAdditionalData.
        /// </summary>
        public override string ForeignCurrencyCode { get; set; }

        public override string ForeignCurrencySymbol { get; }

        public override decimal? ExchangeRate => (invoice as DataModels.Documents.IForeignCurrencyDocument)?.ExchangeRate;

        public override int? ExchangeRateQuantity => (invoice as DataModels.Documents.IForeignCurrencyDocument)?.ExchangeRateQuantity;

        /// <summary>
        /// These print options come straight from the company settings, so they apply alike to
        /// every document printed for that company.
        /// </summary>
        public override bool IsStockItemChildPrintingAllowed => company.InvAllowPrintItemTemplateChild;

        public override bool IsEmailOnInvoicePrinted => company.IsEmailOnInvoicePrinted;

        public override bool IsItemTemplateCodePrinted => company.IsItemTemplateCodePrinted;

        public override bool IsDocumentItemNotePrinted => company.IsDocumentItemNotePrinted;

        public override bool IsItemTemplateDescriptionPrinted => company.IsItemTemplateDescriptionPrinted;

        protected override bool IsReturnedPriceCalculateFromPaymentTypeTicket => false;

        /// <summary>
        /// True only for a cash receipt with at least one item that settles an advance invoice or
        /// an invoice by its liquidation GUID. A null document, null items or an empty item list
        /// gives false. The value is passed to the item table in GetAppropriateTable.
        /// </summary>
        protected override bool IsCashTransactionWithLiquidation
        {
            get
            {
                if (invoice == null || invoice.Items == null || invoice.Items.Count == 0)
                {
                    return false;
                }
                if ((invoice is ReceiptCashTransaction) == false)
                {
                    return false;
                }

                return (invoice as ReceiptCashTransaction).Items.Any(v => v.AdvanceInvoiceLiquidationGuid != null || v.InvoiceLiquidationGuid != null);
            }
        }

        /// <summary>
        /// True only when RoundingVAT is set and equals one of 4, 5, 6 or 7; a null value gives
        /// false.
        /// </summary>
        public override bool IsDocumentWithRounding => invoice.RoundingVAT != null && invoice.RoundingVAT.In(4, 5, 6, 7);

        /// <summary>
        /// Returns All when every item is reverse-charged and None otherwise, because a mixed list
        /// matches neither branch and keeps the initial None. A null item list throws.
        /// </summary>
        public override ReverseChargeType ReverseChargeType
        {
            get
            {
                var reverseChargeType = ReverseChargeType.None;
                var isAllReverseCharging = invoice.Items.All(x => x.ReverseCharge);
                var isAllNotReverseCharging = invoice.Items.All(x => x.ReverseCharge == false);

                // All() is true on an empty sequence, so a document with no items is reported as
                // All.
                if (isAllReverseCharging)
                {
                    reverseChargeType = ReverseChargeType.All;
                }
                else if (isAllNotReverseCharging)
                {
                    reverseChargeType = ReverseChargeType.None;
                }

                return reverseChargeType;
            }
        }

        /// <summary>
        /// Only issued invoices are checked; one item linked to an advance invoice is enough to
        /// make this true.
        /// </summary>
        public override bool IsDocumentContainsAdvanceInvoiceReference
        {
            get
            {
                return invoice is IssuedInvoice && (invoice as IssuedInvoice).Items.Any(y => { return y.AdvanceInvoiceGuid != null; });
            }
        }

        public override string InvoiceText { get { return invoice.Text ?? string.Empty; } }

        /// <summary>
        /// Unlike DatUskutecneni, there is no fallback to the document date or the current time.
        /// Received invoices and every other type not listed give null.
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
                    default:
                        return null;
                }
            }
        }

        public override bool IsQrCodeGeneratingEnabledForPdf => company.IsQrCodeGeneratingEnabledForPdf;

        /// <summary>
        /// All fields and the currency and sale-voucher settings are assigned before the QR code
        /// setup, because the QR code services are handed this half-built object. Then
        /// InitAndCreatePdf runs as the final step.
        /// </summary>
        public PhPdfInvoice(Document<TDocumentItem> invoice, BankAccount account, CashRegister cashRegister, Company company, List<VatRateItem> vatRateItems, PdfAdditionalData pdfAdditionalData, Dictionary<string, object> context, LanguageTypeEnum language) :
            base(pdfAdditionalData, context, language)
        {
            this.invoice = invoice;
            this.company = company;
            this.account = account;
            this.cashRegister = cashRegister;
            this.vatRateItems = vatRateItems;
            ForeignCurrencyCode = pdfAdditionalData.ForeignCurrencyCode;
            ForeignCurrencySymbol = pdfAdditionalData.ForeignCurrencySymbol;
            SaleVoucherPaymentTypes = pdfAdditionalData.SaleVoucherPaymentTypes;
            IsRefundingSaleVoucher = pdfAdditionalData.IsRefundingSaleVoucher;

            // The order matters. The manager is resolved, init data is built from this instance
            // and the document, the QR service is initialised with that data, a PNG is generated
            // and stored on PdfAdditionalData, and then the manager gets that PNG. These steps run
            // whatever IsQrCodeGeneratingEnabledForPdf reports.
            PdfQrCodeManager = Mvx.IoCProvider.Resolve<IPdfQrCodeManager>();
            var qrCodeInitData = Mvx.IoCProvider.Resolve<QrCodeService>().CreateQrCodeInitData(this, pdfAdditionalData, invoice);
            var qrCodeService = Mvx.IoCProvider.Resolve<IAlredorQrCodeService>();
            qrCodeService.InitializeQrCodeService(qrCodeInitData);
            PdfAdditionalData.QrCodePng = qrCodeService.GenerateStandaloneQrCodeToPng(10);
            PdfQrCodeManager.InitializeData(this, PdfAdditionalData.QrCodePng, true);

            InitAndCreatePdf();
        }

        /// <summary>
        /// Each call builds a fresh item table from the shared document and VAT list.
        /// IsCashTransactionWithLiquidation is evaluated at that moment and passed along with the
        /// layout position and offset.
        /// </summary>
        protected override PdfInvoiceItemTable GetAppropriateTable(float relativePositionY, int offset, bool firstTable)
        {
            return new PhPdfInvoiceItemTable<TDocument, TDocumentItem>(invoice, vatRateItems, IsNonVatPayer,
                relativePositionY, this, offset, firstTable, Language,
                IsCashTransactionWithLiquidation);
        }

        protected override DocumentEetStatusEnum GetDocumentEetStatus()
        {
            return DocumentEetStatusEnum.DoNotSend;
        }

        /// <summary>
        /// Sums the prices of reverse-charged items. A received invoice or expense cash transaction
        /// implementing IDocumentWithReverseCharge with any such item puts the whole sum into
        /// pricePdp and returns early. Otherwise each reverse-charged item goes into the low, high
        /// or third bucket by its VAT rate. For example, items at 100 (low) and 50 (high) give low
        /// 100, high 50, third 0 and pdp 0.
        /// </summary>
        protected override void GetVatPrices(out decimal priceLow, out decimal priceHigh, out decimal priceThird, out decimal pricePdp, out bool bReverseCharge)
        {
            bReverseCharge = false;
            var priceLowTotal = 0m;
            var priceHighTotal = 0m;
            var priceThirdTotal = 0m;
            var pricePdpTotal = 0m;

            // This test uses the document's own DocumentType property, not DocumentTypeParsed.
            if (invoice.DocumentType.In(DocumentTypeEnum.ReceivedInvoice, DocumentTypeEnum.ExpenseCashTransaction))
            {
                if (invoice is IDocumentWithReverseCharge)
                {
                    var documentWithReverseCharge = (IDocumentWithReverseCharge)invoice;

                    if (documentWithReverseCharge.Items.Any(i => i.ReverseCharge))
                    {
                        bReverseCharge = true;
                        pricePdpTotal = documentWithReverseCharge.Items.Where(i => i.ReverseCharge).Sum(i => i.Price);
                        priceLow = priceHigh = priceThird = 0;
                        pricePdp = pricePdpTotal;
                        return;
                    }
                }
            }

            // bReverseCharge is set for every reverse-charged item, even one whose rate has no
            // matching entry or whose key is not low, high or third. Such items add nothing to any
            // bucket.
            foreach (var item in invoice.Items.Where(t => t.ReverseCharge))
            {
                bReverseCharge = true;
                // Find returns the first entry whose VatSort equals the item's RateVAT, or null
                // when none matches.
                var vatItem = vatRateItems.Find(x => x.VatSort == item.RateVAT);
                if (vatItem == null)
                    continue;

                switch (vatItem.Key)
                {
                    case "low":
                        priceLowTotal += item.Price;
                        break;
                    case "high":
                        priceHighTotal += item.Price;
                        break;
                    case "third":
                        priceThirdTotal += item.Price;
                        break;
                }
            }

            priceLow = priceLowTotal;
            priceHigh = priceHighTotal;
            priceThird = priceThirdTotal;
            pricePdp = pricePdpTotal;
        }

        /// <summary>
        /// The index is a position in vatRateItems. Its VatSort is cast to VatSortTypeEnum and
        /// resolved again in GetPricesByRateVat.
        /// </summary>
        protected override void GetDataForRecapitulation(int index, out string sPrice, out string sPriceVat, out string sPriceVatSum)
        {
            var vatRateItem = vatRateItems[index];
            GetPricesByRateVat((VatSortTypeEnum)vatRateItem.VatSort, out sPrice, out sPriceVat, out sPriceVatSum);
        }

        /// <summary>
        /// Fills three formatted strings for one VAT level, and any string the matching case does
        /// not set stays empty. "{0:N}" uses the current culture's group separator and two
        /// decimals, so PriceLow 1000 with PriceLowVAT 100 gives "1,100.00" as the sum under en-US.
        /// </summary>
        public override void GetPricesByRateVat(VatSortTypeEnum vatSortType, out string sPrice, out string sPriceVat, out string sPriceVatSum)
        {
            sPrice = string.Empty;
            sPriceVat = string.Empty;
            sPriceVatSum = string.Empty;

            var vatRateItem = vatRateItems.First(x => x.VatSort == (int)vatSortType);

            if (vatRateItem == null)
                throw new Exception("Neexistující sazba DPH.");

            // VatSort 0 gives only the base price, 2 the low rate, 1 the high rate and 3 the third
            // rate. Any other value throws NotImplementedException.
            switch (vatRateItem.VatSort)
            {
                case 0:
                    // For VatSort 0 the rounding amount is added when present. For example, Price
                    // 100 with RoundingAmount 0.40 gives "100.40" under en-US, and the VAT strings
                    // stay empty.
                    sPrice = invoice.RoundingAmount.HasValue
                        ? string.Format("{0:N}", invoice.Price + invoice.RoundingAmount)
                        : string.Format("{0:N}", invoice.Price);
                    break;
                case 2:
                    sPrice = string.Format("{0:N}", invoice.PriceLow);
                    sPriceVat = string.Format("{0:N}", invoice.PriceLowVAT);
                    sPriceVatSum = string.Format("{0:N}", (invoice.PriceLow + invoice.PriceLowVAT));
                    break;
                case 1:
                    sPrice = string.Format("{0:N}", invoice.PriceHigh);
                    sPriceVat = string.Format("{0:N}", invoice.PriceHighVAT);
                    sPriceVatSum = string.Format("{0:N}", (invoice.PriceHigh + invoice.PriceHighVAT));
                    break;
                case 3:
                    sPrice = string.Format("{0:N}", invoice.PriceThird);
                    sPriceVat = string.Format("{0:N}", invoice.PriceThirdVAT);
                    sPriceVatSum = string.Format("{0:N}", (invoice.PriceThird + invoice.PriceThirdVAT));
                    break;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Returns the Value text of the VAT rate entry at that position in vatRateItems.
        /// </summary>
        protected override string GetVatRateItemValue(int index) => vatRateItems[index].Value;

    }
}
