/*
 * Supplies the concrete documents that the PDF tests print: one plain data holder, and subclasses
 * of the PDF layer's invoice, non-payer invoice, item table, bill of delivery and means-of-payment
 * report. The document classes answer the PDF layer's abstract members with fixed values, or read
 * number, partner, text, note, document type, rounding and items from TestDocumentData. Each
 * constructor stores its data first and only then starts building the PDF. Each invoice hands the
 * same data to every item table it creates, so sums, VAT rows and item rows all come from the one
 * item list. TestItemTable.Fill is shared by both table kinds and fills a sum object only once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mivoza.Pdf.Graphics;
using Velsara.Common.Constants.Enums;
using Velsara.Pdf.Constants;
using Velsara.Pdf.Model;
using Velsara.Pdf.PDF;

namespace Enterprise.Tests.VelsaraPdf
{
    /// <summary>
    /// A document as the core hands it to the PDF layer: company, partner, VAT rates and items.
    /// </summary>
    public class TestDocumentData
    {
        /// <summary>
        /// Default type of the test documents; DocumentTypeParsed of each document and item table
        /// reads it.
        /// </summary>
        public DocumentTypeEnum DocumentType = DocumentTypeEnum.IssuedInvoice;
        /// <summary>
        /// Default number, expected in the page text and in the heading of a second page.
        /// </summary>
        public string Number = "FV2026-0042";
        public string CompanyName = "Supplier Works";
        public string PartnerName = "Partner Trading";
        public string PartnerCity = "Brno";
        public string Text = string.Empty;
        public string Note = string.Empty;
        /// <summary>
        /// Null means no rounding. A value is added both to TotalWithVat and to the zero-rate price
        /// printed in the recapitulation.
        /// </summary>
        public decimal? Rounding;
        /// <summary>
        /// Switches on description printing in TestInvoice only; the non-payer invoice and the bill
        /// ignore it.
        /// </summary>
        public bool DescriptionsPrinted;
        /// <summary>
        /// Items in print order; each VatRate holds a VatSort value, not a percentage.
        /// </summary>
        public List<PdfDocumentItem> Items = new List<PdfDocumentItem>();

        /// <summary>VatSort, printed rate; VatSort 0 is the zero rate, 1 the high, 2 the low one.</summary>
        public List<Tuple<int, string>> VatRates = new List<Tuple<int, string>> { Tuple.Create(0, "0%"), Tuple.Create(1, "21%"), Tuple.Create(2, "12%") };

        /// <summary>
        /// Sums item prices of one VatSort; for the default invoice data sort 1 gives 3,000, and
        /// VatOfRate gives 630 for it.
        /// </summary>
        public decimal PriceOfRate(int vatSort) => Items.Where(i => i.VatRate == vatSort).Sum(i => i.Price);
        public decimal VatOfRate(int vatSort) => Items.Where(i => i.VatRate == vatSort).Sum(i => i.PriceVat);
        /// <summary>
        /// Prices and VAT of all items plus any rounding: 4,000 + 750 = 4,750 for the default
        /// invoice data.
        /// </summary>
        public decimal TotalWithVat => Items.Sum(i => i.Price + i.PriceVat) + (Rounding ?? 0);

        /// <summary>
        /// The caller gives both the VatSort and the percentage, and nothing checks them against
        /// VatRates, so they must be passed as a matching pair. VAT is rounded to two decimals with
        /// Math.Round's default rounding of midpoints to even; for example, 4 × 250 at 12% gives
        /// 120.00.
        /// </summary>
        public static PdfDocumentItem Item(string text, decimal quantity, decimal unitPrice, int vatSort, decimal vatPercent) =>
            new PdfDocumentItem
            {
                Text = text,
                Quantity = quantity,
                Unit = "pcs",
                UnitPrice = unitPrice,
                Price = quantity * unitPrice,
                VatRate = vatSort,
                PriceVat = Math.Round(quantity * unitPrice * vatPercent / 100, 2)
            };

        /// <summary>
        /// Each call builds a new context; the documents read the issuer name from it under the
        /// UserFullName key.
        /// </summary>
        public static Dictionary<string, object> Context() => new Dictionary<string, object> { { "UserFullName", "Anna Issuer" } };
    }

    /// <summary>
    /// Fills the invoice members the way the core's invoice export does from its document.
    /// </summary>
    public class TestInvoice : PdfInvoice
    {
        /// <summary>
        /// Read by the overrides throughout, from the moment the PDF starts being built.
        /// </summary>
        internal readonly TestDocumentData Data;

        /// <summary>
        /// The base gets payment type, issuer email, context and the Czech language; localized
        /// captions that the tests look up through GetLocalizedString follow this language.
        /// </summary>
        public TestInvoice(TestDocumentData data)
            : base(new PdfAdditionalData { PaymentTypeName = "Transfer", UserEmail = "issuer@example.test" }, TestDocumentData.Context(), LanguageTypeEnum.Czech)
        {
            Data = data;
            // The PDF is built only after Data is set, because the overrides it calls read Data.
            InitAndCreatePdf();
        }

        public override string CisloDokladu => Data.Number;
        public override string NazevFirmy => Data.CompanyName;
        public override string Ulice => "Main Street 1";
        public override string Number => string.Empty;
        public override string PSC => "11000";
        public override string Mesto => "Praha";
        public override string IC => "12345678";
        public override string DIC => "CZ12345678";
        public override string ICDPH => string.Empty;
        public override string Telefon => string.Empty;
        public override string Mobil => string.Empty;
        public override string Email => "office@example.test";
        public override string WWW => string.Empty;
        /// <summary>
        /// Logo and stamp are objects with only the image type set here, while the non-payer
        /// invoice and the bill give null.
        /// </summary>
        protected override ImageSupport Logo => new ImageSupport { ImageType = ImageType.Jpg };
        protected override ImageSupport Stamp => new ImageSupport { ImageType = ImageType.Jpg };
        protected override string CompanyRegister => string.Empty;
        public override DateTime DatVystav => new DateTime(2026, 3, 2);
        public override string CisloObjednavky => string.Empty;
        public override DateTime? DateTo => null;
        public override string DenObjednavky => string.Empty;
        public override string IcOdberatel => "87654321";
        public override string DicOdberatel => string.Empty;
        public override string IcDphOdberatel => string.Empty;
        public override string SpolecnostOdberatel => Data.PartnerName;
        public override string UtvarOdberatel => string.Empty;
        public override string JmenoOdberatel => string.Empty;
        public override string UliceOdberatel => "Side Street 2";
        public override string PscOdberatel => "60200";
        public override string MestoOdberatel => Data.PartnerCity;
        public override string ZemeOdberatel => string.Empty;
        public override string TelefonOdberatel => string.Empty;
        public override string MobilOdberatel => string.Empty;
        /// <summary>
        /// The as cast gives null instead of throwing if the value under the key is not a string.
        /// </summary>
        public override string JmenoVystavil => Context["UserFullName"] as string;
        /// <summary>
        /// The email passed in PdfAdditionalData to the constructor.
        /// </summary>
        public override string EmailVystavil => PdfAdditionalData.UserEmail;
        public override string Poznamka => Data.Note;
        protected override string FooterCreatedInLabel => GetLocalizedString("FooterCreatedInLabel");
        protected override bool CreateLinkToWeb => false;
        protected override string WebAddress => string.Empty;
        protected override string WebAddressWithHttp => string.Empty;
        public override bool IsStockItemChildPrintingAllowed => false;
        public override bool IsEmailOnInvoicePrinted => false;
        public override bool IsItemTemplateCodePrinted => false;
        public override bool IsDocumentItemNotePrinted => false;
        /// <summary>
        /// The one property of this class that follows DescriptionsPrinted.
        /// </summary>
        public override bool IsItemTemplateDescriptionPrinted => Data.DescriptionsPrinted;
        public override DocumentTypeEnum DocumentTypeParsed => Data.DocumentType;
        /// <summary>
        /// True exactly when Rounding has a value; the amount itself goes into the zero-rate price
        /// and TotalWithVat.
        /// </summary>
        public override bool IsDocumentWithRounding => Data.Rounding.HasValue;
        public override string BusinessPremises => string.Empty;
        public override string CashBoxStreet => string.Empty;
        public override string CashBoxZip => string.Empty;
        public override string CashBoxCity => string.Empty;
        protected override string CashBoxPhone => string.Empty;
        protected override string CashBoxMobilPhone => string.Empty;
        protected override string CashBoxEmail => string.Empty;
        public override string VarSymb => "20260042";
        public override string KonstSymb => "0308";
        public override string SpecificSymb => string.Empty;
        public override string CisloUctuPrefix => "123456789";
        public override string CisloUctuPostfix => "0100";
        protected override bool ExistCashRegister => false;
        public override string NazevPokladny => string.Empty;
        public override string BankaNazev => "Test Bank";
        public override string IBAN => string.Empty;
        public override string SWIFT => string.Empty;
        public override DateTime DatUskutecneni => DatVystav;
        /// <summary>
        /// Due fourteen days after issue; the taxable supply date equals the issue date.
        /// </summary>
        public override DateTime DatSplat => DatVystav.AddDays(14);
        public override string NazevKonPrij => string.Empty;
        public override string OddeleniKonPrij => string.Empty;
        public override string JmenoKonPrij => string.Empty;
        public override string UliceKonPrij => string.Empty;
        public override string PscKonPrij => string.Empty;
        public override string MestoKonPrij => string.Empty;
        public override string RezimEET => string.Empty;
        public override string DatumTrzby => string.Empty;
        public override string Provozovna => string.Empty;
        public override string Pokladna => string.Empty;
        public override string FIK => string.Empty;
        public override string BKP => string.Empty;
        public override string PKP => string.Empty;
        protected override string Doklad => string.Empty;
        protected override bool IsIEetDocument => false;
        /// <summary>
        /// Equals VatRates.Count, the list that GetDataForRecapitulation and GetVatRateItemValue
        /// index into.
        /// </summary>
        protected override int VatRateItemsCount => Data.VatRates.Count;
        public override bool IsInForeignCurrency => false;
        /// <summary>
        /// Settable auto-property, left null for this home-currency document.
        /// </summary>
        public override string ForeignCurrencyCode { get; set; }
        public override string ForeignCurrencySymbol => string.Empty;
        public override decimal? ExchangeRate => null;
        public override int? ExchangeRateQuantity => null;
        public override ReverseChargeType ReverseChargeType => ReverseChargeType.None;
        public override bool IsDocumentContainsAdvanceInvoiceReference => false;
        public override string InvoiceText => Data.Text;
        public override DateTime? TaxableSupplyDate => DatVystav;
        /// <summary>
        /// No QR code is requested on this invoice's PDF.
        /// </summary>
        public override bool IsQrCodeGeneratingEnabledForPdf => false;

        /// <summary>
        /// Each call builds a new table over the same Data, passing on position, offset and whether
        /// it is the first table.
        /// </summary>
        protected override PdfInvoiceItemTable GetAppropriateTable(float relativePositionY, int offset, bool firstTable = true) =>
            new TestItemTable(Data, relativePositionY, this, offset, firstTable, Language);

        /// <summary>
        /// Reports zero for every rate and no reverse charge.
        /// </summary>
        protected override void GetVatPrices(out decimal priceLow, out decimal priceHigh, out decimal priceThird, out decimal pricePdp, out bool bReverseCharge)
        {
            priceLow = priceHigh = priceThird = pricePdp = 0;
            bReverseCharge = false;
        }

        /// <summary>
        /// Formats with N in the current culture, which the tests set to invariant. Sort 0, the
        /// zero rate, prints only its price, with any rounding added, and leaves VAT and total
        /// empty. Other sorts print price, VAT and their sum; sort 1 of the default data gives
        /// 3,000.00, 630.00 and 3,630.00.
        /// </summary>
        public override void GetPricesByRateVat(VatSortTypeEnum vatSortType, out string sPrice, out string sPriceVat, out string sPriceVatSum)
        {
            int sort = (int)vatSortType;
            // ?? binds tighter than ?:, so Rounding ?? 0 is added only when sort is 0.
            sPrice = string.Format("{0:N}", Data.PriceOfRate(sort) + (sort == 0 ? Data.Rounding ?? 0 : 0));
            sPriceVat = sort == 0 ? string.Empty : string.Format("{0:N}", Data.VatOfRate(sort));
            sPriceVatSum = sort == 0 ? string.Empty : string.Format("{0:N}", Data.PriceOfRate(sort) + Data.VatOfRate(sort));
        }

        /// <summary>
        /// Maps a recapitulation index to its VatSort through VatRates; index 1 is sort 1, the 21%
        /// row.
        /// </summary>
        protected override void GetDataForRecapitulation(int index, out string sPrice, out string sPriceVat, out string sPriceVatSum) =>
            GetPricesByRateVat((VatSortTypeEnum)Data.VatRates[index].Item1, out sPrice, out sPriceVat, out sPriceVatSum);

        /// <summary>
        /// Printed rate for the same index, such as "21%" for index 1.
        /// </summary>
        protected override string GetVatRateItemValue(int index) => Data.VatRates[index].Item2;

        /// <summary>
        /// The DoNotSend status goes with the empty EET fields above.
        /// </summary>
        protected override DocumentEetStatusEnum GetDocumentEetStatus() => DocumentEetStatusEnum.DoNotSend;
    }

    /// <summary>
    /// The invoice of a seller who is not a VAT payer, filled like the VAT payer's.
    /// </summary>
    public class TestInvoiceNonPayer : PdfInvoiceNeplatce
    {
        /// <summary>
        /// Set before the PDF is built, as in TestInvoice.
        /// </summary>
        internal readonly TestDocumentData Data;

        public TestInvoiceNonPayer(TestDocumentData data)
            : base(new PdfAdditionalData { PaymentTypeName = "Cash", UserEmail = "issuer@example.test" }, TestDocumentData.Context(), LanguageTypeEnum.Czech)
        {
            Data = data;
            InitAndCreatePdf();
        }

        public override string CisloDokladu => Data.Number;
        public override string NazevFirmy => Data.CompanyName;
        public override string Ulice => "Main Street 1";
        public override string Number => string.Empty;
        public override string PSC => "11000";
        public override string Mesto => "Praha";
        public override string IC => "12345678";
        /// <summary>
        /// No VAT number here and, further down, no logo, stamp or taxable supply date, unlike the
        /// VAT payer's invoice.
        /// </summary>
        public override string DIC => string.Empty;
        public override string ICDPH => string.Empty;
        public override string Telefon => string.Empty;
        public override string Mobil => string.Empty;
        public override string Email => "office@example.test";
        public override string WWW => string.Empty;
        protected override ImageSupport Logo => null;
        protected override ImageSupport Stamp => null;
        protected override string CompanyRegister => string.Empty;
        public override DateTime DatVystav => new DateTime(2026, 3, 2);
        public override string CisloObjednavky => string.Empty;
        public override DateTime? DateTo => null;
        public override string DenObjednavky => string.Empty;
        public override string IcOdberatel => "87654321";
        public override string DicOdberatel => string.Empty;
        public override string IcDphOdberatel => string.Empty;
        public override string SpolecnostOdberatel => Data.PartnerName;
        public override string UtvarOdberatel => string.Empty;
        public override string JmenoOdberatel => string.Empty;
        public override string UliceOdberatel => "Side Street 2";
        public override string PscOdberatel => "60200";
        public override string MestoOdberatel => Data.PartnerCity;
        public override string ZemeOdberatel => string.Empty;
        public override string TelefonOdberatel => string.Empty;
        public override string MobilOdberatel => string.Empty;
        public override string JmenoVystavil => Context["UserFullName"] as string;
        public override string EmailVystavil => PdfAdditionalData.UserEmail;
        public override string Poznamka => Data.Note;
        protected override string FooterCreatedInLabel => GetLocalizedString("FooterCreatedInLabel");
        protected override bool CreateLinkToWeb => false;
        protected override string WebAddress => string.Empty;
        protected override string WebAddressWithHttp => string.Empty;
        public override bool IsStockItemChildPrintingAllowed => false;
        public override bool IsEmailOnInvoicePrinted => false;
        public override bool IsItemTemplateCodePrinted => false;
        public override bool IsDocumentItemNotePrinted => false;
        /// <summary>
        /// Descriptions stay off whatever DescriptionsPrinted says.
        /// </summary>
        public override bool IsItemTemplateDescriptionPrinted => false;
        public override DocumentTypeEnum DocumentTypeParsed => Data.DocumentType;
        public override bool IsDocumentWithRounding => Data.Rounding.HasValue;
        public override string BusinessPremises => string.Empty;
        public override string CashBoxStreet => string.Empty;
        public override string CashBoxZip => string.Empty;
        public override string CashBoxCity => string.Empty;
        protected override string CashBoxPhone => string.Empty;
        protected override string CashBoxMobilPhone => string.Empty;
        protected override string CashBoxEmail => string.Empty;
        public override string VarSymb => "20260042";
        public override string KonstSymb => "0308";
        public override string SpecificSymb => string.Empty;
        public override string CisloUctuPrefix => "123456789";
        public override string CisloUctuPostfix => "0100";
        protected override bool ExistCashRegister => false;
        public override string NazevPokladny => string.Empty;
        public override string BankaNazev => "Test Bank";
        public override string IBAN => string.Empty;
        public override string SWIFT => string.Empty;
        public override DateTime DatUskutecneni => DatVystav;
        public override DateTime DatSplat => DatVystav.AddDays(14);
        public override string NazevKonPrij => string.Empty;
        public override string OddeleniKonPrij => string.Empty;
        public override string JmenoKonPrij => string.Empty;
        public override string UliceKonPrij => string.Empty;
        public override string PscKonPrij => string.Empty;
        public override string MestoKonPrij => string.Empty;
        public override string RezimEET => string.Empty;
        public override string DatumTrzby => string.Empty;
        public override string Provozovna => string.Empty;
        public override string Pokladna => string.Empty;
        public override string FIK => string.Empty;
        public override string BKP => string.Empty;
        public override string PKP => string.Empty;
        protected override string Doklad => string.Empty;
        protected override bool IsIEetDocument => false;
        /// <summary>
        /// One recapitulation row, which GetDataForRecapitulation fills with the total of all
        /// items.
        /// </summary>
        protected override int VatRateItemsCount => 1;
        public override bool IsInForeignCurrency => false;
        public override string ForeignCurrencyCode { get; set; }
        public override string ForeignCurrencySymbol => string.Empty;
        public override decimal? ExchangeRate => null;
        public override int? ExchangeRateQuantity => null;
        public override ReverseChargeType ReverseChargeType => ReverseChargeType.None;
        public override bool IsDocumentContainsAdvanceInvoiceReference => false;
        public override string InvoiceText => Data.Text;
        public override DateTime? TaxableSupplyDate => null;
        public override bool IsQrCodeGeneratingEnabledForPdf => false;

        /// <summary>
        /// Builds the non-payer table over the same Data.
        /// </summary>
        protected override PdfInvoiceItemTable GetAppropriateTable(float relativePositionY, int offset, bool firstTable = true) =>
            new TestItemTableNonPayer(Data, relativePositionY, this, offset, firstTable, Language);

        protected override void GetVatPrices(out decimal priceLow, out decimal priceHigh, out decimal priceThird, out decimal pricePdp, out bool bReverseCharge)
        {
            priceLow = priceHigh = priceThird = pricePdp = 0;
            bReverseCharge = false;
        }

        /// <summary>
        /// Ignores the rate asked for and gives the price of all items together, 1,350.50 in the
        /// non-payer test, with VAT and total left empty.
        /// </summary>
        public override void GetPricesByRateVat(VatSortTypeEnum vatSortType, out string sPrice, out string sPriceVat, out string sPriceVatSum)
        {
            sPrice = string.Format("{0:N}", Data.Items.Sum(i => i.Price));
            sPriceVat = sPriceVatSum = string.Empty;
        }

        protected override void GetDataForRecapitulation(int index, out string sPrice, out string sPriceVat, out string sPriceVatSum) =>
            GetPricesByRateVat(VatSortTypeEnum.ZeroVatRate, out sPrice, out sPriceVat, out sPriceVatSum);

        /// <summary>
        /// Every index prints as the zero rate.
        /// </summary>
        protected override string GetVatRateItemValue(int index) => "0%";

        protected override DocumentEetStatusEnum GetDocumentEetStatus() => DocumentEetStatusEnum.DoNotSend;
    }

    /// <summary>
    /// Item table over the test document; the sums are set as the core's sum calculation sets
    /// them for a home-currency document without advances.
    /// </summary>
    public class TestItemTable : PdfInvoiceItemTable
    {
        /// <summary>
        /// The same data object the owning invoice holds, so every page's table reads the same
        /// items and sums.
        /// </summary>
        private readonly TestDocumentData data;

        public TestItemTable(TestDocumentData data, float relativePositionY, PdfInvoice document, int offset, bool firstTable, LanguageTypeEnum language)
            : base(relativePositionY, document, offset, firstTable, language)
        {
            this.data = data;
            // DocumentTypeParsed is get-only, so it can only be set here, copied from the owning
            // document.
            DocumentTypeParsed = document.DocumentTypeParsed;
            // Init runs only after data and document type are set, since the overrides it reaches
            // read them.
            Init(false);
        }

        public override DocumentTypeEnum DocumentTypeParsed { get; }
        protected override string InvoiceText => data.Text;
        protected override string DetailText => string.Empty;
        protected override string DetailTextInEnglish => string.Empty;
        protected override decimal InvoiceTotalPriceWithVat => data.TotalWithVat;
        protected override int InvoiceItemsCount => data.Items.Count;
        protected override bool HasAnyDocItemIncludedVat => false;
        protected override bool HasAnyDocItemDiscount => false;
        /// <summary>
        /// Looks up the printed rate by VatSort; a sort missing from VatRates prints as empty text.
        /// </summary>
        protected override string GetVatRateValueByDocItemVatRate(int vatRate) => data.VatRates.Find(r => r.Item1 == vatRate)?.Item2 ?? string.Empty;
        protected override PdfDocumentItem GetDocumentItem(int index) => data.Items[index];
        /// <summary>
        /// The Slovak sum hook does nothing for these documents.
        /// </summary>
        protected override void SetPdfInvoiceSumDataForSk(PdfInvoiceSumData sumData) { }
        /// <summary>
        /// Unit prices are taken as already without VAT, which agrees with HasAnyDocItemIncludedVat
        /// being false.
        /// </summary>
        protected override decimal CalculatePriceWithoutVatFromPriceWithVat(decimal documentItemUnitPrice, int documentItemVatRate) => documentItemUnitPrice;

        protected override void SetPdfInvoiceSumData(PdfInvoiceSumData sumData) => Fill(data, sumData);

        /// <summary>
        /// Fills the sum data from the items: price sum, VAT sum, rounding and total to pay, which
        /// is 4,000, 750, none and 4,750 for the default data. The sums of items are set equal to
        /// the not-liquidation sums. A sum object already marked as calculated is returned from at
        /// once, and the flag is set last, so filling the same object again changes nothing.
        /// </summary>
        internal static void Fill(TestDocumentData data, PdfInvoiceSumData sumData)
        {
            if (sumData.IsSuccessfullyCalculated)
                return;
            sumData.SumNotLiquidationPriceFromItems = data.Items.Sum(i => i.Price);
            sumData.SumNotLiquidationVatFromItems = data.Items.Sum(i => i.PriceVat);
            sumData.Rounding = data.Rounding;
            sumData.TotalToPay = data.TotalWithVat;
            sumData.SumOfItemsPrice = sumData.SumNotLiquidationPriceFromItems;
            sumData.SumOfItemsVat = sumData.SumNotLiquidationVatFromItems;
            sumData.IsSuccessfullyCalculated = true;
        }
    }

    /// <summary>
    /// Non-payer item table over the same data. It differs from TestItemTable in calling
    /// Init(true), printing no rate for any item and reusing TestItemTable.Fill for the sums.
    /// </summary>
    public class TestItemTableNonPayer : PdfInvoiceItemTableNeplatce
    {
        private readonly TestDocumentData data;

        public TestItemTableNonPayer(TestDocumentData data, float relativePositionY, PdfInvoice document, int offset, bool firstTable, LanguageTypeEnum language)
            : base(relativePositionY, document, offset, firstTable, language)
        {
            this.data = data;
            DocumentTypeParsed = document.DocumentTypeParsed;
            Init(true);
        }

        public override DocumentTypeEnum DocumentTypeParsed { get; }
        protected override string InvoiceText => data.Text;
        protected override string DetailText => string.Empty;
        protected override string DetailTextInEnglish => string.Empty;
        protected override decimal InvoiceTotalPriceWithVat => data.TotalWithVat;
        protected override int InvoiceItemsCount => data.Items.Count;
        protected override bool HasAnyDocItemIncludedVat => false;
        protected override bool HasAnyDocItemDiscount => false;
        protected override string GetVatRateValueByDocItemVatRate(int vatRate) => string.Empty;
        protected override PdfDocumentItem GetDocumentItem(int index) => data.Items[index];
        protected override void SetPdfInvoiceSumDataForSk(PdfInvoiceSumData sumData) { }
        protected override decimal CalculatePriceWithoutVatFromPriceWithVat(decimal documentItemUnitPrice, int documentItemVatRate) => documentItemUnitPrice;
        protected override void SetPdfInvoiceSumData(PdfInvoiceSumData sumData) => TestItemTable.Fill(data, sumData);
    }

    /// <summary>
    /// Bill of delivery filled as the core's bill-of-delivery export fills it.
    /// </summary>
    public class TestBillOfDelivery : PdfBillOfDelivery
    {
        /// <summary>
        /// Read by the overrides; set before the PDF is built.
        /// </summary>
        private readonly TestDocumentData data;

        public TestBillOfDelivery(TestDocumentData data)
            : base(new PdfAdditionalData(), TestDocumentData.Context(), LanguageTypeEnum.Czech)
        {
            this.data = data;
            InitAndCreatePdf();
        }

        protected override string InvoiceText => data.Text;
        /// <summary>
        /// Projects each item to text, quantity and unit only, so prices never reach the bill; a
        /// new list is built on each call.
        /// </summary>
        protected override List<PdfBillOfDeliveryItem> GetDocumentItems() =>
            data.Items.Select(i => new PdfBillOfDeliveryItem { Text = i.Text, Quantity = i.Quantity, Unit = i.Unit }).ToList();

        public override string CisloDokladu => data.Number;
        public override string NazevFirmy => data.CompanyName;
        public override string Ulice => "Main Street 1";
        public override string Number => string.Empty;
        public override string PSC => "11000";
        public override string Mesto => "Praha";
        public override string IC => "12345678";
        public override string DIC => "CZ12345678";
        public override string ICDPH => string.Empty;
        public override string Telefon => string.Empty;
        public override string Mobil => string.Empty;
        /// <summary>
        /// Neither the company email nor the issuer email is given on the bill.
        /// </summary>
        public override string Email => string.Empty;
        public override string WWW => string.Empty;
        protected override ImageSupport Logo => null;
        protected override ImageSupport Stamp => null;
        protected override string CompanyRegister => string.Empty;
        public override DateTime DatVystav => new DateTime(2026, 3, 2);
        public override string CisloObjednavky => string.Empty;
        public override DateTime? DateTo => null;
        public override string DenObjednavky => string.Empty;
        public override string IcOdberatel => "87654321";
        public override string DicOdberatel => string.Empty;
        public override string IcDphOdberatel => string.Empty;
        public override string SpolecnostOdberatel => data.PartnerName;
        public override string UtvarOdberatel => string.Empty;
        public override string JmenoOdberatel => string.Empty;
        public override string UliceOdberatel => "Side Street 2";
        public override string PscOdberatel => "60200";
        public override string MestoOdberatel => data.PartnerCity;
        public override string ZemeOdberatel => string.Empty;
        public override string TelefonOdberatel => string.Empty;
        public override string MobilOdberatel => string.Empty;
        public override string JmenoVystavil => Context["UserFullName"] as string;
        public override string EmailVystavil => string.Empty;
        public override string Poznamka => data.Note;
        protected override string FooterCreatedInLabel => GetLocalizedString("FooterCreatedInLabel");
        protected override bool CreateLinkToWeb => false;
        protected override string WebAddress => string.Empty;
        protected override string WebAddressWithHttp => string.Empty;
        public override bool IsStockItemChildPrintingAllowed => false;
        public override bool IsEmailOnInvoicePrinted => false;
        public override bool IsItemTemplateCodePrinted => false;
        public override bool IsDocumentItemNotePrinted => false;
        public override bool IsItemTemplateDescriptionPrinted => false;
        /// <summary>
        /// Settable auto-property left at false.
        /// </summary>
        protected override bool AddRowToCustomerSection { get; set; }
        public override DocumentTypeEnum DocumentTypeParsed => data.DocumentType;
    }

    /// <summary>Cash count of one currency as a cash box hands it to the report.</summary>
    public class TestMeansOfPaymentReport : Velsara.Common.Models.Reports.MeansOfPaymentReportBase
    {
        /// <summary>
        /// Fixed company and cash box values for the report header.
        /// </summary>
        private class Header : Velsara.Common.Interfaces.IReportHeaderData
        {
            public string CompanyName => "Supplier Works";
            public string IdentificationNumber => "12345678";
            public string CashBoxName => "Main";
            public string StreetWithNumber => "Long 1";
            public string City => "Brno";
            public string BusinessPremises => "Shop";
            public string CashBoxDescription => string.Empty;
        }

        /// <summary>
        /// Uses the invariant culture and starts with an empty row list, to which the test adds
        /// rows before creating the PDF.
        /// </summary>
        public TestMeansOfPaymentReport() : base(new Header(), System.Globalization.CultureInfo.InvariantCulture)
        {
            CurrencyCode = "CZK";
            CurrencyShortcut = "CZK";
            MeanOfPaymentPrintDataList = new List<Velsara.Common.Models.Reports.MeanOfPaymentPrintData>();
        }
    }
}
