/*
 * Lays out invoice-like documents on PDF pages: issued and received invoices, advance invoices,
 * cash transactions, sale vouchers, received orders, offers and issue slips. Derived classes
 * supply the data through the abstract members, and this class turns it into a head, an item table
 * and a footer. InitAndCreatePdf fixes the recapitulation position and the extra customer row
 * before the base creation runs. DrawHead stacks the premises, bank or register, date and delivery
 * blocks, DrawDocumentItems pages the item table, and DrawFooter places the note, issuer,
 * payments, recapitulation, EET data, QR code and register text, adding pages when space runs out.
 * Every step writes through the shared FontRegular, StringAppearance and StringLayout, so each one
 * sets size, brush, alignment and box before it draws.
 */
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using Velsara.Pdf.Constants;
using Velsara.Pdf.Extensions;
using Velsara.Pdf.Interfaces;
using Velsara.Pdf.Model;
using Velsara.Pdf.QrCode;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Mivoza.Pdf;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Text;

namespace Velsara.Pdf.PDF
{
    public abstract partial class PdfInvoice : PrintSet
    {
        /// <summary>
        /// Starts as an empty list created in the constructor, so it is not null after construction
        /// unless a caller assigns null through the setter.
        /// </summary>
        public List<QrCodeValidationError> QrCodeValidationErrorList { get; set; }
        /// <summary>
        /// Read by DrawFooter: when this is null, QR generation is disabled, or the manager reports
        /// a zero height, no space is reserved above the recapitulation and no code is drawn.
        /// </summary>
        public IPdfQrCodeManager PdfQrCodeManager;
        public const float VarAbsMezeraRadky2 = 2f;
        /// <summary>
        /// Empty unless a derived class overrides it.
        /// </summary>
        public virtual string CompanyFullName {
            get {
                return string.Empty;
            }
        }

        /// <summary>
        /// With the default true, DrawPaymentTypes always shows the change as the received sum
        /// minus TotalPriceWithVat. A derived class returning false turns on the ticket rules for
        /// sale vouchers that are not refunds.
        /// </summary>
        protected virtual bool IsReturnedPriceCalculateFromPaymentTypeTicket
        {
            get { return true; }
        }

        /// <summary>
        /// Types of payment
        /// </summary>
        public virtual List<SaleVoucherPaymentTypePdfInfo> SaleVoucherPaymentTypes { get; set; }

        /// <summary>
        /// Document is sale voucher refunding
        /// </summary>
        public bool IsRefundingSaleVoucher { get; set; }

        /// <summary>
        /// Total price with Vat from invoice
        /// </summary>
        public virtual decimal TotalPriceWithVat { get; set; }

        /// <summary>
        /// Copy of RekapitulaceY taken once in InitAndCreatePdf. DrawFooter and Rekapitulace read
        /// this copy, not the property, so the recapitulation and the QR code above it use the same
        /// Y throughout one rendering.
        /// </summary>
        private float rekapitulaceYplatce;

        /// <summary>
        /// Formát data pro zobrazení na dokladu
        /// </summary>
        protected const string DateFormatString = "dd.MM.yyyy";

        /// <summary>
        /// Height of the recapitulation block as a fraction of page height: 0.015 for the header
        /// plus 0.015 per rate row, capped at five rows. For example, 2 rates give 0.045, and 7
        /// rates give the cap of 0.090. DrawFooter adds this to the recapitulation top to place the
        /// EET rows.
        /// </summary>
        private float VatRecapitulationHeight
        {
            get
            {
                switch (VatRateItemsCount)
                {
                    case 0:
                        return 0.015f;
                    case 1:
                        return 0.030f;
                    case 2:
                        return 0.045f;
                    case 3:
                        return 0.060f;
                    case 4:
                        return 0.075f;
                    default:
                        return 0.090f;
                }
            }
        }

        /// <summary>
        /// Relativní pozice pro rekapitulaci
        /// </summary>
        protected virtual float RekapitulaceY
        {
            // Fraction of page height where the recapitulation starts. EET documents start it 0.08
            // higher to leave room for the EET rows below, and more than three rates raise it by a
            // further 0.01. Example: a non-EET document with 4 rates gives 0.78, which is about
            // 656.8 points on an 842-point page.
            get
            {
                float y;
                if (IsIEetDocument)
                {
                    y = VatRateItemsCount > 3 ? 0.70f : 0.71f;
                }
                else
                {
                    y = VatRateItemsCount > 3 ? 0.78f : 0.79f;
                }
                return y;
            }
        }

        /// <summary>
        /// Any IBAN that is not only whitespace counts. This flag drives the IBAN and SWIFT rows,
        /// the extra customer row, and the 0.05 page shift from GetIbanShiftPosition.
        /// </summary>
        private bool IsIbanVisible
        {
            get
            {
                return !string.IsNullOrWhiteSpace(IBAN);
            }
        }

        /// <summary>
        /// Left margin of 7% of the page width. AvailablePdfTextWidth subtracts it on both sides,
        /// leaving 86% of the width. On a 595-point page that is 41.65 points of margin and 511.7
        /// points of text.
        /// </summary>
        protected double LeftTextPadding
        {
            get { return 0.07 * PdfPage.Width; }
        }

        protected double AvailablePdfTextWidth
        {
            get { return PdfPage.Width - 2 * LeftTextPadding; }
        }

        /// <summary>
        /// Document data supplied by the derived class. The rendering in this class only reads
        /// these values, and several are read more than once per rendering, such as IBAN and the
        /// cash box fields.
        /// </summary>
        public abstract bool IsDocumentWithRounding { get; }

        public abstract string BusinessPremises { get; }
        public abstract string CashBoxStreet { get; }
        public abstract string CashBoxZip { get; }
        public abstract string CashBoxCity { get; }
        protected abstract string CashBoxPhone { get; }
        protected abstract string CashBoxMobilPhone { get; }
        protected abstract string CashBoxEmail { get; }
        public abstract string VarSymb { get; }
        public abstract string KonstSymb { get; }
        public abstract string SpecificSymb { get; }
        public abstract string CisloUctuPrefix { get; }
        public abstract string CisloUctuPostfix { get; }
        protected abstract bool ExistCashRegister { get; }
        public abstract string NazevPokladny { get; }
        public abstract string BankaNazev { get; }
        public abstract string IBAN { get; }
        public abstract string SWIFT { get; }
        public abstract DateTime DatUskutecneni { get; }
        public abstract DateTime DatSplat { get; }
        public abstract string NazevKonPrij { get; }
        public abstract string OddeleniKonPrij { get; }
        public abstract string JmenoKonPrij { get; }
        public abstract string UliceKonPrij { get; }
        public abstract string PscKonPrij { get; }
        public abstract string MestoKonPrij { get; }
        public abstract string RezimEET { get; }
        public abstract string DatumTrzby { get; }
        public abstract string Provozovna { get; }
        public abstract string Pokladna { get; }
        public abstract string FIK { get; }
        public abstract string BKP { get; }
        public abstract string PKP { get; }
        protected abstract string Doklad { get; }
        protected abstract bool IsIEetDocument { get; }

        /// <summary>
        /// Bounds the recapitulation loop: indexes 0 through count minus 1 go to
        /// GetDataForRecapitulation and GetVatRateItemValue. It also picks the heights in
        /// VatRecapitulationHeight and RekapitulaceY.
        /// </summary>
        protected abstract int VatRateItemsCount { get; }
        public abstract bool IsInForeignCurrency { get; }
        public abstract string ForeignCurrencyCode { get; set; }
        public abstract string ForeignCurrencySymbol { get; }
        public abstract decimal? ExchangeRate { get; }
        public abstract int? ExchangeRateQuantity { get; }
        public abstract ReverseChargeType ReverseChargeType { get; }
        public abstract bool IsDocumentContainsAdvanceInvoiceReference { get; }
        public abstract string InvoiceText { get; }
        public abstract DateTime? TaxableSupplyDate { get; }

        public abstract bool IsQrCodeGeneratingEnabledForPdf { get; }
        /// <summary>
        /// DrawDocumentItems calls this with a relative Y, the item offset to resume from, and
        /// whether this is the first table. The first table starts at ItemHeadPositionY, and every
        /// continuation starts at 0.033 of a new page.
        /// </summary>
        protected abstract PdfInvoiceItemTable GetAppropriateTable(float relativePositionY, int offset, bool firstTable = true);

        /// <summary>
        /// DrawFooter calls this once. The boolean decides whether the DanOdvedeZakaznikPopisek
        /// notice is drawn and is passed to SetPositions. The four amounts go to Rekapitulace,
        /// which prints only those that are not zero.
        /// </summary>
        protected abstract void GetVatPrices(out decimal priceLow, out decimal priceHigh, out decimal priceThird, out decimal pricePdp, out bool bReverseCharge);
        public abstract void GetPricesByRateVat(VatSortTypeEnum vatSortType, out string sPrice, out string sPriceVat, out string sPriceVatSum);

        /// <summary>
        /// Both recapitulation callbacks receive the same zero-based index, one call each per rate
        /// row, in ascending order.
        /// </summary>
        protected abstract void GetDataForRecapitulation(int index, out string sPrice, out string sPriceVat, out string sPriceVatSum);

        protected abstract string GetVatRateItemValue(int index);

        protected abstract DocumentEetStatusEnum GetDocumentEetStatus();

        /// <summary>
        /// Received orders and offers show the DatZapisuPopisek label instead of the default one.
        /// </summary>
        protected virtual string DatVystaveniPopisek
        {
            get
            {
                var text = GetLocalizedString("DatVystaveniPopisek");
                if (DocumentTypeParsed == DocumentTypeEnum.ReceivedOrder || DocumentTypeParsed == DocumentTypeEnum.IssuedOffer)
                {
                    text = GetLocalizedString("DatZapisuPopisek");
                }
                return text;
            }
        }

        /// <summary>
        /// Returns an empty string for types that have no case here, such as AdvanceInvoice.
        /// AddDateSection uses this label only for types that do have a case.
        /// </summary>
        protected virtual string DatUskutecneniPopisek
        {
            get
            {
                var result = string.Empty;

                switch (DocumentTypeParsed)
                {
                    case DocumentTypeEnum.IssuedInvoice:
                    case DocumentTypeEnum.IssuedInvoiceCreditNote:
                    case DocumentTypeEnum.IssuedInvoiceDebitNote:
                    case DocumentTypeEnum.IssuedInvoiceCorrectiveTaxDocument:
                    case DocumentTypeEnum.ReceivedInvoice:
                    case DocumentTypeEnum.ReceiptCashTransaction:
                    case DocumentTypeEnum.SaleVoucher:
                    case DocumentTypeEnum.SaleVoucherDeposit:
                    case DocumentTypeEnum.SaleVoucherWithdrawal:
                    case DocumentTypeEnum.ExpenseCashTransaction:

                        result = GetLocalizedString("DatumUskutecneniPlneni");
                        break;
                    case DocumentTypeEnum.AdvanceInvoiceTaxDocument:
                        result = GetLocalizedString("DatumPrijetiUplaty");
                        break;
                }

                return result;
            }
        }

        /// <summary>
        /// Only the date part is formatted, with DateFormatString, giving two-digit day and month
        /// and a four-digit year separated by dots.
        /// </summary>
        protected virtual string datUskutecneni
        {
            get { return DatUskutecneni.Date.ToString(DateFormatString); }
        }

        protected virtual PdfBrush datUskutecneniBrush
        {
            get
            {
                if (DocumentTypeParsed == DocumentTypeEnum.AdvanceInvoiceTaxDocument)
                {
                    return PdfRendererConstants.BlackBrush;
                }
                return PdfRendererConstants.BlueBrush;
            }
        }

        /// <summary>
        /// Each known type formats its localized title with CisloDokladu; the received order title
        /// takes no number. Any other type throws NotImplementedException, so a new
        /// DocumentTypeEnum value needs a case here as well as in the AddDateSection switches.
        /// </summary>
        protected override string InvoiceDokladPopisek
        {
            get
            {
                string docPopisek = string.Empty;
                switch (DocumentTypeParsed)
                {
                    case DocumentTypeEnum.IssuedInvoice:
                        docPopisek = string.Format(GetLocalizedString("VatPayerInvoiceNumberOf"), CisloDokladu);
                        break;
                    case DocumentTypeEnum.IssuedInvoiceCorrectiveTaxDocument:
                        docPopisek = string.Format(GetLocalizedString("VatPayerIssuedInvoiceCorrectiveTaxDocumentNumberOf"), CisloDokladu);
                        break;
                    case DocumentTypeEnum.IssuedInvoiceCreditNote:
                        docPopisek = string.Format(GetLocalizedString("IssuedInvoiceCreditNoteNumberOfVatPayer"), CisloDokladu);
                        break;
                    case DocumentTypeEnum.IssuedInvoiceDebitNote:
                        docPopisek = string.Format(GetLocalizedString("IssuedInvoiceDebitNoteNumberOfVatPayer"), CisloDokladu);
                        break;
                    case DocumentTypeEnum.AdvanceInvoice:
                        docPopisek = string.Format(GetLocalizedString("AdvanceInvoiceNumberOf"), CisloDokladu);
                        break;
                    case DocumentTypeEnum.AdvanceInvoiceTaxDocument:
                        docPopisek = string.Format(GetLocalizedString("AdvanceInvoiceTaxDocumentNumberOf"), CisloDokladu);
                        break;
                    case DocumentTypeEnum.ReceiptCashTransaction:
                        // Cash receipts with liquidation use the plain title; all other cash
                        // receipts use the VAT-payer variant.
                        docPopisek = string.Format(IsCashTransactionWithLiquidation ? GetLocalizedString("ReceiptCashTransactionNumberOf") : GetLocalizedString("VatPayerReceiptCashTransactionNumberOf"), CisloDokladu);
                        break;
                    case DocumentTypeEnum.ExpenseCashTransaction:
                        docPopisek = string.Format(GetLocalizedString("ExpenseCashTransactionNumberOf"), CisloDokladu);
                        break;
                    case DocumentTypeEnum.SaleVoucher:
                        docPopisek = string.Format(GetLocalizedString("VatPayerSaleVoucherNumberOf"), CisloDokladu);
                        break;
                    case DocumentTypeEnum.SaleVoucherWithdrawal:
                        docPopisek = string.Format(GetLocalizedString("VatPayerSaleVoucherWithdrawalNumberOf"), CisloDokladu);
                        break;
                    case DocumentTypeEnum.SaleVoucherDeposit:
                        docPopisek = string.Format(GetLocalizedString("VatPayerSaleVoucherDepositNumberOf"), CisloDokladu);
                        break;
                    case DocumentTypeEnum.ReceivedOrder:
                        docPopisek = GetLocalizedString("ReceivedOrderTitle");
                        break;
                    case DocumentTypeEnum.IssueSlip:
                        docPopisek = string.Format(GetLocalizedString("IssueSlipTitle"), CisloDokladu);
                        break;
                    case DocumentTypeEnum.IssuedOffer:
                        docPopisek = string.Format(GetLocalizedString("IssuedOfferTitle"), CisloDokladu);
                        break;
                    case DocumentTypeEnum.ReceivedInvoice:
                        docPopisek = string.Format(GetLocalizedString("ReceivedInvoiceTitle"), CisloDokladu);
                        break;
                    default:
                        throw new NotImplementedException();
                }
                return docPopisek;
            }
        }

        protected virtual string SupplierDocumentNumber { get; }
        protected virtual string SupplierAccountNumber { get; }
        protected virtual string SupplierBankCode { get; }

        /// <summary>
        /// False here; a derived class may override it.
        /// </summary>
        protected virtual bool HasItemWithNonZeroVatRate
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// False unless overridden. When true, and the document is not from a non-payer, cash
        /// transactions drop the DatUskutecneni row from the date block and from its frame.
        /// </summary>
        protected virtual bool IsCashTransactionWithLiquidation
        {
            get
            {
                return false;
            }
        }

        protected override bool AddRowToCustomerSection { get; set; }

        /// <summary>
        /// The three sale voucher types. AddDocumentNumbersSection hides the variable and constant
        /// symbols for them, and DrawFooter shows payment types only for them.
        /// </summary>
        protected static readonly IEnumerable<DocumentTypeEnum> SaleVoucherDocumentTypes = new List<DocumentTypeEnum>
        {
            DocumentTypeEnum.SaleVoucher,
            DocumentTypeEnum.SaleVoucherDeposit,
            DocumentTypeEnum.SaleVoucherWithdrawal
        };

        /// <summary>
        /// All arguments pass straight to PrintSet; the only local work is creating the QR error
        /// list.
        /// </summary>
        protected PdfInvoice(PdfAdditionalData pdfAdditionalData, Dictionary<string, object> context, LanguageTypeEnum language) : base(pdfAdditionalData, context, language)
        {
            QrCodeValidationErrorList = new List<QrCodeValidationError>();
        }

        protected override void InitAndCreatePdf()
        {
            // Must run before base.InitAndCreatePdf so the copied recapitulation position is
            // already set when the base process runs.
            rekapitulaceYplatce = RekapitulaceY;
            // The extra customer-section row is requested only when an IBAN is shown, and never on
            // issue slips.
            AddRowToCustomerSection = IsIbanVisible && DocumentTypeParsed != DocumentTypeEnum.IssueSlip;
            base.InitAndCreatePdf();
        }

        /// <summary>
        /// Picks a localized export name by document type. IssuedInvoice and any type not listed
        /// keep ExportInvoiceName. The document number is then appended after an underscore, and
        /// any character that ReplaceInvalidPathCharacters treats as invalid becomes "_". Unlike
        /// the title and date switches, this method never throws for an unknown type.
        /// </summary>
        public override string GetFileName()
        {
            string exportName = GetLocalizedString("ExportInvoiceName");
            if (DocumentTypeParsed == DocumentTypeEnum.IssuedInvoiceCorrectiveTaxDocument)
            {
                exportName = GetLocalizedString("ExportIssuedInvoiceCorrectiveTaxDocumentName");
            }
            else if (DocumentTypeParsed == DocumentTypeEnum.IssuedInvoiceCreditNote)
            {
                exportName = GetLocalizedString("ExportIssuedInvoiceCreditNoteName");
            }
            else if (DocumentTypeParsed == DocumentTypeEnum.IssuedInvoiceDebitNote)
            {
                exportName = GetLocalizedString("ExportIssuedInvoiceDebitNoteName");
            }
            else if (DocumentTypeParsed == DocumentTypeEnum.AdvanceInvoice)
            {
                exportName = GetLocalizedString("ExportAdvanceInvoiceName");
            }
            else if (DocumentTypeParsed == DocumentTypeEnum.AdvanceInvoiceTaxDocument)
            {
                exportName = GetLocalizedString("ExportAdvanceInvoiceTaxDocumentName");
            }
            else if (DocumentTypeParsed == DocumentTypeEnum.ReceiptCashTransaction)
            {
                exportName = GetLocalizedString("ExportReceiptCashTransactionName");
            }
            else if (DocumentTypeParsed == DocumentTypeEnum.ExpenseCashTransaction)
            {
                exportName = GetLocalizedString("ExportExpenseCashTransactionName");
            }
            else if (DocumentTypeParsed == DocumentTypeEnum.SaleVoucher)
            {
                exportName = GetLocalizedString("ExportSaleVoucherName");
            }
            else if (DocumentTypeParsed == DocumentTypeEnum.SaleVoucherDeposit)
            {
                exportName = GetLocalizedString("ExportDepositName");
            }
            else if (DocumentTypeParsed == DocumentTypeEnum.SaleVoucherWithdrawal)
            {
                exportName = GetLocalizedString("ExportWithdrawlName");
            }
            else if (DocumentTypeParsed == DocumentTypeEnum.ReceivedOrder)
            {
                exportName = GetLocalizedString("ExportReceivedOrderName");
            }
            else if (DocumentTypeParsed == DocumentTypeEnum.IssueSlip)
            {
                exportName = GetLocalizedString("ExportIssueSlipName");
            }
            else if (DocumentTypeParsed == DocumentTypeEnum.IssuedOffer)
            {
                exportName = GetLocalizedString("ExportIssuedOfferName");
            }
            else if (DocumentTypeParsed == DocumentTypeEnum.ReceivedInvoice)
            {
                exportName = GetLocalizedString("ExportReceivedInvoiceName");
            }
            return $"{exportName}_{CisloDokladu}".ReplaceInvalidPathCharacters("_");
        }

        #region DrawHead

        /// <summary>
        /// Sestaví adresu provozovny: název, ulice, psč a město
        /// </summary>
        private StringBuilder GetCashBoxAddress()
        {
            // Each part is added on its own line only when it is not blank, and zip and city share
            // one line as "zip city". A zip without a city keeps a trailing space, and all-blank
            // input returns an empty builder.
            StringBuilder sb = new StringBuilder();

            if (!string.IsNullOrWhiteSpace(BusinessPremises)) sb.AppendLine(BusinessPremises);
            if (!string.IsNullOrWhiteSpace(CashBoxStreet)) sb.AppendLine(CashBoxStreet);

            string mestoPSC = string.Empty;
            if (!string.IsNullOrWhiteSpace(CashBoxZip))
                mestoPSC = CashBoxZip + " ";
            if (!string.IsNullOrWhiteSpace(CashBoxCity))
                mestoPSC += CashBoxCity;
            if (!string.IsNullOrWhiteSpace(mestoPSC))
                sb.AppendLine(mestoPSC);

            return sb;
        }

        /// <summary>
        /// Each non-blank contact gets its own line, formatted through a localized label template
        /// that takes the value as argument 0. When all three are blank the builder is empty.
        /// </summary>
        private StringBuilder GetCashBoxContacts()
        {
            StringBuilder sb = new StringBuilder();
            if (!string.IsNullOrWhiteSpace(CashBoxPhone))
                sb.AppendLine(string.Format(GetLocalizedString("DodavatelTelefonPopisek"), CashBoxPhone));
            if (!string.IsNullOrWhiteSpace(CashBoxMobilPhone))
                sb.AppendLine(string.Format(GetLocalizedString("DodavatelMobilPopisek"), CashBoxMobilPhone));
            if (!string.IsNullOrWhiteSpace(CashBoxEmail))
                sb.AppendLine(string.Format(GetLocalizedString("DodavatelEmailPopisek"), CashBoxEmail));

            return sb;
        }

        /// <summary>
        /// The base head is drawn first, then the three sections in a fixed order.
        /// AddDateAndDeliveryAddressSection also moves ItemHeadPositionY down when an IBAN is
        /// shown, and the item table later starts from that value.
        /// </summary>
        protected override void DrawHead(PdfImage logo)
        {
            base.DrawHead(logo);
            AddBusinessPremisesSection();
            AddBankAccountOrCashRegisterSection();
            AddDateAndDeliveryAddressSection();
        }

        protected void AddBusinessPremisesSection()
        {
            // These checks use IsNullOrEmpty, so a field of only spaces shows the label even
            // though GetCashBoxAddress leaves that field out of the address.
            bool isBusinessPremisesDataFilled =
         !string.IsNullOrEmpty(BusinessPremises)
         || !string.IsNullOrEmpty(CashBoxStreet)
         || !string.IsNullOrEmpty(CashBoxZip)
         || !string.IsNullOrEmpty(CashBoxCity);

            if (isBusinessPremisesDataFilled)
            {
                // The 8pt blue label sits at 0.28 of the width and 0.11 of the height, directly
                // above the address drawn next.
                FontRegular.Size = 8;
                StringAppearance.Brush = PdfRendererConstants.BlueBrush;
                StringLayout.X = 0.28 * PdfPage.Width;
                StringLayout.Y = 0.11f * PdfPage.Height;
                PdfSize textSize = PdfTextEngine.MeasureString(GetLocalizedString("ProvozovnaPopisek"), FontRegular);
                // The label box is 3.2 times the measured label width.
                StringLayout.Width = textSize.Width * 3.2;
                PdfPage.Graphics.DrawString(GetLocalizedString("ProvozovnaPopisek"), StringAppearance, StringLayout);
            }

            // The address is drawn in black bold at the same X, one FontRegular line below the
            // label's Y, whether or not the label was drawn.
            StringAppearance.Brush = PdfRendererConstants.BlackBrush;
            StringAppearance.Font = FontBold;
            StringLayout.X = 0.28 * PdfPage.Width;
            StringLayout.Y = PdfPage.Height * 0.11f + FontRegular.Size;
            // The address box is capped at seven bold lines. textHeight holds the wrapped height,
            // measured at the current layout width, for placing the contacts below.
            StringLayout.Height = FontBold.Size * 7;
            string BusinessPremisesAddress = GetCashBoxAddress().ToString();
            double textHeight = PdfTextEngine.GetStringHeight(BusinessPremisesAddress, StringAppearance.Font, StringLayout.Width);
            PdfPage.Graphics.DrawString(BusinessPremisesAddress, StringAppearance, StringLayout);

            // The contacts block appears only when at least one of phone, mobile or email is
            // non-empty.
            if (!string.IsNullOrEmpty(CashBoxPhone) || !string.IsNullOrEmpty(CashBoxMobilPhone) || !string.IsNullOrEmpty(CashBoxEmail))
            {
                FontRegular.Size = 9;
                StringAppearance.Font = FontRegular;
                // Contacts start below the smaller of the measured and capped address height, plus
                // one bold line. With a 10pt bold font and a 30-point address, they start 40
                // points below the address top.
                StringLayout.Y = StringLayout.Y + Math.Min(textHeight, StringLayout.Height) + FontBold.Size;
                string BusinessPremisesContacts = GetCashBoxContacts().ToString();
                double height = PdfTextEngine.GetStringHeight(BusinessPremisesContacts, StringAppearance.Font, StringLayout.Width);
                // The box height is the measured height of the wrapped contacts, so the whole
                // block fits without clipping.
                StringLayout.Height = height;
                PdfPage.Graphics.DrawString(BusinessPremisesContacts, StringAppearance, StringLayout);
            }
        }

        /// <summary>
        /// Přidá na dokument čísla dokladů a další informace níže v hlavičce.
        /// </summary>
        protected override void AddDocumentNumbersSection()
        {
            // Advance invoice tax documents and expense cash transactions get no number section at
            // all, including the base part at the end.
            if (DocumentTypeParsed.In(new[] { DocumentTypeEnum.AdvanceInvoiceTaxDocument, DocumentTypeEnum.ExpenseCashTransaction }))
                return;

            FontRegular.Size = 9;
            StringAppearance.Font = FontRegular;
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            StringLayout.X = 0.54 * PdfPage.Width;
            StringLayout.Y = 0.04f * PdfPage.Height;
            StringLayout.Width = 0.39 * PdfPage.Width;
            StringLayout.Height = FontRegular.Size;
            // top remembers the first row so the right column starts on the same line as the left
            // one.
            double top = StringLayout.Y;

            // Received orders show only Doklad and return before the base part.
            if (DocumentTypeParsed == DocumentTypeEnum.ReceivedOrder)
            {
                PdfPage.Graphics.DrawString(string.Format(GetLocalizedString("DokladPopisek"), Doklad), StringAppearance, StringLayout);
                return;
            }

            // A received invoice puts the supplier's document number first and moves the next row
            // down by a line plus 3 points. Offers return here and so skip both the symbols and
            // the base part.
            if (DocumentTypeParsed == DocumentTypeEnum.ReceivedInvoice)
            {
                PdfPage.Graphics.DrawString(
                    string.Format(GetLocalizedString("DocumentNumberText"), SupplierDocumentNumber),
                    StringAppearance, StringLayout);

                StringLayout.Y += StringLayout.Height + 3;
            }
            else if (DocumentTypeParsed == DocumentTypeEnum.IssuedOffer)
            {
                return;
            }

            // Cash receipts, issue slips and all sale voucher types get no variable symbol; the
            // same test hides the constant symbol below.
            if (DocumentTypeParsed.NotIn(new[] { DocumentTypeEnum.ReceiptCashTransaction, DocumentTypeEnum.IssueSlip }) && DocumentTypeParsed.NotIn(SaleVoucherDocumentTypes))
            {
                PdfPage.Graphics.DrawString(string.Format(GetLocalizedString("VarSymbolPopisek"), VarSymb),
                    StringAppearance, StringLayout);
            }

            // Only received invoices show SpecificSymb, one more row below VarSymb.
            if (DocumentTypeParsed == DocumentTypeEnum.ReceivedInvoice)
            {
                StringLayout.Y += StringLayout.Height + 3;
                PdfPage.Graphics.DrawString(string.Format(GetLocalizedString("SpecificSymbolText"), SpecificSymb),
                    StringAppearance, StringLayout);
            }

            // The right column spans 0.79 to 0.93 of the width and starts again at top, beside the
            // first left row.
            StringLayout.X = 0.79 * PdfPage.Width;
            StringLayout.Width = 0.14 * PdfPage.Width;
            StringLayout.Y = top;

            if (DocumentTypeParsed.NotIn(new[] { DocumentTypeEnum.ReceiptCashTransaction, DocumentTypeEnum.IssueSlip }) && DocumentTypeParsed.NotIn(SaleVoucherDocumentTypes))
            {
                PdfPage.Graphics.DrawString(string.Format(GetLocalizedString("KonstSymbolPopisek"), KonstSymb),
                    StringAppearance, StringLayout);
            }

            // The base part is drawn after the symbols and starts from whatever layout state the
            // branches above left.
            base.AddDocumentNumbersSection();
        }
        #region Left Side of PDF

        /// <summary>
        /// Draws the date block in three passes that share top. Labels go down the left column
        /// through AddLabel, and values go right-aligned into a 0.11-wide box at 0.30 through
        /// AddValue. Each type's label and value sequences must advance by the same steps, meaning
        /// the same count and the same odsazeni flags, or the rows drift apart. The third pass
        /// boxes the value rows and draws separators between them.
        /// </summary>
        protected void AddDateSection()
        {
            float ibanShiftPosition = GetIbanShiftPosition();
            // With an IBAN shown on an 842-point page, top is 0.29 × 842 = 244.18; without one it
            // is 202.08.
            double top = (0.240f + ibanShiftPosition - 0f) * PdfPage.Height;
            FontRegular.Size = 10;
            StringAppearance.Brush = PdfRendererConstants.BlackBrush;
            StringAppearance.Font = FontRegular;
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            StringLayout.VerticalAlign = PdfStringVerticalAlign.Top;

            // The row height equals the 10pt font, so each following row moves down 13 points, or
            // 16 when odsazeni is set.
            StringLayout.Height = FontRegular.Size;
            StringLayout.Y = top;

            switch (DocumentTypeParsed)
            {
                case DocumentTypeEnum.IssuedInvoice:
                case DocumentTypeEnum.IssuedInvoiceCreditNote:
                case DocumentTypeEnum.IssuedInvoiceDebitNote:
                case DocumentTypeEnum.IssuedInvoiceCorrectiveTaxDocument:
                case DocumentTypeEnum.ReceivedInvoice:
                    AddLabel(DatVystaveniPopisek);
                    AddLabel(GetLocalizedString("DatumSplatnostiPopisek"), false);
                    AddLabel(DatUskutecneniPopisek, false);
                    AddLabel(GetLocalizedString("FormaUhradyPopisek"), false, true);
                    break;

                case DocumentTypeEnum.AdvanceInvoice:
                    AddLabel(DatVystaveniPopisek);
                    AddLabel(GetLocalizedString("DatumSplatnostiPopisek"), false);
                    AddLabel(GetLocalizedString("FormaUhradyPopisek"), false, true);
                    break;

                case DocumentTypeEnum.AdvanceInvoiceTaxDocument:
                    AddLabel(DatVystaveniPopisek);
                    AddLabel(DatUskutecneniPopisek, false);
                    break;

                case DocumentTypeEnum.ReceiptCashTransaction:
                case DocumentTypeEnum.ExpenseCashTransaction:
                    AddLabel(DatVystaveniPopisek);
                    AddLabel(GetLocalizedString("DatumPlatbyPopisek"), false);
                    // This condition also decides whether the matching value is drawn and whether
                    // the frame gets its third row and second separator.
                    if (!IsCashTransactionWithLiquidation || IsNonVatPayer) //pokud je v pokladne odvod DPH a plátce nemá odvod, je potřeba vytiskout daň splatnou
                    {
                        AddLabel(DatUskutecneniPopisek, false, false, PdfRendererConstants.BlueBrush);
                    }
                    break;

                case DocumentTypeEnum.SaleVoucher:
                    AddLabel(DatVystaveniPopisek);
                    AddLabel(DatUskutecneniPopisek, false, false, PdfRendererConstants.BlueBrush);
                    // Sale vouchers, received orders and offers show the payment row only when a
                    // payment type name exists; the value pass uses the same test, except on
                    // offers.
                    if (!string.IsNullOrEmpty(PdfAdditionalData.PaymentTypeName))
                    {
                        AddLabel(GetLocalizedString("FormaUhradyPopisek"), false, true);
                    }
                    break;

                case DocumentTypeEnum.SaleVoucherDeposit:
                    AddLabel(DatVystaveniPopisek);
                    break;

                case DocumentTypeEnum.SaleVoucherWithdrawal:
                    AddLabel(DatVystaveniPopisek);
                    break;

                case DocumentTypeEnum.ReceivedOrder:
                    AddLabel(DatVystaveniPopisek);
                    AddLabel(GetLocalizedString("ObjednavkaPopisekBezCisla"), false);
                    AddLabel(GetLocalizedString("DokladPopisekBezCisla"), false);
                    if (!string.IsNullOrEmpty(PdfAdditionalData.PaymentTypeName))
                    {
                        AddLabel(GetLocalizedString("FormaUhradyPopisek"), false, true);
                    }
                    break;

                case DocumentTypeEnum.IssuedOffer:
                    AddLabel(GetLocalizedString("OfferNoLabel"));
                    AddLabel(GetLocalizedString("DateLabel"), false);
                    AddLabel(GetLocalizedString("ValidityTo"), false);
                    if (!string.IsNullOrEmpty(PdfAdditionalData.PaymentTypeName))
                    {
                        AddLabel(GetLocalizedString("FormaUhradyPopisek"), false, true);
                    }
                    break;

                case DocumentTypeEnum.IssueSlip:
                    // The issue slip number label is bold blue. AddLabel then sets the brush back
                    // to black and the font back to FontRegular.
                    AddLabel(GetLocalizedString("IssueSlipNumber"), true, false, PdfRendererConstants.BlueBrush, FontBold);
                    AddLabel(GetLocalizedString("IssueSlipExposed"), false, true);
                    break;

                default:
                    // An unlisted type throws here before any value is drawn, but after the
                    // earlier branches have already drawn parts of the head.
                    throw new NotImplementedException();

            }

            // Second pass: values are right-aligned in a 0.11-wide box starting at 0.30 of the
            // width, and Y returns to top so each value lines up with its label.
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Right;
            StringLayout.Height = FontRegular.Size;
            StringLayout.Width = 0.11 * PdfPage.Width;
            StringLayout.X = 0.30f * PdfPage.Width;
            StringLayout.Y = top;

            switch (DocumentTypeParsed)
            {
                case DocumentTypeEnum.IssuedInvoice:
                case DocumentTypeEnum.IssuedInvoiceCreditNote:
                case DocumentTypeEnum.IssuedInvoiceDebitNote:
                case DocumentTypeEnum.IssuedInvoiceCorrectiveTaxDocument:
                case DocumentTypeEnum.ReceivedInvoice:
                    AddValue(DatVystav.Date.ToString(DateFormatString));
                    AddValue(DatSplat.Date.ToString(DateFormatString), false);
                    AddValue(datUskutecneni, false, false, false, PdfRendererConstants.BlueBrush);
                    // The payment type is always the last row, drawn with setWidthByText, so a
                    // long name can widen the box past 0.11 and is shortened by ShortenText first.
                    AddValue(PdfAdditionalData.PaymentTypeName, false, true, true);
                    break;

                case DocumentTypeEnum.AdvanceInvoice:
                    AddValue(DatVystav.Date.ToString(DateFormatString));
                    AddValue(DatSplat.Date.ToString(DateFormatString), false);
                    AddValue(PdfAdditionalData.PaymentTypeName, false, true, true);
                    break;

                case DocumentTypeEnum.AdvanceInvoiceTaxDocument:
                    AddValue(DatVystav.Date.ToString(DateFormatString));
                    AddValue(datUskutecneni, false);
                    break;

                case DocumentTypeEnum.ReceiptCashTransaction:
                case DocumentTypeEnum.ExpenseCashTransaction:
                    AddValue(DatVystav.Date.ToString(DateFormatString));
                    AddValue(DatSplat.Date.ToString(DateFormatString), false);
                    if (!IsCashTransactionWithLiquidation || IsNonVatPayer)
                    {
                        AddValue(datUskutecneni, false, false, false, PdfRendererConstants.BlueBrush);
                    }

                    break;

                case DocumentTypeEnum.SaleVoucher:
                    AddValue(DatVystav.Date.ToString(DateFormatString));
                    AddValue(datUskutecneni, false, false, false, PdfRendererConstants.BlueBrush);
                    if (!string.IsNullOrEmpty(PdfAdditionalData.PaymentTypeName))
                    {
                        AddValue(PdfAdditionalData.PaymentTypeName, false, true, true);
                    }
                    break;

                case DocumentTypeEnum.SaleVoucherDeposit:
                    AddValue(DatVystav.Date.ToString(DateFormatString));
                    break;

                case DocumentTypeEnum.SaleVoucherWithdrawal:
                    AddValue(DatVystav.Date.ToString(DateFormatString));

                    break;

                case DocumentTypeEnum.ReceivedOrder:
                    AddValue(DatVystav.Date.ToString(DateFormatString));
                    AddValue(CisloDokladu, false);
                    AddValue(Doklad, false);
                    if (!string.IsNullOrEmpty(PdfAdditionalData.PaymentTypeName))
                    {
                        AddValue(PdfAdditionalData.PaymentTypeName, false, true, true);
                    }
                    break;

                case DocumentTypeEnum.IssuedOffer:
                    AddValue(CisloDokladu);
                    AddValue(DatVystav.Date.ToString(DateFormatString), false);
                    // The ValidityTo label is always drawn, but its value only when DateTo is set,
                    // so a null DateTo leaves that row empty.
                    if (DateTo != null)
                    {
                        AddValue(DateTo.Value.Date.ToString(DateFormatString), false);
                    }
                    break;

                case DocumentTypeEnum.IssueSlip:
                    AddValue(CisloDokladu);
                    AddValue(DatVystav.Date.ToString(DateFormatString), false);
                    break;

                default:
                    throw new NotImplementedException();

            }

            // Number of rows boxed for the first group of types: 3 normally, or 2 when the
            // DatUskutecneni row is skipped under the same condition used for the labels.
            int pocetLabelu = (!IsCashTransactionWithLiquidation || IsNonVatPayer) ? 3 : 2; //2-pokud je v pokladne odvod DPH a plátce nemá odvod, je potřeba vytiskout daň splatnou

            switch (DocumentTypeParsed)
            {
                case DocumentTypeEnum.IssuedInvoice:
                case DocumentTypeEnum.IssuedInvoiceCreditNote:
                case DocumentTypeEnum.IssuedInvoiceDebitNote:
                case DocumentTypeEnum.IssuedInvoiceCorrectiveTaxDocument:
                case DocumentTypeEnum.ReceivedInvoice:
                case DocumentTypeEnum.ReceiptCashTransaction:
                case DocumentTypeEnum.ReceivedOrder:
                case DocumentTypeEnum.ExpenseCashTransaction:
                    // The frame starts 3 points above top, and each row adds its height plus 3.
                    // For 3 rows at 10pt the frame is 39 points high. The first separator runs
                    // under the first row across 0.30 to 0.42 of the width.
                    PdfPage.Graphics.DrawRectangle(PdfRendererConstants.LightBlackLine, 0.30 * PdfPage.Width, top - 3, 0.12 * PdfPage.Width, pocetLabelu * 3 + pocetLabelu * StringLayout.Height);
                    PdfPage.Graphics.DrawLine(PdfRendererConstants.LightBlackLine, new PdfPoint(0.30 * PdfPage.Width, top + StringLayout.Height), new PdfPoint(0.42 * PdfPage.Width, top + StringLayout.Height));

                    //pokud je pokladna s odvodem, rovnou to nevypisuju
                    if (!IsCashTransactionWithLiquidation || IsNonVatPayer) PdfPage.Graphics.DrawLine(PdfRendererConstants.LightBlackLine, new PdfPoint(0.30 * PdfPage.Width, top + 2 * StringLayout.Height + 3), new PdfPoint(0.42 * PdfPage.Width, top + 2 * StringLayout.Height + 3));
                    break;

                case DocumentTypeEnum.AdvanceInvoice:
                case DocumentTypeEnum.AdvanceInvoiceTaxDocument:
                case DocumentTypeEnum.SaleVoucher:
                case DocumentTypeEnum.IssueSlip:
                    // These types box two rows, 26 points at 10pt, with one separator under the
                    // first row.
                    PdfPage.Graphics.DrawRectangle(PdfRendererConstants.LightBlackLine, 0.30 * PdfPage.Width, top - 3, 0.12 * PdfPage.Width, 2 * 3 + 2 * StringLayout.Height);
                    PdfPage.Graphics.DrawLine(PdfRendererConstants.LightBlackLine, new PdfPoint(0.30 * PdfPage.Width, top + StringLayout.Height), new PdfPoint(0.42 * PdfPage.Width, top + StringLayout.Height));
                    break;

                case DocumentTypeEnum.IssuedOffer:
                    // Offers box three rows with separators under the first and second rows.
                    PdfPage.Graphics.DrawRectangle(PdfRendererConstants.LightBlackLine, 0.30 * PdfPage.Width, top - 3, 0.12 * PdfPage.Width, 3 * 3 + 3 * StringLayout.Height);
                    PdfPage.Graphics.DrawLine(PdfRendererConstants.LightBlackLine, new PdfPoint(0.30 * PdfPage.Width, top + StringLayout.Height), new PdfPoint(0.42 * PdfPage.Width, top + StringLayout.Height));
                    PdfPage.Graphics.DrawLine(PdfRendererConstants.LightBlackLine, new PdfPoint(0.30 * PdfPage.Width, top + 2 * StringLayout.Height + 3), new PdfPoint(0.42 * PdfPage.Width, top + 2 * StringLayout.Height + 3));
                    break;

                case DocumentTypeEnum.SaleVoucherDeposit:
                case DocumentTypeEnum.SaleVoucherWithdrawal:
                    // Deposits and withdrawals box their single date row: 13 points at 10pt, with
                    // no separator.
                    PdfPage.Graphics.DrawRectangle(PdfRendererConstants.LightBlackLine, 0.30 * PdfPage.Width, top - 3, 0.12 * PdfPage.Width, 3 + StringLayout.Height);
                    break;

                default:
                    return;

            }

        }

        /// <summary>
        /// Measures the label with the given font, or else the current one, and sizes the box to
        /// exactly that width at the left padding. Rows after the first move down by Height plus 3,
        /// or plus 6 with odsazeni. A given colour is restored to black afterwards; the font is
        /// always reset to FontRegular, so the next label starts regular.
        /// </summary>
        private void AddLabel(String label, bool isFirst = true, bool odsazeni = false, PdfBrush color = null, PdfFont pdfFont = null)
        {
            if (pdfFont != null)
            {
                StringAppearance.Font = pdfFont;
            }
            PdfSize textSize = PdfTextEngine.MeasureString(label, StringAppearance.Font);
            StringLayout.Width = textSize.Width;
            StringLayout.X = LeftTextPadding;

            if (!isFirst) StringLayout.Y += (StringLayout.Height + (odsazeni ? 2 : 1) * 3);

            if (color != null) StringAppearance.Brush = color;
            PdfPage.Graphics.DrawString(label, StringAppearance, StringLayout);
            if (color != null) StringAppearance.Brush = PdfRendererConstants.BlackBrush;
            StringAppearance.Font = FontRegular;
        }

        /// <summary>
        /// Moves down exactly as AddLabel does, so a value sequence stays level with its labels.
        /// </summary>
        private void AddValue(string text, bool isFirst = true, bool odsazeni = false, bool setWidthByText = false, PdfBrush color = null)
        {
            if (!isFirst) StringLayout.Y += (StringLayout.Height + (odsazeni ? 2 : 1) * 3);

            if (color != null) StringAppearance.Brush = color;
            // Blank text becomes empty and is then shortened by ShortenText, with 120 as its limit
            // argument and FontRegular. The box only grows to fit the text, never shrinks, so
            // later values keep any widened box.
            if (setWidthByText)
            {
                text = string.IsNullOrWhiteSpace(text) ? string.Empty : text;

                text = BasicPdfRenderer.ShortenText(text, 120, FontRegular, out var _);

                PdfSize textSize = PdfTextEngine.MeasureString(text, FontRegular);
                if (textSize.Width > StringLayout.Width) StringLayout.Width = textSize.Width;
            }
            // Null text is drawn as an empty string.
            PdfPage.Graphics.DrawString(text ?? string.Empty, StringAppearance, StringLayout);
            if (color != null) StringAppearance.Brush = PdfRendererConstants.BlackBrush;

        }

        /// <summary>
        /// For received invoices only, draws the supplier account under a label at 0.54 of the
        /// width, on the line where other types put the delivery address.
        /// </summary>
        protected void AddNewBankAccountSection()
        {
            if (DocumentTypeParsed != DocumentTypeEnum.ReceivedInvoice) return;
            float ibanShiftPosition = GetIbanShiftPosition();
            float top = (0.239f + ibanShiftPosition - 0f);

            FontRegular.Size = 8;
            PdfSize textSize = PdfTextEngine.MeasureString(GetLocalizedString("CisloUctuPopisek"), FontRegular);
            StringAppearance.Font = FontRegular;
            StringAppearance.Brush = PdfRendererConstants.BlackBrush;
            StringLayout.Width = textSize.Width;
            StringLayout.X = 0.54 * PdfPage.Width;
            StringLayout.Y = top * PdfPage.Height;
            PdfPage.Graphics.DrawString(GetLocalizedString("CisloUctuPopisek"), StringAppearance, StringLayout);

            // The slash appears only when both parts are present: "123" with "0100" gives
            // "123/0100", and "123" alone gives "123".
            string separator = string.Empty;

            if (!SupplierAccountNumber.IsNullOrEmpty() && !SupplierBankCode.IsNullOrEmpty())
            {
                separator = "/";
            }

            string finalAccountName = SupplierAccountNumber + separator + SupplierBankCode;
            textSize = PdfTextEngine.MeasureString(finalAccountName, FontRegular);
            StringLayout.Width = textSize.Width;
            StringLayout.X = 0.54 * PdfPage.Width;
            // The account goes one layout height plus 1 point below the label.
            StringLayout.Y += StringLayout.Height + 1;
            PdfPage.Graphics.DrawString(finalAccountName, StringAppearance, StringLayout);
        }

        /// <summary>
        /// Left column between the supplier block and the dates: the cash register of the
        /// document, or else the bank, the account number and, when set, the IBAN and SWIFT. The
        /// IBAN rows use the 0.05 of the page that a visible IBAN shifts the dates down by.
        /// </summary>
        protected void AddBankAccountOrCashRegisterSection()
        {
            FontRegular.Size = 9;
            StringAppearance.Font = FontRegular;
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            StringLayout.VerticalAlign = PdfStringVerticalAlign.Top;
            StringLayout.Height = FontRegular.Size;
            // Rows start two 12-point rows and 3 points above 0.24 of the page. On an 842-point
            // page that is 202.08 − 24 − 3 = 175.08. Four rows then end at 223.08, inside the 0.05
            // shift that a visible IBAN adds to the date block.
            StringLayout.Y = 0.24f * PdfPage.Height - 2 * (FontRegular.Size + 3) - 3;

            var rows = new List<Tuple<string, string>>();
            // A cash register takes precedence: when one exists, no bank rows appear even if an
            // IBAN is set, and for expense cash transactions nothing is drawn here at all.
            if (ExistCashRegister)
            {
                // An expense cash transaction names its register on the right side instead.
                if (DocumentTypeParsed != DocumentTypeEnum.ExpenseCashTransaction)
                {
                    rows.Add(Tuple.Create(GetLocalizedString("PokladnaPopisek"), NazevPokladny));
                }
            }
            else if (!string.IsNullOrWhiteSpace(CisloUctuPrefix) || IsIbanVisible)
            {
                string separator = !string.IsNullOrWhiteSpace(CisloUctuPrefix) && !string.IsNullOrWhiteSpace(CisloUctuPostfix) ? "/" : string.Empty;
                rows.Add(Tuple.Create(GetLocalizedString("BankaPopisek"), BankaNazev));
                rows.Add(Tuple.Create(GetLocalizedString("CisloUctuPopisek"), CisloUctuPrefix + separator + CisloUctuPostfix));
                if (IsIbanVisible)
                {
                    rows.Add(Tuple.Create(GetLocalizedString("IbanPopisek"), IBAN));
                    rows.Add(Tuple.Create(GetLocalizedString("SwiftPopisek"), SWIFT));
                }
            }

            // Each row has a blue label 0.08 of the width wide at the left padding and a black
            // value from there to 0.42 of the width. A null value is drawn empty, and rows step 12
            // points at 9pt.
            foreach (var row in rows)
            {
                StringAppearance.Brush = PdfRendererConstants.BlueBrush;
                StringLayout.X = LeftTextPadding;
                StringLayout.Width = 0.08 * PdfPage.Width;
                PdfPage.Graphics.DrawString(row.Item1, StringAppearance, StringLayout);
                StringAppearance.Brush = PdfRendererConstants.BlackBrush;
                StringLayout.X = LeftTextPadding + StringLayout.Width;
                StringLayout.Width = 0.42 * PdfPage.Width - StringLayout.X;
                PdfPage.Graphics.DrawString(row.Item2 ?? string.Empty, StringAppearance, StringLayout);
                StringLayout.Y += StringLayout.Height + 3;
            }
        }

        /// <summary>
        /// Right column under the customer box: the final recipient when any of its fields is
        /// set. Received invoices and expense cash transactions use this place for the supplier's
        /// account and the cash register.
        /// </summary>
        protected void AddDeliveryAddressSection()
        {
            if (DocumentTypeParsed.In(DocumentTypeEnum.ReceivedInvoice, DocumentTypeEnum.ExpenseCashTransaction))
                return;

            // When every recipient field is blank the address is empty and nothing is drawn, not
            // even the label.
            string address = GetAddressKonecnyPrijemce(NazevKonPrij, OddeleniKonPrij, JmenoKonPrij, UliceKonPrij, PscKonPrij, MestoKonPrij);
            if (string.IsNullOrWhiteSpace(address))
                return;

            // Shares its starting line with the bank account and register sections on the right;
            // only one of them draws, depending on the document type.
            float top = 0.239f + GetIbanShiftPosition();
            FontRegular.Size = 8;
            StringAppearance.Font = FontRegular;
            StringAppearance.Brush = PdfRendererConstants.BlueBrush;
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            StringLayout.VerticalAlign = PdfStringVerticalAlign.Top;
            StringLayout.X = 0.54 * PdfPage.Width;
            StringLayout.Y = top * PdfPage.Height;
            StringLayout.Width = 0.38 * PdfPage.Width;
            StringLayout.Height = FontRegular.Size;
            PdfPage.Graphics.DrawString(GetLocalizedString("KonPrijemcePopisek"), StringAppearance, StringLayout);

            FontRegular.Size = 10;
            StringAppearance.Brush = PdfRendererConstants.BlackBrush;
            StringLayout.X = 0.57 * PdfPage.Width;
            // The address starts 0.014 of the page below the label, indented to 0.57 of the width,
            // in a box four 10pt lines high.
            StringLayout.Y = (top + 0.014f) * PdfPage.Height;
            StringLayout.Height = 4 * FontRegular.Size;
            PdfPage.Graphics.DrawString(address, StringAppearance, StringLayout);
        }

        /// <summary>
        /// Returns 0.05 of page height when an IBAN is shown, else 0. The date block, the
        /// right-hand sections and ItemHeadPositionY all add it, so they move down together.
        /// </summary>
        private float GetIbanShiftPosition()
        {
            if (!IsIbanVisible)
            {
                return 0;
            }
            return 0.050f;
        }

        /// <summary>
        /// For expense cash transactions only. Draws the IssuingFromCashRegister label and
        /// NazevPokladny in the place that AddDeliveryAddressSection leaves empty for this type.
        /// </summary>
        protected void AddIssuingFromCashRegisterSection()
        {
            if (DocumentTypeParsed != DocumentTypeEnum.ExpenseCashTransaction) return;

            float ibanShiftPosition = GetIbanShiftPosition();
            string popisek = GetLocalizedString("IssuingFromCashRegister");
            // On an 842-point page without an IBAN, the label sits at 0.239 × 842 = 201.24 and the
            // register name 0.014 of the page lower.
            float top = (0.239f + ibanShiftPosition - 0f);

            FontRegular.Size = 8;
            PdfSize textSize = PdfTextEngine.MeasureString(popisek, FontRegular);
            StringAppearance.Font = FontRegular;
            StringAppearance.Brush = PdfRendererConstants.BlueBrush;
            StringLayout.Width = textSize.Width;
            StringLayout.X = 0.54 * PdfPage.Width;
            StringLayout.Y = top * PdfPage.Height;
            PdfPage.Graphics.DrawString(popisek, StringAppearance, StringLayout);

            float addressTop = top + 0.014f - 0f;

            FontRegular.Size = 10;
            StringAppearance.Brush = PdfRendererConstants.BlackBrush;
            StringAppearance.Font = FontRegular;
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            StringLayout.X = PdfPage.Width * 0.57f;
            StringLayout.Y = PdfPage.Height * addressTop;
            StringLayout.Height = 4 * FontRegular.Size;
            StringLayout.Width = PdfPage.Width * 0.38f;
            PdfPage.Graphics.DrawString(NazevPokladny, StringAppearance, StringLayout);
        }

        protected void AddDateAndDeliveryAddressSection()
        {
            // True for every type except deposits and withdrawals, which then get no vertical
            // divider.
            bool isPrijatyZalohovyList = DocumentTypeParsed.NotIn(new[] { DocumentTypeEnum.SaleVoucherDeposit, DocumentTypeEnum.SaleVoucherWithdrawal });
            float ibanShiftPosition = GetIbanShiftPosition();
            // Each of the four sections returns early for the types it does not cover, so on the
            // right side only the one matching this type draws.
            AddDateSection();
            AddDeliveryAddressSection();
            AddNewBankAccountSection();
            AddIssuingFromCashRegisterSection();
            // The shift is added in place after the sections, so the divider, the horizontal line
            // and the item table all start below the shifted block. Calling this method twice
            // would shift the item head twice.
            ItemHeadPositionY += ibanShiftPosition;
            if (isPrijatyZalohovyList)
            {
                // The vertical divider at 0.52 of the width runs from 0.033 of the page down to
                // the item head; the horizontal line across 0.05 to 0.95 is always drawn there.
                PdfPage.Graphics.DrawLine(PdfRendererConstants.LightBlackLine, new PdfPoint(0.520f * PdfPage.Width, 0.033f * PdfPage.Height),
                   new PdfPoint(0.520f * PdfPage.Width, ItemHeadPositionY * PdfPage.Height));
            }
            PdfPage.Graphics.DrawLine(PdfRendererConstants.LightBlackLine,
                new PdfPoint(0.050f * PdfPage.Width, ItemHeadPositionY * PdfPage.Height),
                new PdfPoint(0.950f * PdfPage.Width, ItemHeadPositionY * PdfPage.Height));
        }

        #endregion Left Side of PDF

        #endregion DrawHead

        #region DrawContent

        /// <summary>
        /// Draws the item table page by page. DrawTable returns null when all items are drawn, or
        /// else the item offset to resume from. In that case a page is added and the next table
        /// starts at 0.033 with firstTable false. sumData is passed by ref so the running totals
        /// carry across pages.
        /// </summary>
        protected override float DrawDocumentItems()
        {
            int? parameter = 0;
            PdfInvoiceSumData sumData = new PdfInvoiceSumData();
            PdfInvoiceItemTable pdfInvoiceTable;

            do
            {
                pdfInvoiceTable = GetAppropriateTable(parameter == 0 ? ItemHeadPositionY : 0.033f, parameter.Value, parameter == 0);
                // The height is reset before each draw, so the returned value is only the height
                // used on the final page.
                pdfInvoiceTable.ItemAbsoluteSpacing = 1f;
                pdfInvoiceTable.ItemListCurrentAbsoluteHeight = 0;
                parameter = pdfInvoiceTable.DrawTable(PdfCultureInfo, ref sumData);
                if (parameter != null)
                {
                    AddPage();
                }
            } while (parameter != null);

            return pdfInvoiceTable.ItemListCurrentAbsoluteHeight;
        }

        /// <summary>
        /// Space needed is the issuer Y plus two font lines, plus one more line and the stamp
        /// height when a stamp exists, plus 2. Example with 8pt type and a 50-point stamp at 600:
        /// 600 + 8 + 8 + 8 + 50 + 2 = 676. A register starting at 700 fits; one at exactly 676 does
        /// not, because the test is strict.
        /// </summary>
        private bool WillCompanyRegisterAndWarningFitOnPageWhenIssuedPersonAndStampIsRendered(float issuedPersonPositionY, PdfImage stamp, double companyRegisterAndInvWarningPositionY)
        {
            double stampHeight = 0d;

            if (stamp != null)
            {
                stampHeight += FontRegular.Size;
                stampHeight += BasicPdfRenderer.GetStampSize(stamp).Height;
            }

            double issuedBy = FontRegular.Size;
            double issuedByName = FontRegular.Size;

            double price = issuedPersonPositionY + issuedBy + issuedByName + stampHeight + 2;

            return companyRegisterAndInvWarningPositionY > price;
        }

        /// <summary>
        /// For expense cash transactions only: the Exhibit caption at the given X and the
        /// SupplierSignature caption right-aligned in a box 0.22 of the width further right. A
        /// foreign-currency document moves both 11 points lower.
        /// </summary>
        private void AddExhibitAndSupplierSignatureSection(float relativePositionX, float relativePositionY)
        {
            if(DocumentTypeParsed != DocumentTypeEnum.ExpenseCashTransaction)
            {
                return;
            }
            double top = relativePositionY * PdfPage.Height;
            if (IsInForeignCurrency)
            {
                top += 11;
            }
            StringAppearance.Brush = PdfRendererConstants.BlackBrush;
            FontRegular.Size = 8;
            StringAppearance.Font = FontRegular;
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            StringLayout.VerticalAlign = PdfStringVerticalAlign.Top;
            PdfSize textSize = PdfTextEngine.MeasureString(GetLocalizedString("Exhibit"), FontRegular);
            StringLayout.X = relativePositionX * PdfPage.Width;
            StringLayout.Y = top;
            StringLayout.Height = textSize.Height;
            StringLayout.Width = textSize.Width;
            PdfPage.Graphics.DrawString(GetLocalizedString("Exhibit"), StringAppearance, StringLayout);

            textSize = PdfTextEngine.MeasureString(GetLocalizedString("SupplierSignature"), FontRegular);

            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Right;
            StringLayout.X = (relativePositionX + 0.22) * PdfPage.Width;
            StringLayout.Height = textSize.Height;
            StringLayout.Width = textSize.Width;
            PdfPage.Graphics.DrawString(GetLocalizedString("SupplierSignature"), StringAppearance, StringLayout);

            // Alignment is set back to Left so later text drawn with the shared layout is not
            // right-aligned.
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
        }

        private void DrawPaymentTypes(double startPointX, double startPointY)
        {
            float fontSize = 8;
            float paymentTypeRightEnd = 0.93f;
            // Amounts are right-aligned in a box from 0.90 to 0.93 of the width, so they end at
            // 0.93. The header "received" text is also placed to end there.
            float columnRightStart = paymentTypeRightEnd - 0.03f;
            double columnWidth = 0.03 * PdfPage.Width;
            // The change is the received total minus TotalPriceWithVat. For example, 500 and 200
            // received against a total of 650 gives 50.
            decimal sumOfReceivedAmounts = SaleVoucherPaymentTypes.Sum(x => x.ReceivedAmountInHomeCurrency);
            decimal returnedAmount = sumOfReceivedAmounts - TotalPriceWithVat;

            // Ticket rules apply only when the flag is false, on a sale voucher that is not a
            // refund. If every payment is a ticket, the change is 0. If tickets alone exceed the
            // total, the change equals the sum of the non-ticket payments: tickets of 300 plus
            // cash of 100 against 250 gives 100. Otherwise the plain difference stays.
            if (!IsReturnedPriceCalculateFromPaymentTypeTicket && (DocumentTypeParsed == DocumentTypeEnum.SaleVoucher && !IsRefundingSaleVoucher))
            {
                if (SaleVoucherPaymentTypes.All(x => x.Code == PaymentTypeEnum.ticket.ToString()))
                {
                    returnedAmount = default;
                }
                else if(SaleVoucherPaymentTypes.Where(x => x.Code == PaymentTypeEnum.ticket.ToString()).Sum(x => x.ReceivedAmountInHomeCurrency) > TotalPriceWithVat)
                {
                    returnedAmount = SaleVoucherPaymentTypes.Where(x => x.Code != PaymentTypeEnum.ticket.ToString()).Sum(x => x.ReceivedAmountInHomeCurrency);
                }

            }

            StringAppearance.Brush = PdfRendererConstants.BlackBrush;
            FontRegular.Size = fontSize;
            StringAppearance.Font = FontRegular;
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            StringLayout.VerticalAlign = PdfStringVerticalAlign.Top;

            string text = GetLocalizedString("MorePaymentType_PaymentType");
            PdfSize textSize = PdfTextEngine.MeasureString(text, FontRegular);
            StringLayout.X = startPointX;
            StringLayout.Y = startPointY + FontRegular.Size;
            StringLayout.Height = textSize.Height;
            StringLayout.Width = textSize.Width;
            PdfPage.Graphics.DrawString(text, StringAppearance, StringLayout);

            text = GetLocalizedString("MorePaymentType_Received") + " " + HomeCurrencySymbol;
            textSize = PdfTextEngine.MeasureString(text, FontRegular);
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Right;
            StringLayout.Y = StringLayout.Y;
            StringLayout.X = paymentTypeRightEnd * PdfPage.Width - textSize.Width;
            StringLayout.Width = textSize.Width;
            PdfPage.Graphics.DrawString(text, StringAppearance, StringLayout);

            // Payment rows start two font lines below the header, and each row moves down by its
            // measured height plus 2.
            StringLayout.Y += 2 * FontRegular.Size;
            foreach (SaleVoucherPaymentTypePdfInfo paymentType in SaleVoucherPaymentTypes)
            {
                text = paymentType.GetLocalizedSaleVoucherPaymentTypeName(IsPrintingInEnglish);
                textSize = PdfTextEngine.MeasureString(text, FontRegular);
                StringLayout.X = startPointX;
                StringLayout.Y = StringLayout.Y;
                StringLayout.Height = textSize.Height;
                StringLayout.Width = textSize.Width;
                PdfPage.Graphics.DrawString(text, StringAppearance, StringLayout);

                // Amounts use N2 with the current culture and the home currency symbol.
                text = string.Format("{0:N2} {1}", paymentType.ReceivedAmountInHomeCurrency, HomeCurrencySymbol);
                StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Right;
                StringLayout.X = columnRightStart * PdfPage.Width;
                StringLayout.Width = columnWidth;
                PdfPage.Graphics.DrawString(text, StringAppearance, StringLayout);

                StringLayout.Y += StringLayout.Height + 2;
            }

            // A 0.5pt black rule runs from the start X to 0.95 of the width under the last payment
            // row. The paid total and the change follow below it.
            PdfPage.Graphics.DrawLine(
                new PdfPen(PdfRgbColor.Black, 0.5), 
                new PdfPoint(startPointX, StringLayout.Y), 
                new PdfPoint(0.95 * PdfPage.Width, StringLayout.Y));

            text = GetLocalizedString("MorePaymentType_PayLabel") + " " + HomeCurrencySymbol;
            textSize = PdfTextEngine.MeasureString(text, FontRegular);
            StringLayout.X = startPointX;
            StringLayout.Y = StringLayout.Y + FontRegular.Size;
            StringLayout.Height = textSize.Height;
            StringLayout.Width = textSize.Width;
            PdfPage.Graphics.DrawString(text, StringAppearance, StringLayout);

            // The paid total is the plain sum of all received amounts, whichever rule chose the
            // change.
            text = string.Format("{0:N2}", sumOfReceivedAmounts);
            StringLayout.X = columnRightStart * PdfPage.Width;
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Right;
            StringLayout.Width = columnWidth;
            PdfPage.Graphics.DrawString(text, StringAppearance, StringLayout);

            text = GetLocalizedString("MorePaymentType_ReturnedLabel") + " " + HomeCurrencySymbol;
            textSize = PdfTextEngine.MeasureString(text, FontRegular);
            StringLayout.X = startPointX;
            StringLayout.Y += StringLayout.Height + 2;
            StringLayout.Height = textSize.Height;
            StringLayout.Width = textSize.Width;
            PdfPage.Graphics.DrawString(text, StringAppearance, StringLayout);

            text = string.Format("{0:N2}", returnedAmount);
            StringLayout.X = columnRightStart * PdfPage.Width;
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Right;
            StringLayout.Width = columnWidth;
            PdfPage.Graphics.DrawString(text, StringAppearance, StringLayout);
        }

        private double CalculatePaymentTypeHeight(int countPaymentType)
        {
            int staticLines = 58;
            int paymentLineHeight = 10;
            return staticLines + paymentLineHeight * countPaymentType;
        }

        #endregion DrawContent

        #region DrawFooter

        private bool IsCompanyRegistrationVisible => !string.IsNullOrWhiteSpace(CompanyRegister);

        private bool IsCompanyInvoiceWarningVisible => !string.IsNullOrWhiteSpace(CompanyInvoiceWarning);

        /// <summary>
        /// Under the items: the note, the reverse-charge notice, the issuer with the stamp, the
        /// received payments and the signature captions; from RekapitulaceY down the VAT
        /// recapitulation, the EET data and the QR code; at the bottom the register entry and the
        /// invoice warning. What the items leave below the footer start goes on a new page.
        /// </summary>
        protected override void DrawFooter(float relativePositionY, PdfImage stamp)
        {
            // The note is drawn first; its end Y, in points, is where the issuer block can start.
            double usedHeight = DrawNote(relativePositionY * PdfPage.Height);

            // The QR code is a square 0.16 of the page width, placed only when enabled, when the
            // manager exists, and when the manager reports a positive height for this page.
            double qrCodeSize = IsQrCodeGeneratingEnabledForPdf && PdfQrCodeManager != null && PdfQrCodeManager.CalculateQrCodeHeight(PdfPage) > 0
                ? 0.16 * PdfPage.Width
                : 0;
            double recapitulationTop = rekapitulaceYplatce * PdfPage.Height;
            // The footer must start above both the minimum-footer line and the QR top. On an 842
            // by 595 page, the QR top is 0.79 × 842 − 95.2 − 4 = 565.98. A note ending below that
            // moves the footer to a new page, starting one line under 0.033 of the page.
            double footerTop = Math.Min((1 - FooterMinHeight) * PdfPage.Height, recapitulationTop - qrCodeSize - 4);
            if (usedHeight > footerTop)
            {
                AddPage();
                usedHeight = 0.033f * PdfPage.Height + FontRegular.Size;
            }

            // Called before SetPositions because the reverse-charge flag it returns changes where
            // the notice and the issuer go.
            GetVatPrices(out decimal priceLow, out decimal priceHigh, out decimal priceThird, out decimal pricePdp, out bool reverseCharge);

            float relativeY = (float)(usedHeight / PdfPage.Height);
            float danOdvedeZakaznikPositionY = 0;
            float vystavilPositionY = 0;
            // SetPositions works from relativeY and may change it. It fills the notice and issuer
            // positions that are used, as points, below.
            SetPositions(reverseCharge, ref relativeY, ref danOdvedeZakaznikPositionY, ref vystavilPositionY);
            if (reverseCharge)
            {
                FontRegular.Size = 9;
                StringAppearance.Font = FontRegular;
                StringAppearance.Brush = PdfRendererConstants.BlackBrush;
                StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
                StringLayout.X = LeftTextPadding;
                StringLayout.Y = danOdvedeZakaznikPositionY;
                StringLayout.Width = AvailablePdfTextWidth;
                StringLayout.Height = FontRegular.Size;
                PdfPage.Graphics.DrawString(GetLocalizedString("DanOdvedeZakaznikPopisek"), StringAppearance, StringLayout);
            }

            // The stamp goes directly under the issuer text, using the height DrawIssued returns.
            double issuedHeight = DrawIssued(vystavilPositionY);
            DrawStamp((float)(vystavilPositionY + issuedHeight), stamp);

            // Payment types appear only on sale voucher types with at least one payment, in the
            // right half starting at the issuer Y.
            if (SaleVoucherPaymentTypes != null && SaleVoucherPaymentTypes.Count > 0 && DocumentTypeParsed.In(SaleVoucherDocumentTypes))
            {
                DrawPaymentTypes(0.55 * PdfPage.Width, vystavilPositionY);
            }

            AddExhibitAndSupplierSignatureSection(0.55f, relativeY);

            // The recapitulation and EET rows use fixed page positions from rekapitulaceYplatce,
            // not usedHeight, and are drawn on whatever page is current.
            Rekapitulace(priceLow, priceHigh, pricePdp, priceThird);
            // EET rows start 3 points below the recapitulation block: with 0.70 and two rates on
            // an 842-point page, that is 589.4 + 37.89 + 3 = 630.29.
            DrawEetData(recapitulationTop + VatRecapitulationHeight * PdfPage.Height + 3);

            if (qrCodeSize > 0)
            {
                // The code's right edge is at 0.93 of the width and its bottom 4 points above the
                // recapitulation top.
                PdfQrCodeManager.DrawQrCode(PdfPage, 0.93 * PdfPage.Width - qrCodeSize, recapitulationTop - qrCodeSize - 4, StringAppearance);
            }

            // The register and the warning end just above the created-in line of the page frame.
            double registerHeight = CalculateHeightCompanyRegistrationAndInvWarning();
            if (registerHeight > 0)
            {
                // Example: 0.97 × 842 = 816.74, minus 14, minus a 20-point register height, minus
                // 2, gives 780.74.
                double registerY = 0.97f * PdfPage.Height - 7 * 2 - registerHeight - 2;
                if (!WillCompanyRegisterAndWarningFitOnPageWhenIssuedPersonAndStampIsRendered(vystavilPositionY, stamp, registerY))
                {
                    AddPage();
                    // When the register would overlap the issuer and stamp, it moves to the top of
                    // a new page.
                    registerY = 0.033f * PdfPage.Height + FontRegular.Size;
                }
                DrawCompanyRegistrationAndInvWarning(LeftTextPadding, registerY);
            }
        }

        /// <summary>
        /// Draws the note below the items in 10pt lines, page by page as SplitNoteByPageHeight cuts
        /// it, and returns the Y one line below it.
        /// </summary>
        private double DrawNote(double usedHeight)
        {
            // A blank note returns the Y unchanged, without the extra separating line.
            if (string.IsNullOrWhiteSpace(Poznamka))
                return usedHeight;

            foreach (var textRow in SplitNoteByPageHeight())
            {
                // Item2 is the height of the next block. When the block would end below three
                // lines above 0.97 of the page, a new page starts at 0.033.
                if (usedHeight + textRow.Item2 > 0.97f * PdfPage.Height - 3 * FontRegular.Size)
                {
                    AddPage();
                    usedHeight = 0.033f * PdfPage.Height;
                }
                FontRegular.Size = 10;
                // A 10-point gap comes before each block, and each line of the block advances 10
                // more.
                usedHeight += FontRegular.Size;
                StringAppearance.Brush = PdfRendererConstants.BlueBrush;
                StringAppearance.Font = FontRegular;
                StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
                StringLayout.VerticalAlign = PdfStringVerticalAlign.Top;
                StringLayout.X = LeftTextPadding;
                StringLayout.Width = AvailablePdfTextWidth;
                StringLayout.Height = FontRegular.Size;
                foreach (var line in textRow.Item1)
                {
                    StringLayout.Y = usedHeight;
                    PdfPage.Graphics.DrawString(line.Text, StringAppearance, StringLayout);
                    usedHeight += FontRegular.Size;
                }
            }
            // One empty line separates the note from the issuer.
            return usedHeight + FontRegular.Size;
        }

        /// <summary>
        /// VAT recapitulation of a VAT payer from RekapitulaceY down: one row per VAT rate with the
        /// base, the VAT and the total, then the reverse-charge amounts that are not zero. A
        /// non-payer overrides it with nothing.
        /// </summary>
        protected virtual void Rekapitulace(decimal pricePDPlow, decimal pricePDPhigh, decimal pricePdp, decimal pricePDPthird)
        {
            // rowHeight is the same 0.015 step that VatRecapitulationHeight counts per row.
            double rowHeight = 0.015 * PdfPage.Height;
            FontRegular.Size = 8;
            StringAppearance.Font = FontRegular;
            StringAppearance.Brush = PdfRendererConstants.BlackBrush;
            StringLayout.VerticalAlign = PdfStringVerticalAlign.Top;
            StringLayout.Height = FontRegular.Size;
            StringLayout.Y = rekapitulaceYplatce * PdfPage.Height;

            DrawRecapitulationRow(GetLocalizedString("VatPercentage"), GetLocalizedString("TotalPriceWithoutVat"), GetLocalizedString("Vat"), GetLocalizedString("TotalPrice"));
            // A light rule runs one point under the header row, from half the page to 0.93 of the
            // width.
            PdfPage.Graphics.DrawLine(PdfRendererConstants.LightBlackLine, new PdfPoint(0.5 * PdfPage.Width, StringLayout.Y + FontRegular.Size + 1), new PdfPoint(0.93 * PdfPage.Width, StringLayout.Y + FontRegular.Size + 1));
            for (int i = 0; i < VatRateItemsCount; i++)
            {
                GetDataForRecapitulation(i, out string sPrice, out string sPriceVat, out string sPriceVatSum);
                StringLayout.Y += rowHeight;
                DrawRecapitulationRow(GetVatRateItemValue(i), sPrice, sPriceVat, sPriceVatSum);
            }

            // The order is high, low, third rate, then plain reverse charge. Zero amounts are
            // skipped, and the others show only in the base column, formatted with N in the
            // current culture.
            var reverseChargeRows = new[]
            {
                Tuple.Create("ReverseChargeBaseVatRateLabel", pricePDPhigh),
                Tuple.Create("ReverseChargeCuteVatRateLabel", pricePDPlow),
                Tuple.Create("ReverseChargeCuteVatRate2Label", pricePDPthird),
                Tuple.Create("ReverseChargeLabel", pricePdp)
            };
            foreach (var row in reverseChargeRows.Where(r => r.Item2 != 0))
            {
                StringLayout.Y += rowHeight;
                DrawRecapitulationRow(GetLocalizedString(row.Item1), string.Format("{0:N}", row.Item2), string.Empty, string.Empty);
            }
        }

        /// <summary>
        /// One recapitulation row: the rate left-aligned from half the page, the three amounts
        /// right-aligned in equal columns up to 0.93 of the width.
        /// </summary>
        private void DrawRecapitulationRow(string rate, string price, string vat, string total)
        {
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            StringLayout.X = 0.5 * PdfPage.Width;
            StringLayout.Width = 0.13 * PdfPage.Width;
            PdfPage.Graphics.DrawString(rate ?? string.Empty, StringAppearance, StringLayout);
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Right;
            StringLayout.Width = 0.1 * PdfPage.Width;
            string[] values = { price, vat, total };
            for (int i = 0; i < values.Length; i++)
            {
                // The three amount columns start at 0.63, 0.73 and 0.83 of the width, each 0.1
                // wide, so the last one ends at 0.93.
                StringLayout.X = (0.63 + 0.1 * i) * PdfPage.Width;
                PdfPage.Graphics.DrawString(values[i] ?? string.Empty, StringAppearance, StringLayout);
            }
        }

        /// <summary>
        /// The sales record data of a document sent to EET, one label and value per row, under the
        /// recapitulation.
        /// </summary>
        private void DrawEetData(double top)
        {
            if (!IsIEetDocument)
                return;

            // Seven rows at 7pt, each moving down 8 points, so the block is 56 points high. Null
            // values are drawn empty.
            var rows = new[]
            {
                Tuple.Create("RezimEetPopisek", RezimEET),
                Tuple.Create("DatumTrzbyPopisek", DatumTrzby),
                Tuple.Create("ProvozovnaPopisek", Provozovna),
                Tuple.Create("PokladnaPopisek", Pokladna),
                Tuple.Create("FikPopisek", FIK),
                Tuple.Create("BkpPopisek", BKP),
                Tuple.Create("PkpPopisek", PKP)
            };
            FontRegular.Size = 7;
            StringAppearance.Font = FontRegular;
            StringAppearance.Brush = PdfRendererConstants.BlackBrush;
            StringLayout.VerticalAlign = PdfStringVerticalAlign.Top;
            StringLayout.Height = FontRegular.Size;
            StringLayout.Y = top;
            foreach (var row in rows)
            {
                StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
                StringLayout.X = 0.5 * PdfPage.Width;
                StringLayout.Width = 0.13 * PdfPage.Width;
                PdfPage.Graphics.DrawString(GetLocalizedString(row.Item1), StringAppearance, StringLayout);
                StringLayout.X = 0.63 * PdfPage.Width;
                StringLayout.Width = 0.3 * PdfPage.Width;
                PdfPage.Graphics.DrawString(row.Item2 ?? string.Empty, StringAppearance, StringLayout);
                StringLayout.Y += FontRegular.Size + 1;
            }
        }

        /// <summary>
        /// Sets the 7pt font, left alignment, width and start point. It draws the registration,
        /// then the warning from the point the registration returns; either one is skipped when
        /// blank.
        /// </summary>
        private PdfPoint DrawCompanyRegistrationAndInvWarning(double startPositionX, double startPositionY)
        {
            StringAppearance.Brush = PdfRendererConstants.BlackBrush;
            FontRegular.Size = 7;
            StringAppearance.Font = FontRegular;
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            StringLayout.VerticalAlign = PdfStringVerticalAlign.Top;
            StringLayout.X = startPositionX;
            StringLayout.Y = startPositionY;
            StringLayout.Width = AvailablePdfTextWidth;
            var point = DrawCompanyRegistration(startPositionX, startPositionY);
            return DrawCompanyInvoiceWarning(point.X, point.Y);
        }

        private PdfPoint DrawCompanyRegistration(double startPositionX, double startPositionY)
        {
            if (!IsCompanyRegistrationVisible)
            {
                return new PdfPoint(startPositionX, startPositionY);
            }
            StringLayout.Height = GetCompanyRegisterHeight(FontRegular, CompanyRegister);
            PdfPage.Graphics.DrawString(CompanyRegister, StringAppearance, StringLayout);
            StringLayout.Y += StringLayout.Height;
            return new PdfPoint(StringLayout.X, StringLayout.Y + StringLayout.Height);
        }

        private PdfPoint DrawCompanyInvoiceWarning(double startPositionX, double startPositionY)
        {
            if (!IsCompanyInvoiceWarningVisible)
            {
                return new PdfPoint(startPositionX, startPositionY);
            }
            StringLayout.Height = GetInvWarningTextHeight(FontRegular, CompanyInvoiceWarning);
            PdfPage.Graphics.DrawString(CompanyInvoiceWarning, StringAppearance, StringLayout);
            return new PdfPoint(StringLayout.X, StringLayout.Y + StringLayout.Height);
        }

        /// <summary>
        /// Uses the same 7pt size and the same height helpers as the drawing code, so the reserved
        /// space matches what is drawn. It leaves FontRegular at 7pt.
        /// </summary>
        private double CalculateHeightCompanyRegistrationAndInvWarning()
        {
            FontRegular.Size = 7;
            double result = 0;
            if (IsCompanyRegistrationVisible)
            {
                result += GetCompanyRegisterHeight(FontRegular, CompanyRegister);
            }
            if (IsCompanyInvoiceWarningVisible)
            {
                result += GetInvWarningTextHeight(FontRegular, CompanyInvoiceWarning);
            }
            return result;
        }

        /// <summary>
        /// The line count is estimated from the width ratio, rounded up, rather than from word
        /// wrapping. A 1200-point text in 511.7 points of width gives 2.35, so 3 lines: three times
        /// the line height plus 2.
        /// </summary>
        private double GetInvWarningTextHeight(PdfUnicodeTrueTypeFont font, string companyInvoiceWarningText)
        {
            double result = 0;

            if (string.IsNullOrWhiteSpace(companyInvoiceWarningText))
            {
                return result;
            }

            PdfSize textSize = PdfTextEngine.MeasureString(companyInvoiceWarningText, font);

            //text je moc dlouhý na jeden řádek
            if (textSize.Width > AvailablePdfTextWidth)
            {
                double warningRows = Math.Ceiling(textSize.Width / AvailablePdfTextWidth);
                result += warningRows * textSize.Height + 2;
            }
            else
            {
                result += textSize.Height + 2;
            }
            return result;
        }

        /// <summary>
        /// Same estimate as the warning: one line plus 2 when the text fits the available width,
        /// otherwise the ceiling of the width ratio times the line height plus 2.
        /// </summary>
        private double GetCompanyRegisterHeight(PdfUnicodeTrueTypeFont font, string companyRegisterText)
        {
            double result = 0;

            if (string.IsNullOrWhiteSpace(companyRegisterText))
            {
                return result; //firma nemá vyplněny údaje v Zápis v Obchodním rejstříku
            }

            PdfSize textSize = PdfTextEngine.MeasureString(companyRegisterText, font);
            //text je moc dlouhý na jeden řádek
            if (textSize.Width > AvailablePdfTextWidth)
            {
                double registerLines = Math.Ceiling(textSize.Width / AvailablePdfTextWidth);
                result += registerLines * textSize.Height + 2;
            }
            else
            {
                result += textSize.Height + 2;
            }
            return result;
        }

        #endregion DrawFooter

        #region CashRegister

        /// <summary>
        /// Získání adresy konečného příjemce dle vyplněných údajů
        /// </summary>
        private static string GetAddressKonecnyPrijemce(string spolecnost, string oddeleni, string jmeno,
            string ulice, string psc, string mesto)
        {
            // Builds up to three lines: company and department, name and street, then zip and
            // city. ", " joins two parts only when the first one is present, so a department alone
            // gives just the department. Every line ends with a newline, and all-blank input
            // returns an empty string.
            var result = new StringBuilder();

            var addressPart1 = string.Empty;
            if (!string.IsNullOrWhiteSpace(spolecnost)) addressPart1 = spolecnost;
            if (!string.IsNullOrWhiteSpace(oddeleni))
                addressPart1 = addressPart1 + (!string.IsNullOrWhiteSpace(spolecnost) ? ", " : string.Empty) + oddeleni;
            if (addressPart1.Length > 0) result.AppendLine(addressPart1);

            var addressPart2 = string.Empty;
            if (!string.IsNullOrWhiteSpace(jmeno)) addressPart2 = jmeno;
            if (!string.IsNullOrWhiteSpace(ulice))
                addressPart2 = addressPart2 + (!string.IsNullOrWhiteSpace(jmeno) ? ", " : string.Empty) + ulice;
            if (addressPart2.Length > 0) result.AppendLine(addressPart2);

            var addressPart3 = string.Empty;
            if (!string.IsNullOrWhiteSpace(psc)) addressPart3 = psc + " ";
            if (!string.IsNullOrWhiteSpace(mesto))
                addressPart3 += mesto;
            if (addressPart3.Length > 0) result.AppendLine(addressPart3);

            return result.ToString();
        }

        #endregion CashRegister
    }
}
