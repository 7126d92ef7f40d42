/*
 * Builds the raw byte stream for printing a document on a fixed-width text printer. It joins a
 * header, an item and a footer section, and each section is made of small builders that send text,
 * bold switches and line feeds through the shared Printer. Column alignment everywhere is worked
 * out from Printer.NumberOfCharsPrintedOnRow, and the item block measures all items before it
 * writes any row. Derived managers shape the output by overriding the virtual section hooks, many
 * of which return nothing here. Several builders write back into the document (its name, item
 * visibility flags, kit quantities), and item rows pass through the Printer's internal item string
 * buffer, which is cleared after each row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using Velsara.Print.Constants;
using Velsara.Print.DataTypes;
using Velsara.Print.Extensions;
using Velsara.Print.Models;
using Velsara.Print.Models.Documents;
using Velsara.Print.Models.Interfaces;
using Velsara.Print.Resources;
using Velsara.Print.TextFormatting.Tables;
using Velsara.Print.TextFormatting.Tables.DataModels;
using Velsara.Print.TextFormatting.Tables.Constants;

namespace Velsara.Print.Managers
{
    /// <summary>
    /// Base document print manager.
    /// </summary>
    public abstract class DocumentPrintManager<TDataContainer> : BasePrintManager<TDataContainer> where TDataContainer : PrintableDocument
    {
        /// <summary>
        /// Data generator
        /// </summary>
        protected readonly PrintableTablePrintDataGenerator DataGenerator;

        /// <summary>
        /// Backing field for the lazily created RegistrationNumberPrintManager; it stays null until
        /// that property is first read.
        /// </summary>
        private RegistrationNumberPrintManager<TDataContainer> registrationNumberPrintManager;

        /// <summary>
        /// Registration number print manager.
        /// </summary>
        protected RegistrationNumberPrintManager<TDataContainer> RegistrationNumberPrintManager
        {
            get
            {
                // The helper is created on the first read, initialised with this manager's report
                // culture and locale, and given the Printer assigned at that moment. Later reads
                // return the same instance, still holding that Printer.
                if (this.registrationNumberPrintManager == null)
                {
                    this.registrationNumberPrintManager = new RegistrationNumberPrintManager<TDataContainer>();
                    this.registrationNumberPrintManager.Init(this.ReceiptReportCultureInfo, this.StwApplicationLocaleEnum);
                    this.registrationNumberPrintManager.Printer = this.Printer;
                }

                return this.registrationNumberPrintManager;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dataGenerator"></param>
        protected DocumentPrintManager(PrintableTablePrintDataGenerator dataGenerator)
        {
            // Kept for the table sections (recapitulation, reverse charge, exchange rate). Each of
            // them calls Initialize with the current Printer before generating its table.
            this.DataGenerator = dataGenerator;
        }

        /// <inheritdoc />
        public override IEnumerable<byte> GetPrintableData(TDataContainer document)
        {
            // The sections are joined in a fixed order. Printer initialisation bytes come first
            // because GetHeaderSection starts with them, and the cut and cash drawer commands come
            // last because GetFooterSection ends with them. The result is a fully built
            // List<byte>, not a lazy sequence.
            var printData = new List<byte>();
            printData.AddRange(this.GetHeaderSection(document));
            printData.AddRange(this.GetItemsSection(document));
            printData.AddRange(this.GetFooterSection(document));
            return printData;
        }

        /// <summary>
        /// Returns printable data for header section.
        /// </summary>
        protected virtual IEnumerable<byte> GetHeaderSection(TDataContainer document)
        {
            var printData = new List<byte>();
            // The init and character-set commands go ahead of any text, so every later byte is
            // sent after them.
            printData.AddRange(this.GetPrinterInitialization());

            // Header builders run in print order. Number order, due, tax and registration dates,
            // symbols and final customer return Enumerable.Empty in this class and add output only
            // when a derived manager overrides them.
            printData.AddRange(this.GetHeadLineWithDocumentNameAndDocumentNumber(document));
            printData.AddRange(this.GetNumberOrder(document));
            printData.AddRange(this.GetDateData(document));
            printData.AddRange(this.GetDateDueData(document));
            printData.AddRange(this.GetDateTaxData(document));
            printData.AddRange(this.GetDateRegistrationData(document));
            printData.AddRange(this.GetIssuedByUserData(document));
            printData.AddRange(this.GetSymbolsAndReceivedOrderInfoData(document));
            // The company text, supplier block and partner block each end with their own line
            // feeds, so no separators are inserted between them here.
            printData.AddRange(this.GetCompanyTextData(document));
            printData.AddRange(this.GetCompanyInfo(document));
            printData.AddRange(this.GetBusinessPartnerInfo(document));
            printData.AddRange(this.GetFinalCustomer(document));
            printData.AddRange(this.GetDocumentText(document));

            return printData;
        }

        /// <summary>
        /// Returns printable data for items section.
        /// </summary>
        protected virtual IEnumerable<byte> GetItemsSection(TDataContainer document)
        {
            var printData = new List<byte>();

            // Item rows come first, then rounding and the bold total, then a separator line from
            // PrintLineAndLineFeed before payment, note and recapitulation.
            printData.AddRange(this.GetDocumentItemInfos(document));
            printData.AddRange(this.GetRoundingData(document));
            printData.AddRange(this.GetTotalPriceData(document));
            printData.AddRange(this.PrintLineAndLineFeed());
            printData.AddRange(this.GetPaymentMethodsFullVersionData(document));
            printData.AddRange(this.GetNoteData(document));
            printData.AddRange(this.GetRecapitulationData(document));
            // This hook is called without the document.
            printData.AddRange(this.GetQuantificationVatInfoData());

            // The exchange-rate table is requested only for foreign-currency documents, and
            // GetExchangeRateAndExchangeRateQuantityData itself prints nothing when the rate is
            // missing.
            if (document.IsDocumentInForeignCurrency)
            {
                printData.AddRange(this.GetExchangeRateAndExchangeRateQuantityData(document));
            }

            // The issuer appears a second time here in expanded form, below the items, after the
            // one-line issuer in the header.
            printData.AddRange(this.GetIssuedByUserExpandedData(document));
            printData.AddRange(this.GetTakeOverData(document));

            return printData;
        }

        /// <summary>
        /// Returns printable data for footer section.
        /// </summary>
        protected virtual IEnumerable<byte> GetFooterSection(TDataContainer document)
        {
            var printData = new List<byte>();

            // The reverse-charge builder is private and not overridable. It prints only when the
            // document allows it and implements IPrintableDocumentReverseChargeSupport with
            // reverse charge set.
            printData.AddRange(this.GetReverseChargeData(document));
            // By default the payment, bank, cash register, notice and signature hooks return
            // nothing; only the register and footer builders print company texts.
            printData.AddRange(this.GetPaymentMethodShortVersionData(document));
            printData.AddRange(this.GetBankAccountData(document));
            printData.AddRange(this.GetCashRegisterData(document));
            printData.AddRange(this.GetRegisterData(document));
            printData.AddRange(this.GetNoticeData(document));
            printData.AddRange(this.GetFooterData(document));
            printData.AddRange(this.GetCashierSignatureData());
            
            // Extra feeds configured on the printer are sent after all content and before the cut
            // and drawer commands. A count of zero or less adds none because the loop condition
            // fails at once.
            for (var lineFeedCounter = 0; lineFeedCounter < this.Printer.NumberOfAppendedLines; lineFeedCounter++)
            {
                printData.AddRange(this.Printer.LineFeed);
            }

            // The cut is sent before the drawer command, and each is sent only when its printer
            // flag is set.
            if (this.Printer.IsPaperCut)
            {
                printData.AddRange(this.Printer.CutPaper);
            }

            if (this.Printer.IsCashDrawerOpened)
            {
                printData.AddRange(this.Printer.OpenCashDrawer);
            }

            return printData;
        }

        /// <summary>
        /// Is VatPayer Print Version
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        protected static bool IsVatPayerPrintVersion(TDataContainer document)
        {
            // The VAT-payer layout is used when the company is a VAT payer or at least one item's
            // VatRate passes NotIn(VatRateTypeEnum.None). This choice switches the caption, the
            // header VAT column, the item VAT column and the recapitulation table. With an empty
            // item list, only the company flag counts.
            return document.Company.IsVatPayer || document.Items.Any(x => x.VatRate.NotIn(VatRateTypeEnum.None));
        }

        /// <summary>
        /// Returns bytes for default printer initialization.
        /// </summary>
        protected IEnumerable<byte> GetPrinterInitialization()
        {
            var printerData = new List<byte>();
            printerData.AddRange(this.Printer.PrinterInit);
            printerData.AddRange(this.Printer.CharSet);
            return printerData;
        }

        /// <summary>
        /// Returns printable data for headline with document name and document number.
        /// </summary>
        protected IEnumerable<byte> GetHeadLineWithDocumentNameAndDocumentNumber(TDataContainer document)
        {
            var printData = new List<byte>();
            // The resolved name is stored back on the document, so later reads of DocumentName see
            // the localized or overridden heading.
            document.DocumentName = GetDocumentName(document);
            // A null or empty document number counts as length zero.
            var documentNumberLength = string.IsNullOrEmpty(document.DocumentNumber) ? 0 : document.DocumentNumber.Length;
            // Name and number share a row only if the name, one blank and the number fit in the
            // row width. Example: a 32-char row, a 20-char name and a 12-char number need 33
            // characters, so the name and the number print on separate lines.
            var isDocumentNameFullLength = this.Printer.NumberOfCharsPrintedOnRow < document.DocumentName.Length + 1 + documentNumberLength;

            // The heading starts with a line feed, is printed in bold, and has bold turned off
            // before the closing line feed.
            printData.AddRange(this.Printer.LineFeed);
            printData.AddRange(this.Printer.BoldOn);

            if (isDocumentNameFullLength)
            {
                printData.AddRange(this.Printer.FormatLongString(document.DocumentName, false));
                printData.AddRange(this.Printer.LineFeed);
                printData.AddRange(this.Printer.FormatLongString(document.DocumentNumber, false));
            }
            else
            {
                // In the short case the name and number are joined by a single blank on one bold
                // line.
                printData.AddRange(this.Printer.FormatLongString(document.DocumentName + this.Printer.BlankSpace(1, ' ') + document.DocumentNumber, false));
            }

            printData.AddRange(this.Printer.BoldOff);
            printData.AddRange(this.Printer.LineFeed);

            return printData;
        }

        /// <summary>
        /// Returns document name.
        /// </summary>
        protected virtual string GetDocumentName(TDataContainer document)
        {
            // The default heading is the localized DocumentNumber string; overriding this changes
            // only the heading text.
            return this.GetLocalizedString(LocalizedStringIdentifierConstants.DocumentNumber);
        }        

        /// <summary>
        /// Returns tax date for document.
        /// </summary>
        protected virtual DateTimeOffset GetDateTax(TDataContainer document)
        {
            // Defaults to the document's own date.
            return document.Date;
        }

        /// <summary>
        /// Returns printable data for number order.
        /// </summary>
        protected virtual IEnumerable<byte> GetNumberOrder(TDataContainer document)
        {
            return Enumerable.Empty<byte>();
        }

        /// <summary>
        /// Returns printable data for date.
        /// </summary>
        protected virtual IEnumerable<byte> GetDateData(TDataContainer document)
        {
            var printData = new List<byte>();

            // A time of exactly midnight is treated as having no time part, so only the date
            // prints.
            if (document.Date.TimeOfDay.Equals(TimeSpan.Zero))
            {
                printData.AddRange(
                    this.Printer.GetBytes(this.GetDateString(this.GetLocalizedString(LocalizedStringIdentifierConstants.Date), document.Date, false)));
            }
            else if (this.Printer.NumberOfCharsPrintedOnRow < PrinterNumberOfChars.NumberOfChars36.GetHashCode())
            {
                // For rows narrower than the width given by the GetHashCode of
                // PrinterNumberOfChars.NumberOfChars36, the date and the creation time go on two
                // lines, and the time gets its own localized caption.
                printData.AddRange(
                    this.Printer.GetBytes(this.GetDateString(this.GetLocalizedString(LocalizedStringIdentifierConstants.Date), document.Date, false)));
                printData.AddRange(this.Printer.LineFeed);
                printData.AddRange(
                    this.Printer.GetBytes(
                    this.GetLocalizedString(LocalizedStringIdentifierConstants.CreationTime) + this.Printer.BlankSpace(1, ' ')
                    + ConvertTimeAsPrintableString(document.Date)));
            }
            else
            {
                // On wider rows the date and time print on one line through GetDateString with
                // useTime set to true.
                printData.AddRange(
                    this.Printer.GetBytes(this.GetDateString(this.GetLocalizedString(LocalizedStringIdentifierConstants.Date), document.Date, true)));
            }

            // All three branches share this closing line feed.
            printData.AddRange(this.Printer.LineFeed);

            return printData;
        }

        /// <summary>
        /// Returns printable data for tax date.
        /// </summary>
        protected virtual IEnumerable<byte> GetDateTaxData(TDataContainer document)
        {
            return Enumerable.Empty<byte>();
        }

        /// <summary>
        /// Returns printable data for date due.
        /// </summary>
        protected virtual IEnumerable<byte> GetDateDueData(TDataContainer document)
        {
            return Enumerable.Empty<byte>();
        }

        /// <summary>
        /// Returns printable data for date registration.
        /// </summary>
        protected virtual IEnumerable<byte> GetDateRegistrationData(TDataContainer document)
        {
            return Enumerable.Empty<byte>();
        }

        /// <summary>
        /// Returns printable data for issuerd by user.
        /// </summary>
        protected virtual IEnumerable<byte> GetIssuedByUserData(TDataContainer document)
        {
            var printData = new List<byte>();

            // With no issuer (null, empty or whitespace), neither the issuer line nor the
            // user-name line prints.
            if (document.Issuer.IsNullOrWhiteSpace())
            {
                return printData;
            }

            // The localized Issuer string acts as a format template, and string.Format places the
            // issuer name into it.
            printData.AddRange(this.Printer.FormatLongString(string.Format(this.GetLocalizedString(LocalizedStringIdentifierConstants.Issuer), document.Issuer), false));
            printData.AddRange(this.Printer.LineFeed);

            // IssuerUserName gets its own line only when IsEmailOnInvoicePrinted is set.
            if (document.IsEmailOnInvoicePrinted)
            {
                printData.AddRange(this.Printer.FormatLongString(document.IssuerUserName, false));
                printData.AddRange(this.Printer.LineFeed);
            }

            return printData;
        }

        /// <summary>
        /// Returns printable data for symbols and received order info.
        /// </summary>
        protected virtual IEnumerable<byte> GetSymbolsAndReceivedOrderInfoData(TDataContainer document)
        {
            return Enumerable.Empty<byte>();
        }

        /// <summary>
        /// Is company is not vat payer print allowed.
        /// </summary>
        protected virtual bool IsCompanyIsNotVatPayerPrintAllowed()
        {
            // Hook read by GetRecapitulationData. When it returns false, non-VAT-payer documents
            // print no notice where the recapitulation table would be.
            return true;
        }

        /// <summary>
        /// Returns company text.
        /// </summary>
        protected IEnumerable<byte> GetCompanyTextData(TDataContainer document)
        {
            var companyText = new List<byte>();

            // Null or empty company text adds nothing. Otherwise the text is followed by an empty
            // line.
            if (string.IsNullOrEmpty(document.Company.Text))
            {
                return companyText;
            }

            companyText.AddRange(this.Printer.FormatLongString(document.Company.Text, false));
            companyText.AddRange(this.Printer.LineFeed);
            companyText.AddRange(this.Printer.LineFeed);

            return companyText;
        }

        /// <summary>
        /// Returns printable data for company info.
        /// </summary>
        protected IEnumerable<byte> GetCompanyInfo(TDataContainer document)
        {
            var printData = new List<byte>();

            // The whole supplier block, address and contacts included, depends on a company name
            // being present.
            if (!string.IsNullOrEmpty(document.Company.Name))
            {
                printData.AddRange(this.Printer.LineFeed);
                printData.AddRange(this.Printer.GetBytes(this.GetLocalizedString(LocalizedStringIdentifierConstants.PrintSupplier)));
                printData.AddRange(this.Printer.LineFeed);
                printData.AddRange(this.Printer.BoldOn);
                printData.AddRange(this.Printer.FormatLongString(document.Company.Name, false));
                printData.AddRange(this.Printer.BoldOff);
                printData.AddRange(this.Printer.LineFeed);

                // The identification numbers follow the bold name directly;
                // GetIdentificationAndTaxIdentificationData decides how missing numbers appear.
                printData.AddRange(this.GetIdentificationAndTaxIdentificationData(document.Company.TaxIdentificationNumber, document.Company.IdentificationNumber));

                if (!string.IsNullOrEmpty(document.Company.Street))
                {
                    // Street and house number share one line, and an empty number leaves a
                    // trailing blank.
                    printData.AddRange(this.Printer.FormatLongString(document.Company.Street + this.Printer.BlankSpace(1, ' ') + document.Company.Number, false));
                    printData.AddRange(this.Printer.LineFeed);
                }

                // Either postal code or city is enough to print the line, and the blank between
                // them is kept even when one side is empty.
                if (!string.IsNullOrEmpty(document.Company.Zip) || !string.IsNullOrEmpty(document.Company.City))
                {
                    printData.AddRange(this.Printer.FormatLongString(document.Company.Zip + this.Printer.BlankSpace(1, ' ') + document.Company.City, false));
                    printData.AddRange(this.Printer.LineFeed);
                }

                // Each contact line prints only when set. Phone, mobile and fax get a localized
                // caption and one blank, while e-mail and web print bare.
                if (!string.IsNullOrEmpty(document.Company.Phone))
                {
                    printData.AddRange(
                        this.Printer.FormatLongString(
                            this.GetLocalizedString(LocalizedStringIdentifierConstants.PrintSupplierPhone) + this.Printer.BlankSpace(1, ' ')
                            + document.Company.Phone, false));
                    printData.AddRange(this.Printer.LineFeed);
                }

                if (!string.IsNullOrEmpty(document.Company.MobilePhone))
                {
                    printData.AddRange(
                        this.Printer.FormatLongString(
                            this.GetLocalizedString(LocalizedStringIdentifierConstants.PrintSupplierMobile) + this.Printer.BlankSpace(1, ' ')
                            + document.Company.MobilePhone, false));
                    printData.AddRange(this.Printer.LineFeed);
                }

                if (!string.IsNullOrEmpty(document.Company.Fax))
                {
                    printData.AddRange(
                        this.Printer.FormatLongString(
                            this.GetLocalizedString(LocalizedStringIdentifierConstants.PrintSupplierFax) + this.Printer.BlankSpace(1, ' ')
                            + document.Company.Fax, false));
                    printData.AddRange(this.Printer.LineFeed);
                }

                if (!string.IsNullOrEmpty(document.Company.Email))
                {
                    printData.AddRange(this.Printer.FormatLongString(document.Company.Email, false));
                    printData.AddRange(this.Printer.LineFeed);
                }

                if (!string.IsNullOrEmpty(document.Company.Web))
                {
                    printData.AddRange(this.Printer.FormatLongString(document.Company.Web, false));
                    printData.AddRange(this.Printer.LineFeed);
                }

                // The premises block, with its cash box contact lines, prints only when
                // BusinessPremises is set, and it starts with an empty line.
                if (!string.IsNullOrEmpty(document.Company.BusinessPremises))
                {
                    printData.AddRange(this.Printer.LineFeed);
                    printData.AddRange(this.Printer.GetBytes(this.GetLocalizedString(LocalizedStringIdentifierConstants.PrintSupplierBusinessPremises)));
                    printData.AddRange(this.Printer.LineFeed);
                    printData.AddRange(this.Printer.FormatLongString(document.Company.BusinessPremises, false));
                    printData.AddRange(this.Printer.LineFeed);

                    if (!string.IsNullOrEmpty(document.Company.CashBoxStreet))
                    {
                        printData.AddRange(this.Printer.FormatLongString(document.Company.CashBoxStreet, false));
                        printData.AddRange(this.Printer.LineFeed);
                    }

                    // The cash box postal code and city are joined conditionally, unlike the
                    // supplier address, so a missing postal code leaves no leading blank. Postal
                    // code P with city C gives "P C", and city C alone gives "C".
                    var cashBoxCityZip = string.Empty;

                    if (!string.IsNullOrEmpty(document.Company.CashBoxZip))
                    {
                        cashBoxCityZip += document.Company.CashBoxZip + this.Printer.BlankSpace(1, ' ');
                    }

                    if (!string.IsNullOrEmpty(document.Company.CashBoxCity))
                    {
                        cashBoxCityZip += document.Company.CashBoxCity;
                    }

                    if (!string.IsNullOrEmpty(cashBoxCityZip))
                    {
                        printData.AddRange(this.Printer.FormatLongString(cashBoxCityZip, false));
                        printData.AddRange(this.Printer.LineFeed);
                    }

                    if (!string.IsNullOrEmpty(document.Company.CashBoxPhone))
                    {
                        printData.AddRange(
                            this.Printer.FormatLongString(
                                this.GetLocalizedString(LocalizedStringIdentifierConstants.PrintSupplierPhone) + this.Printer.BlankSpace(1, ' ')
                                + document.Company.CashBoxPhone, false));
                        printData.AddRange(this.Printer.LineFeed);
                    }

                    if (!string.IsNullOrEmpty(document.Company.CashBoxMobilPhone))
                    {
                        printData.AddRange(
                            this.Printer.FormatLongString(
                                this.GetLocalizedString(LocalizedStringIdentifierConstants.PrintSupplierMobile) + this.Printer.BlankSpace(1, ' ')
                                + document.Company.CashBoxMobilPhone, false));
                        printData.AddRange(this.Printer.LineFeed);
                    }

                    if (!string.IsNullOrEmpty(document.Company.CashBoxEmail))
                    {
                        printData.AddRange(this.Printer.FormatLongString(document.Company.CashBoxEmail, false));
                        printData.AddRange(this.Printer.LineFeed);
                    }
                }

                // Empty line closing the supplier block.
                printData.AddRange(this.Printer.LineFeed);
            }

            return printData;
        }

        /// <summary>
        /// Returns printable data for business partner info.
        /// </summary>
        protected IEnumerable<byte> GetBusinessPartnerInfo(TDataContainer document)
        {
            var printData = new List<byte>();

            // The partner caption prints even when every partner field is empty.
            printData.AddRange(this.Printer.GetBytes(this.GetLocalizedString(LocalizedStringIdentifierConstants.PrintBusinessPartner)));
            printData.AddRange(this.Printer.LineFeed);

            // The partner's company name is bold, matching the supplier name.
            if (!string.IsNullOrEmpty(document.CompanyName))
            {
                printData.AddRange(this.Printer.BoldOn);
                printData.AddRange(this.Printer.FormatLongString(document.CompanyName, false));
                printData.AddRange(this.Printer.BoldOff);
                printData.AddRange(this.Printer.LineFeed);
            }

            // Uses the same two-line identification layout as the supplier block, fed with the
            // document's own numbers.
            printData.AddRange(this.GetIdentificationAndTaxIdentificationData(document.TaxIdentificationNumber, document.IdentificationNumber));

            if (!string.IsNullOrEmpty(document.Division))
            {
                // Division is sent through GetBytes directly rather than FormatLongString, unlike
                // the other partner fields.
                printData.AddRange(this.Printer.GetBytes(document.Division));
                printData.AddRange(this.Printer.LineFeed);
            }

            if (!string.IsNullOrEmpty(document.Name))
            {
                printData.AddRange(this.Printer.FormatLongString(document.Name, false));
                printData.AddRange(this.Printer.LineFeed);
            }

            if (!string.IsNullOrEmpty(document.Street))
            {
                printData.AddRange(this.Printer.FormatLongString(document.Street, false));
                printData.AddRange(this.Printer.LineFeed);
            }

            if (!string.IsNullOrEmpty(document.Zip) || !string.IsNullOrEmpty(document.City))
            {
                // Postal code and city share a line with one blank between them, printed when
                // either is set.
                printData.AddRange(this.Printer.FormatLongString(document.Zip + this.Printer.BlankSpace(1, ' ') + document.City, false));
                printData.AddRange(this.Printer.LineFeed);
            }

            printData.AddRange(this.Printer.LineFeed);

            return printData;
        }

        /// <summary>
        /// Returns printable data for final customer.
        /// </summary>
        protected virtual IEnumerable<byte> GetFinalCustomer(TDataContainer document)
        {
            return Enumerable.Empty<byte>();
        }

        /// <summary>
        /// Returns printable data for document text.
        /// </summary>
        protected virtual IEnumerable<byte> GetDocumentText(TDataContainer document)
        {
            var printData = new List<byte>();

            // Whitespace-only document text counts as empty here, while the company text check
            // rejects only null or empty.
            if (!string.IsNullOrWhiteSpace(document.DocumentText))
            {
                printData.AddRange(this.Printer.FormatLongString(document.DocumentText, false));
                printData.AddRange(this.Printer.LineFeed);
                printData.AddRange(this.Printer.LineFeed);
            }

            return printData;
        }

        /// <summary>
        /// Returns printable data for document item caption.
        /// </summary>
        protected virtual IEnumerable<byte> GetDocumentItemCaptionData(TDataContainer document)
        {
            var printData = new List<byte>();

            // Goods caption in bold on the left, with the totals caption right-aligned on the same
            // row.
            printData.AddRange(this.Printer.BoldOn);

            var goodsText = this.GetLocalizedString(LocalizedStringIdentifierConstants.Goods);
            printData.AddRange(this.Printer.GetBytes(goodsText));
            printData.AddRange(this.Printer.BoldOff);

            // The right caption depends on IsVatPayerPrintVersion: the with-VAT total for the
            // VAT-payer layout, the total without VAT otherwise. Blanks equal the row width minus
            // both caption lengths. Example: a 32-char row, a 5-char goods caption and a 14-char
            // right caption give 13 blanks.
            if (IsVatPayerPrintVersion(document))
            {
                printData.AddRange(this.Printer.GetBytes(this.Printer.BlankSpace(this.Printer.NumberOfCharsPrintedOnRow - goodsText.Length - this.GetLocalizedString(LocalizedStringIdentifierConstants.TotalInCZKWithVat).Length, ' ') + this.GetLocalizedString(LocalizedStringIdentifierConstants.TotalInCZKWithVat)));
            }
            else
            {
                printData.AddRange(this.Printer.GetBytes(this.Printer.BlankSpace(this.Printer.NumberOfCharsPrintedOnRow - goodsText.Length - this.GetLocalizedString(LocalizedStringIdentifierConstants.TotalPriceWithoutVat).Length, ' ') + this.GetLocalizedString(LocalizedStringIdentifierConstants.TotalPriceWithoutVat)));
            }

            printData.AddRange(this.Printer.LineFeed);

            return printData;
        }

        /// <summary>
        /// Returns printable data for identification and tax identification number.
        /// </summary>
        protected virtual IEnumerable<byte> GetIdentificationAndTaxIdentificationData(string taxIdentificationNumber, string identificationNumber)
        {
            var printData = new List<byte>();

            // Nothing prints only when both numbers are null or empty.
            if (identificationNumber.IsNullOrEmpty() && taxIdentificationNumber.IsNullOrEmpty())
            {
                return printData;
            }

            // Once either number is set, the identification line always prints. With only a tax
            // number, it shows the caption and a blank followed by nothing.
            var icoInfo = this.GetLocalizedString(LocalizedStringIdentifierConstants.PrintIdentificationNumber) + this.Printer.BlankSpace(1, ' ')
                          + identificationNumber;
            // Without a tax number this string is empty, yet a line feed still follows it, leaving
            // an empty line.
            var dicInfo = taxIdentificationNumber.IsNullOrEmpty()
                ? string.Empty
                : this.GetLocalizedString(LocalizedStringIdentifierConstants.PrintBusinessPartnerTaxIdentificationNumber)
                  + this.Printer.BlankSpace(1, ' ') + taxIdentificationNumber;

            printData.AddRange(this.Printer.GetBytes(icoInfo));
            printData.AddRange(this.Printer.LineFeed);

            printData.AddRange(this.Printer.GetBytes(dicInfo));
            printData.AddRange(this.Printer.LineFeed);

            return printData;
        }

        /// <summary>
        /// Returns the caption, one blank, then either the date alone or the date with time, using
        /// the base class converters.
        /// </summary>
        private string GetDateString(string dateCaption, DateTimeOffset dateTimeOffset, bool useTime)
        {
            if (!useTime)
            {
                return dateCaption + this.Printer.BlankSpace(1, ' ') + ConvertDateAsPrintableString(dateTimeOffset);
            }

            return dateCaption + this.Printer.BlankSpace(1, ' ') + ConvertDateTimeAsPrintableString(dateTimeOffset);
        }

        /// <summary>
        /// Returns printable data for document item infos.
        /// </summary>
        protected virtual IEnumerable<byte> GetDocumentItemInfos(TDataContainer document)
        {
            // Item block order: caption row, column header row, separator line, then the item
            // rows.
            var printData = new List<byte>();
            printData.AddRange(this.GetDocumentItemCaptionData(document));
            printData.AddRange(this.GetDocumentItemHeaderData(document));
            printData.AddRange(this.PrintLineAndLineFeed());
            printData.AddRange(this.GetDocumentItemsData(document));
            return printData;
        }

        /// <summary>
        /// Returns printable data for document item header.
        /// </summary>
        protected virtual IEnumerable<byte> GetDocumentItemHeaderData(TDataContainer document)
        {
            var printData = new List<byte>();
            // The header mirrors each item's second row: quantity, the PrintX resource string,
            // unit price, the VAT caption (VAT-payer layout only, otherwise empty), and the
            // discount caption when any item has a nonzero discount.
            var header = this.GetLocalizedString(LocalizedStringIdentifierConstants.Quantity) + this.Printer.BlankSpace(1, ' ')
                         + Strings.PrintX + this.Printer.BlankSpace(1, ' ')
                         + this.GetLocalizedString(LocalizedStringIdentifierConstants.Price) + this.Printer.BlankSpace(1, ' ')
                         + (IsVatPayerPrintVersion(document) ? this.GetLocalizedString(LocalizedStringIdentifierConstants.PrintVatWithPercentage) : string.Empty);

            if (this.HasDocumentSomeDiscount(document))
            {
                header = header + this.Printer.BlankSpace(1, ' ') + this.GetLocalizedString(LocalizedStringIdentifierConstants.Discount);
            }

            printData.AddRange(this.Printer.GetBytes(header));
            printData.AddRange(this.Printer.LineFeed);
            return printData;
        }

        /// <summary>
        /// Returns printable data for document items.
        /// </summary>
        protected virtual IEnumerable<byte> GetDocumentItemsData(TDataContainer document)
        {
            var printData = new List<byte>();

            // Maps each VAT rate to its localized short name for the item rows. A rate missing
            // from the map prints an empty VAT cell.
            var vatRateMap = new Dictionary<VatRateTypeEnum, string>
            {
                { VatRateTypeEnum.High, this.GetLocalizedString(LocalizedStringIdentifierConstants.NameForHighVatRateItem)},
                { VatRateTypeEnum.Low, this.GetLocalizedString(LocalizedStringIdentifierConstants.NameForLowVatRateItem)},
                { VatRateTypeEnum.Third, this.GetLocalizedString(LocalizedStringIdentifierConstants.NameForThirdVatRateItem)},
                { VatRateTypeEnum.None, this.GetLocalizedString(LocalizedStringIdentifierConstants.NameForZeroVatRateItem)}
            };

            // Parallel arrays indexed like document.Items hold each item's formatted cells, so
            // column widths can be measured across all items before any row is written.
            var itemTextArray = new string[document.Items.Count];
            var quantityWithUnitArray = new string[document.Items.Count];
            var unitOfMeasurementArray = new string[document.Items.Count];
            var unitPriceArray = new string[document.Items.Count];
            var vatRateArray = new string[document.Items.Count];
            var priceWithVatArray = new string[document.Items.Count];
            var discountArray = new string[document.Items.Count];
            // Marks kit sub-items (IsCompletOrSuiteItem). These print without bold, indented by
            // one blank, and take one extra character in the width calculations.
            var unvisibleIsCompletOrSuiteItemArray = new bool[document.Items.Count];

            var itemIndex = 0;
            foreach (var item in document.Items)
            {
                // Stays empty when the chosen rate has no entry in vatRateMap.
                var vatRateName = string.Empty;

                if (item.IsCompletOrSuite)
                {
                    // For each kit parent, its children are looked up in the whole item list by
                    // ParentItemId equal to the parent's Id.
                    var subItemArray = document.Items.Where(i => i.ParentItemId.HasValue && i.ParentItemId.Value == item.Id).ToList();
                    var subItemVatRates = subItemArray.Select(i => i.VatRate).Distinct().ToList();
                    // True when the children share at most one VAT rate. The next line makes the
                    // same test for the IsVatIncluded flag.
                    var docIsMixItem = subItemVatRates.Count < 2;
                    var docIsIncludeVat = subItemArray.Select(i => i.IsVatIncluded).Distinct().Count() < 2;

                    // The children are shown, and the parent's price row is hidden, when child
                    // printing is allowed or the children differ in VAT rate or in VAT inclusion.
                    // Otherwise the parent stands for the whole kit.
                    if (document.IsStockItemChildPrintingAllowed || !docIsMixItem || !docIsIncludeVat)
                    {
                        // These flags are written on the item objects themselves, so the second
                        // pass over document.Items sees them.
                        subItemArray.ForEach(i => i.ShowItem = true);

                        item.ShowPriceAndVat = false;
                    }

                    // A single rate shared by all children names the kit's VAT. With no children
                    // or with mixed rates, the parent's own rate is used.
                    var vatRateTypeEnum = subItemVatRates.Count == 1 ? subItemVatRates[0] : item.VatRate;

                    if (vatRateMap.ContainsKey(vatRateTypeEnum))
                    {
                        vatRateName = vatRateMap[vatRateTypeEnum];
                    }

                    // When the parent still shows its price, it prints the combined amounts of the
                    // whole kit.
                    if (item.ShowPriceAndVat)
                    {
                        // A zero parent quantity is set to one on the item itself. This prevents a
                        // division by zero in the unit price sums below and makes the kit print
                        // with quantity 1.
                        if (item.Quantity == decimal.Zero)
                        {
                            item.Quantity = decimal.One;
                        }

                        // Kit totals add every child's amount to the parent's own amount, in home
                        // and in foreign currency.
                        var homeCurrencyPriceWithVat = this.FormatAsNumber(subItemArray.Sum(i => i.PriceWithVat) + item.PriceWithVat);
                        // The kit unit price is the children's quantity-weighted total per parent
                        // unit plus the parent's unit price. Example: a parent with quantity 2 and
                        // unit price 0, child A at 10 × 2 and child B at 5 × 4 give (20 + 20) / 2
                        // + 0 = 20.
                        var homeCurrencyUnitPrice = this.FormatAsNumber((subItemArray.Sum(i => (i.UnitPrice * i.Quantity)) / item.Quantity) + item.UnitPrice);
                        var foreignCurrencyPriceWithVat = this.FormatAsNumber(subItemArray.Sum(i => i.TotalPriceInForeignCurrency) + item.TotalPriceInForeignCurrency);
                        var foreignCurrencyUnitPrice = this.FormatAsNumber((subItemArray.Sum(i => (i.UnitPriceInForeignCurrency * i.Quantity)) / item.Quantity) + item.UnitPriceInForeignCurrency);

                        // The virtual hooks for kits choose between the home and foreign strings
                        // already formatted above.
                        priceWithVatArray[itemIndex] = this.DetermineItemPriceWithVatForCompleteOrSuite(document.IsDocumentInForeignCurrency, foreignCurrencyPriceWithVat, homeCurrencyPriceWithVat);
                        unitPriceArray[itemIndex] = this.DetermineItemUnitPriceForCompleteOrSuite(document.IsDocumentInForeignCurrency, foreignCurrencyUnitPrice, homeCurrencyUnitPrice);
                    }
                    else
                    {
                        if (item.Price != decimal.Zero)
                        {
                            //Pokud je pro compl. nebo sady zadana cena, musi se prinout i na doklad
                            item.ShowPriceAndVat = true;
                        }

                        // With the children shown, the parent row uses only its own amounts.
                        priceWithVatArray[itemIndex] = this.DetermineItemPriceWithVat(document.IsDocumentInForeignCurrency, item);
                        unitPriceArray[itemIndex] = this.DetermineItemUnitPrice(document.IsDocumentInForeignCurrency, item);
                    }
                }
                else
                {
                    // Plain items use their own prices and the mapped name of their own VAT rate.
                    unitPriceArray[itemIndex] = this.DetermineItemUnitPrice(document.IsDocumentInForeignCurrency, item);
                    priceWithVatArray[itemIndex] = this.DetermineItemPriceWithVat(document.IsDocumentInForeignCurrency, item);

                    if (vatRateMap.ContainsKey(item.VatRate))
                    {
                        vatRateName = vatRateMap[item.VatRate];
                    }
                }

                // Kit sub-item text is re-split by GetCompleteOrSuiteItemText into blank-prefixed
                // chunks, so every wrapped row of it starts indented.
                var itemText = BuildItemText(document, item);

                itemTextArray[itemIndex] = item.IsCompletOrSuiteItem ? this.GetCompleteOrSuiteItemText(itemText) : itemText;
                // The quantity gets a leading blank, group separators and up to four decimals,
                // formatted in the current culture. Example: 1234.5 becomes " 1,234.5" under an
                // English culture.
                quantityWithUnitArray[itemIndex] = $" {item.Quantity:#,0.####}";

                // A null unit becomes an empty string so its Length can be measured safely later.
                unitOfMeasurementArray[itemIndex] = item.UnitOfMeasurementShort.IsNullOrEmpty() ? string.Empty : item.UnitOfMeasurementShort;
                vatRateArray[itemIndex] = vatRateName;

                // The discount cell is filled only for nonzero percentages, with a leading blank,
                // up to two decimals and a percent sign. Zero leaves it empty.
                discountArray[itemIndex] = item.DiscountPercentage != decimal.Zero ? $" {item.DiscountPercentage:#,0.##}%" : string.Empty;

                unvisibleIsCompletOrSuiteItemArray[itemIndex] = item.IsCompletOrSuiteItem;

                // Sub-items become visible here only when child printing is allowed, or earlier
                // through their parent. Every other item is marked visible.
                if (item.IsCompletOrSuiteItem)
                {
                    if (document.IsStockItemChildPrintingAllowed)
                    {
                        document.Items[itemIndex].ShowItem = true;
                    }
                }
                else
                {
                    document.Items[itemIndex].ShowItem = true;
                }

                itemIndex++;
            }

            // The formatting pass runs only when there are items, and column widths are maxima
            // taken over the arrays.
            if (document.Items.Any())
            {
                // Unit price, VAT and discount widths are measured over every item, whether shown
                // or not.
                var maxUnitPriceLength = unitPriceArray.Max(i => i.Length);
                var maxVatLength = vatRateArray.Max(i => i.Length);
                var maxDiscountLength = discountArray.Max(i => i.Length);
                // Quantity-and-unit width per item is the quantity length, plus the unit length
                // and one blank if a unit exists, plus one for a sub-item's indent. The maximum is
                // taken over shown items only. Example: " 2" with "ks" gives 5, " 12.5" without a
                // unit gives 5, and a sub-item " 1" with "m" gives 2 + 2 + 1 = 5.
                var maxItemQuantityAndUnitLength = (from x in quantityWithUnitArray.Zip(unitOfMeasurementArray, (x, y) => x.Length + (y.Length > 0 ? y.Length + 1 : 0)).Zip(unvisibleIsCompletOrSuiteItemArray, (x, y) => x + (y ? 1 : 0)).Zip(document.Items, (x, y) => new { ItemQuantityAndUnitLength = x, DocumentItem = y }) where x.DocumentItem.ShowItem == true select x.ItemQuantityAndUnitLength).Max();

                for (var itemCounter = 0; itemCounter < document.Items.Count; itemCounter++)
                {
                    // Hidden items print nothing, not even their registration details.
                    if (document.Items[itemCounter].ShowItem == false)
                    {
                        continue;
                    }

                    // Wraps the item text to the row width and prepares the price right-aligned on
                    // the last text row. The blanks and the price are written only when
                    // ShowPriceAndVat is set.
                    var rowInfo = this.GetLineWithLeftAndRightText(itemTextArray[itemCounter], priceWithVatArray[itemCounter], document.Items[itemCounter].ShowPriceAndVat);

                    if (unvisibleIsCompletOrSuiteItemArray[itemCounter])
                    {
                        // Sub-item texts print plain, and all other item texts print bold.
                        printData.AddRange(rowInfo.LeftTextInBytes);
                    }
                    else
                    {
                        printData.AddRange(this.Printer.BoldOn);
                        printData.AddRange(rowInfo.LeftTextInBytes);
                        printData.AddRange(this.Printer.BoldOff);
                    }

                    // Without ShowPriceAndVat the text stands alone with no quantity row; the line
                    // feed after the registration details ends it.
                    if (document.Items[itemCounter].ShowPriceAndVat)
                    {
                        printData.AddRange(rowInfo.BlankSpaceSizeBetweenTextsInBytes);
                        printData.AddRange(rowInfo.RightTextInBytes);
                        printData.AddRange(this.Printer.LineFeed);

                        if (unvisibleIsCompletOrSuiteItemArray[itemCounter])
                        {
                            // Kit content rows start one blank further in, matching the indent
                            // that GetCompleteOrSuiteItemText puts on their text.
                            this.Printer.AddToInternalItemString(this.Printer.BlankSpace(1, ' '));
                        }

                        // The second row is assembled in the Printer's internal item string and
                        // written in one piece by GetInternalString.
                        this.Printer.AddToInternalItemString(quantityWithUnitArray[itemCounter]);

                        int numberOfBlanksBetweenQtyAndUnit;

                        if (unitOfMeasurementArray[itemCounter].Length > 0)
                        {
                            this.Printer.AddToInternalItemString(this.Printer.BlankSpace(1, ' '));
                            this.Printer.AddToInternalItemString(unitOfMeasurementArray[itemCounter]);

                            // Pads after the unit so that every " x " lines up: blanks = max width
                            // − unit length − 1 − quantity length − sub-item indent. With a max of
                            // 5, " 2" and "ks" need 5 − 2 − 1 − 2 = 0 blanks.
                            numberOfBlanksBetweenQtyAndUnit = maxItemQuantityAndUnitLength - unitOfMeasurementArray[itemCounter].Length - 1 - quantityWithUnitArray[itemCounter].Length - (unvisibleIsCompletOrSuiteItemArray[itemCounter] ? 1 : 0);
                        }
                        else
                        {
                            // Without a unit, the whole gap to the column width is filled with
                            // blanks. Example: max 5 and " 2" give 3 blanks.
                            numberOfBlanksBetweenQtyAndUnit = maxItemQuantityAndUnitLength - quantityWithUnitArray[itemCounter].Length - (unvisibleIsCompletOrSuiteItemArray[itemCounter] ? 1 : 0);
                        }

                        this.Printer.AddToInternalItemString(this.Printer.BlankSpace(numberOfBlanksBetweenQtyAndUnit, ' '));
                        this.Printer.AddToInternalItemString(this.Printer.BlankSpace(1, ' ') + Strings.PrintX + this.Printer.BlankSpace(1, ' '));

                        // Unit prices are right-aligned in a column as wide as the longest unit
                        // price.
                        var numberOfBlanksBetweenXAndUnitPrice = maxUnitPriceLength - unitPriceArray[itemCounter].Length;
                        this.Printer.AddToInternalItemString(this.Printer.BlankSpace(numberOfBlanksBetweenXAndUnitPrice, ' '));
                        this.Printer.AddToInternalItemString(unitPriceArray[itemCounter]);
                        this.Printer.AddToInternalItemString(this.Printer.BlankSpace(1, ' '));

                        // The VAT column appears only in the VAT-payer layout, right-aligned to
                        // the longest rate name.
                        if (IsVatPayerPrintVersion(document))
                        {
                            var numberOfBlanksBetweenUnitPriceAndVat = maxVatLength - vatRateArray[itemCounter].Length;
                            this.Printer.AddToInternalItemString(this.Printer.BlankSpace(numberOfBlanksBetweenUnitPriceAndVat, ' '));
                            this.Printer.AddToInternalItemString(vatRateArray[itemCounter]);
                            this.Printer.AddToInternalItemString(this.Printer.BlankSpace(1, ' '));
                        }

                        // Discounts are right-aligned to the longest discount string. When no item
                        // has a discount, this adds nothing.
                        var numberOfBlanksBetweenVatAndDiscount = maxDiscountLength - discountArray[itemCounter].Length;
                        this.Printer.AddToInternalItemString(this.Printer.BlankSpace(numberOfBlanksBetweenVatAndDiscount, ' '));
                        this.Printer.AddToInternalItemString(discountArray[itemCounter]);

                        printData.AddRange(this.Printer.GetInternalString());

                        // The internal item string is shared printer state; clearing it here stops
                        // the next item's row from starting with this one's text.
                        this.Printer.ClearInternalItemString();
                    }

                    var documentItem = document.Items[itemCounter];
                    // Registration-number details are written straight into printData after the
                    // item rows, and the helper is created on its first use here.
                    this.RegistrationNumberPrintManager.PrintAdditionalItemInfo(document, documentItem, printData);
                    printData.AddRange(this.Printer.LineFeed);
                }
            }

            return printData;
        }

        /// <summary>
        /// Builds item text for print.
        /// </summary>
        protected static string BuildItemText(TDataContainer document, PrintableDocumentItem item)
        {
            // The item code is used only when the document asks for template codes. EmptyIfNull
            // turns a null code or text into an empty string.
            var code = document.IsItemTemplateCodePrinted ? item.Code.EmptyIfNull() : string.Empty;
            var text = item.Text.EmptyIfNull();

            var itemTextBuilder = new StringBuilder();
            // The "code : " prefix is added only for a non-blank code.
            itemTextBuilder.Append(code.IsNullOrWhiteSpace() ? string.Empty : $"{code} : ");
            itemTextBuilder.Append(text);

            // The note is appended only when note printing is on, the item's
            // RegistrationNumberEnum is None, and both text and note are non-blank. Example: code
            // "A1", text "Bolt" and note "M8" give "A1 : Bolt, M8".
            var isDocumentItemNotePrinted =
                document.IsDocumentItemNotePrinted &&
                item.RegistrationNumberEnum == RegistrationNumberEnum.None &&
                !text.IsNullOrWhiteSpace() &&
                !item.Note.IsNullOrWhiteSpace();
            if (isDocumentItemNotePrinted)
            {
                itemTextBuilder.Append($", {item.Note}");
            }

            return itemTextBuilder.ToString();
        }       

        /// <summary>
        /// Determines item unit price for complete or suite.
        /// </summary>
        /// <param name="isDocumentInForeignCurrency"></param>
        /// <param name="foreignCurrencyUnitPrice"></param>
        /// <param name="homeCurrencyUnitPrice"></param>
        /// <returns></returns>
        protected virtual string DetermineItemUnitPriceForCompleteOrSuite(bool isDocumentInForeignCurrency, string foreignCurrencyUnitPrice, string homeCurrencyUnitPrice)
        {
            // Overridable choice between the home and foreign unit price strings for kit parents.
            if (isDocumentInForeignCurrency == false)
            {
                return homeCurrencyUnitPrice;
            }

            return foreignCurrencyUnitPrice;
        }

        /// <summary>
        /// Determines item price with vat for complete or suite.
        /// </summary>
        /// <param name="isDocumentInForeignCurrency"></param>
        /// <param name="foreignCurrencyPriceWithVat"></param>
        /// <param name="homeCurrencyPriceWithVat"></param>
        /// <returns></returns>
        protected virtual string DetermineItemPriceWithVatForCompleteOrSuite(bool isDocumentInForeignCurrency, string foreignCurrencyPriceWithVat, string homeCurrencyPriceWithVat)
        {
            // Overridable choice between the home and foreign total strings for kit parents.
            if (isDocumentInForeignCurrency == false)
            {
                return homeCurrencyPriceWithVat;
            }

            return foreignCurrencyPriceWithVat;
        }

        /// <summary>
        /// Determines item price with vat.
        /// </summary>
        /// <param name="isDocumentInForeignCurrency"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        protected virtual string DetermineItemPriceWithVat(bool isDocumentInForeignCurrency, PrintableDocumentItem item)
        {
            // Home currency uses PriceWithVat and foreign currency uses
            // TotalPriceInForeignCurrency, both formatted by FormatAsNumber.
            if (isDocumentInForeignCurrency == false)
            {
                return this.FormatAsNumber(item.PriceWithVat);
            }

            return this.FormatAsNumber(item.TotalPriceInForeignCurrency);
        }

        /// <summary>
        /// Determines item unit price.
        /// </summary>
        /// <param name="isDocumentInForeignCurrency"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        protected virtual string DetermineItemUnitPrice(bool isDocumentInForeignCurrency, PrintableDocumentItem item)
        {
            // Home currency uses UnitPrice and foreign currency uses UnitPriceInForeignCurrency,
            // both formatted by FormatAsNumber.
            if (isDocumentInForeignCurrency == false)
            {
                return this.FormatAsNumber(item.UnitPrice);
            }

            return this.FormatAsNumber(item.UnitPriceInForeignCurrency);
        }

        /// <summary>
        /// Returns item text in row with price.
        /// </summary>
        protected LineWithLeftAndRightText GetLineWithLeftAndRightText(string leftText, string rightText, bool showRightText = true, bool withSpaceBetween = false)
        {
            // Splits the left text into row-width pieces and counts the blanks that put the right
            // text flush right on the row where the left text ends, or on a row of its own when it
            // can't fit beside it.
            var leftTextInBytes = new List<byte>();

            var rightTextInBytes = this.Printer.GetBytes(rightText);

            var length = leftText.Length;
            var processedLength = 0;
            var numberOfCharsPrintedOnRow = this.Printer.NumberOfCharsPrintedOnRow;
            var blankSpaceBetweenTextsCount = 0;

            while (processedLength < length)
            {
                // currentText is the part of the left text not yet written.
                var currentText = leftText.Substring(processedLength);

                if (!showRightText)
                {
                    // Without right text only the remainder's length counts; callers then leave
                    // out the blanks and the right text.
                    blankSpaceBetweenTextsCount = numberOfCharsPrintedOnRow - currentText.Length;
                }
                else
                {
                    blankSpaceBetweenTextsCount = numberOfCharsPrintedOnRow - (currentText.Length + rightText.Length);
                }

                // withSpaceBetween keeps at least one blank between the texts on the shared row.
                if (blankSpaceBetweenTextsCount < (withSpaceBetween ? 1 : 0))
                {
                    int currentSubStringLength;

                    // A remainder longer than a row prints as a full row and wraps. Example: a
                    // 32-char row, 40 chars of left text and 5 of right text. The first pass
                    // writes 32 chars and a line feed; the second has 8 chars, and 32 − 13 = 19
                    // blanks put the price on that row.
                    if ((length - processedLength) > numberOfCharsPrintedOnRow)
                    {
                        currentSubStringLength = numberOfCharsPrintedOnRow;
                    }
                    else
                    {
                        // A remainder that fits a row but not beside the right text goes on its
                        // own row, and the right text moves to the next row behind row width −
                        // right length blanks. Example: row 32, left 30, right 5 give 30 chars, a
                        // line feed, then 27 blanks.
                        currentSubStringLength = length - processedLength;

                        //doplneni mezery
                        blankSpaceBetweenTextsCount = numberOfCharsPrintedOnRow - rightText.Length;
                    }

                    var itemSubString = leftText.Substring(processedLength, currentSubStringLength);
                    var pridavanyTxt = this.Printer.GetBytes(itemSubString);

                    leftTextInBytes.AddRange(pridavanyTxt);
                    leftTextInBytes.AddRange(this.Printer.LineFeed);

                    // Advancing by a full row also ends the loop after a short last piece, because
                    // processedLength then reaches or passes the length.
                    processedLength += numberOfCharsPrintedOnRow;
                }
                else
                {
                    // A remainder that fits beside the right text is added without a line feed,
                    // and the blank count already computed stands.
                    var lengthOfRestOfItem = length - processedLength;
                    var pridavanyTxt = leftText.Substring(processedLength, lengthOfRestOfItem);
                    var stampCharsPay = this.Printer.GetBytes(pridavanyTxt);

                    leftTextInBytes.AddRange(stampCharsPay);
                    processedLength += lengthOfRestOfItem;
                }
            }

            // With empty left text, the right text fills its own row flush right.
            if (length == 0)
            {
                blankSpaceBetweenTextsCount = numberOfCharsPrintedOnRow - rightText.Length;
            }

            // The blanks and the right text are returned apart from the left text, so the caller
            // decides whether to write them.
            var blankSpaceBetweenTextsCountInBytes = this.Printer.GetBytes(this.Printer.BlankSpace(blankSpaceBetweenTextsCount, ' '));

            return new LineWithLeftAndRightText(leftTextInBytes, blankSpaceBetweenTextsCountInBytes, rightTextInBytes);
        }

        /// <summary>
        /// Returns printable data for rounding.
        /// </summary>
        protected virtual IEnumerable<byte> GetRoundingData(TDataContainer document)
        {
            var printData = new List<byte>();

            // No rounding line for foreign-currency documents or for zero rounding.
            if (document.IsDocumentInForeignCurrency)
            {
                return printData;
            }

            if (document.Rounding == decimal.Zero)
            {
                return printData;
            }

            var priceRounding = this.FormatAsNumber(document.Rounding);
            // Blanks = row width − 12 − formatted rounding length. Example: a 32-char row and a
            // 4-char value give 16 blanks.
            var numberOfBlanksInRow = this.Printer.NumberOfCharsPrintedOnRow - 12 - priceRounding.Length;

            printData.AddRange(this.Printer.BoldOn);
            printData.AddRange(this.Printer.GetBytes(this.GetLocalizedString(LocalizedStringIdentifierConstants.Rounding)));
            printData.AddRange(this.Printer.BoldOff);
            printData.AddRange(this.Printer.GetBytes(this.Printer.BlankSpace(numberOfBlanksInRow, ' ') + priceRounding));
            printData.AddRange(this.Printer.LineFeed);

            return printData;
        }

        /// <summary>
        /// Returns printable data for total price.
        /// </summary>
        protected virtual IEnumerable<byte> GetTotalPriceData(TDataContainer document)
        {
            var printData = new List<byte>();

            var totalPrice = this.DetermineTotalPrice(document);
            // The blank and currency symbol are added to the total before the padding is computed,
            // so the symbol ends the row. Example: a 32-char row, a 6-char caption and "1,234.00
            // EUR" (12 chars) give 14 blanks.
            totalPrice += this.Printer.BlankSpace(1, ' ') + this.DetermineCurrencySymbol(document.Currency);

            var numberOfBlanksInRow = this.Printer.NumberOfCharsPrintedOnRow
                                      - this.GetLocalizedString(LocalizedStringIdentifierConstants.TotalWithUpperCase).Length - totalPrice.Length;

            printData.AddRange(this.Printer.BoldOn);
            printData.AddRange(this.Printer.GetBytes(this.GetLocalizedString(LocalizedStringIdentifierConstants.TotalWithUpperCase)
                                                     + this.Printer.BlankSpace(numberOfBlanksInRow, ' ') + totalPrice));
            printData.AddRange(this.Printer.BoldOff);
            printData.AddRange(this.Printer.LineFeed);

            return printData;
        }

        /// <summary>
        /// Determines symbol for preferable currency.
        /// </summary>
        /// <param name="currencySymbol">currency symbol</param>
        protected string DetermineCurrencySymbol(string currencySymbol)
        {
            // The document currency is used when it is non-blank; otherwise the localized default
            // symbol is used.
            if (!currencySymbol.IsNullOrWhiteSpace())
            {
               return currencySymbol; 
            }
            
            return this.GetLocalizedString(LocalizedStringIdentifierConstants.CurrencySymbol);
        }

        /// <summary>
        /// Determines total price.
        /// </summary>
        protected virtual string DetermineTotalPrice(TDataContainer document)
        {
            // Foreign-currency documents show TotalPriceInForeignCurrency, and all others show
            // TotalPrice.
            if (document.IsDocumentInForeignCurrency == false)
            {
                return this.FormatAsNumber(document.TotalPrice);
            }

            return this.FormatAsNumber(document.TotalPriceInForeignCurrency);
        }

        /// <summary>
        /// Returns printable data for issued by user expanded.
        /// </summary>
        protected virtual IEnumerable<byte> GetIssuedByUserExpandedData(TDataContainer document)
        {
            var printData = new List<byte>();

            // Without an issuer, neither the expanded block nor its closing separator line prints.
            if (document.Issuer.IsNullOrWhiteSpace())
            {
                return printData;
            }

            printData.AddRange(this.Printer.FormatLongString(this.GetLocalizedString(LocalizedStringIdentifierConstants.IssuerShortVersion), false));
            printData.AddRange(this.Printer.LineFeed);
            printData.AddRange(this.Printer.FormatLongString(document.Issuer, false));
            printData.AddRange(this.Printer.LineFeed);

            if (document.IsEmailOnInvoicePrinted)
            {
                printData.AddRange(this.Printer.FormatLongString(document.IssuerUserName, false));
                printData.AddRange(this.Printer.LineFeed);
            }

            // The expanded issuer block ends with a separator line.
            printData.AddRange(this.PrintLineAndLineFeed());

            return printData;
        }

        /// <summary>
        /// Returns printable data for take over.
        /// </summary>
        protected virtual IEnumerable<byte> GetTakeOverData(TDataContainer document)
        {
            return Enumerable.Empty<byte>();
        }

        /// <summary>
        /// Returns printable data for note.
        /// </summary>
        protected virtual IEnumerable<byte> GetNoteData(TDataContainer document)
        {
            var printData = new List<byte>();

            // A non-empty note is followed by an empty line.
            if (string.IsNullOrEmpty(document.Note))
            {
                return printData;
            }

            printData.AddRange(this.Printer.FormatLongString(document.Note, false));
            printData.AddRange(this.Printer.LineFeed);
            printData.AddRange(this.Printer.LineFeed);

            return printData;
        }

        /// <summary>
        /// Returns printable data for footer.
        /// </summary>
        protected virtual IEnumerable<byte> GetFooterData(TDataContainer document)
        {
            var printData = new List<byte>();

            // The company footer has an empty line before it and after it.
            if (string.IsNullOrEmpty(document.Company.Footer))
            {
                return printData;
            }

            printData.AddRange(this.Printer.LineFeed);
            printData.AddRange(this.Printer.FormatLongString(document.Company.Footer, false));
            printData.AddRange(this.Printer.LineFeed);
            printData.AddRange(this.Printer.LineFeed);

            return printData;
        }

        /// <summary>
        /// Returns printable data for recapitulation info.
        /// </summary>
        protected IEnumerable<byte> GetRecapitulationInfo(TDataContainer document)
        {
            var printData = new List<byte>();

            // Prints the caption, then a four-column table stretched to the row width, a line
            // feed, and finally the overridable additional text.
            printData.AddRange(this.Printer.GetBytes(this.GetLocalizedString(LocalizedStringIdentifierConstants.PrintRecapitulationInCZK)));
            printData.AddRange(this.Printer.LineFeed);

            var table = PrintableTable.Create().WithFillAvailableWidth(true);
            // The base column has a left-aligned header and right-aligned values.
            table.AddColumn(this.GetLocalizedString(LocalizedStringIdentifierConstants.Base), PrintableTableCellAlignmentEnum.Left).WithHeaderCellAlignment(PrintableTableCellAlignmentEnum.Left).WithDataCellAlignment(PrintableTableCellAlignmentEnum.Right);
            table.AddColumn(this.GetLocalizedString(LocalizedStringIdentifierConstants.PrintVatWithPercentage), PrintableTableCellAlignmentEnum.Right);
            table.AddColumn(this.GetLocalizedString(LocalizedStringIdentifierConstants.Vat), PrintableTableCellAlignmentEnum.Right);
            table.AddColumn(this.GetLocalizedString(LocalizedStringIdentifierConstants.Total), PrintableTableCellAlignmentEnum.Right);

            // One row for each VAT rate present among the items: base, rate name, VAT, and base
            // plus VAT.
            if (document.HasSomeDocumentItemInSpecificVatRate(VatRateTypeEnum.High))
            {
                table.AddRow(
                    this.FormatAsNumber(document.PriceHigh),
                    this.GetLocalizedString(LocalizedStringIdentifierConstants.NameForHighVatRateItem),
                    this.FormatAsNumber(document.PriceHighVat),
                    this.FormatAsNumber(document.PriceHigh + document.PriceHighVat));
            }

            if (document.HasSomeDocumentItemInSpecificVatRate(VatRateTypeEnum.Low))
            {
                table.AddRow(
                    this.FormatAsNumber(document.PriceLow),
                    this.GetLocalizedString(LocalizedStringIdentifierConstants.NameForLowVatRateItem),
                    this.FormatAsNumber(document.PriceLowVat),
                    this.FormatAsNumber(document.PriceLow + document.PriceLowVat));
            }

            if (document.HasSomeDocumentItemInSpecificVatRate(VatRateTypeEnum.Third))
            {
                table.AddRow(
                    this.FormatAsNumber(document.PriceThird),
                    this.GetLocalizedString(LocalizedStringIdentifierConstants.NameForThirdVatRateItem),
                    this.FormatAsNumber(document.PriceThirdVat),
                    this.FormatAsNumber(document.PriceThird + document.PriceThirdVat));
            }

            // The zero-rate row also appears when rounding is nonzero. It shows document.Price as
            // the base and leaves the VAT and total cells empty.
            if ((document.HasSomeDocumentItemInSpecificVatRate(VatRateTypeEnum.None)) || (document.Rounding != decimal.Zero))
            {
                table.AddRow(
                    this.FormatAsNumber(document.Price),
                    this.GetLocalizedString(LocalizedStringIdentifierConstants.NameForZeroVatRateItem),
                    string.Empty,
                    string.Empty);
            }

            // The generator is initialised with the current Printer before each table, and only
            // its RawData is used.
            var printTableData = this.DataGenerator.Initialize(this.Printer).GeneratePrintData(table);
            printData.AddRange(printTableData.RawData);

            printData.AddRange(this.Printer.LineFeed);

            printData.AddRange(this.GetRecapitulationAdditionalInfoText());

            return printData;
        }

        /// <summary>
        /// Returns printable data for recapitulation additional text.
        /// </summary>
        protected virtual IEnumerable<byte> GetRecapitulationAdditionalInfoText()
        {
            return Enumerable.Empty<byte>();
        }

        /// <summary>
        /// Returns payment method printable data for customer.
        /// </summary>
        protected virtual IEnumerable<byte> GetPaymentMethodsFullVersionData(TDataContainer document)
        {
            // Overridable; the base returns an empty list.
            return new List<byte>();
        }

        /// <summary>
        /// Returns payment type name.
        /// </summary>
        /// <param name="documentPaymentMethod"></param>
        protected string GetPaymentMethodName(PaymentTypePrintInfo documentPaymentMethod)
        {
            // The local name is used when the report culture equals the current culture, and the
            // English name otherwise. object.Equals returns false instead of throwing when the
            // report culture is null.
            if (object.Equals(this.ReceiptReportCultureInfo, System.Globalization.CultureInfo.CurrentCulture))
            {
                return documentPaymentMethod.Name;
            }
            else
            {
                return documentPaymentMethod.GetPaymentTypeNameInEnglish();
            }
        }

        /// <summary>
        /// Returns short version data for payment method.
        /// </summary>
        protected IEnumerable<byte> GetPaymentMethodShortVersionDataLine(TDataContainer document)
        {
            var printData = new List<byte>();

            // No payment method means no line. Otherwise it prints the caption, one blank and the
            // name, followed by an empty line.
            if (document.PaymentMethod == null)
            {
                return printData;
            }

            var paymentMethodName = this.GetPaymentMethodName(document.PaymentMethod);

            printData.AddRange(this.Printer.GetBytes(this.GetLocalizedString(LocalizedStringIdentifierConstants.FormOfPayment) + " " + paymentMethodName));
            printData.AddRange(this.Printer.LineFeed);
            printData.AddRange(this.Printer.LineFeed);

            return printData;
        }

        /// <summary>
        /// Returns complete or suite item text.
        /// </summary>
        protected string GetCompleteOrSuiteItemText(string text)
        {
            // Prefixes every chunk of at most row width − 1 characters with one blank and joins
            // the chunks without line feeds, so the row-width wrapping in
            // GetLineWithLeftAndRightText starts each row with a blank. Example: row 32 and 40
            // chars give " " + 31 chars + " " + 9 chars, 42 in all, which wraps into two indented
            // rows.
            var completOrSuiteItemText = string.Empty;

            var processedLength = 0;
            var itemTextLength = text.Length;
            var maxCharsSubtractBlank = this.Printer.NumberOfCharsPrintedOnRow - 1;

            while (processedLength < itemTextLength)
            {
                int currentSubStringLength;

                if ((itemTextLength - processedLength) > maxCharsSubtractBlank)
                {
                    currentSubStringLength = maxCharsSubtractBlank;
                }
                else
                {
                    currentSubStringLength = itemTextLength - processedLength;
                }

                completOrSuiteItemText = completOrSuiteItemText + this.Printer.BlankSpace(1, ' ')
                                         + text.Substring(processedLength, currentSubStringLength);
                processedLength += currentSubStringLength;
            }

            return completOrSuiteItemText;
        }

        /// <summary>
        /// Returns printable data for recapitulation.
        /// </summary>
        protected virtual IEnumerable<byte> GetRecapitulationData(TDataContainer document)
        {
            var printData = new List<byte>();

            // Cash transactions with liquidation get neither the table nor the notice.
            if (!document.IsCashTransactionWithLiquidation)
            {
                if (IsVatPayerPrintVersion(document))
                {
                    printData.AddRange(this.GetRecapitulationInfo(document));
                }
                else
                {
                    // In the non-VAT-payer layout a notice followed by an empty line prints, if
                    // the hook allows it.
                    if (this.IsCompanyIsNotVatPayerPrintAllowed())
                    {
                        printData.AddRange(this.Printer.GetBytes(this.GetLocalizedString(LocalizedStringIdentifierConstants.CompanyIsNotVatPayer)));
                        printData.AddRange(this.Printer.LineFeed);
                        printData.AddRange(this.Printer.LineFeed);
                    }
                }
            }

            return printData;
        }

        /// <summary>
        /// Returns quantification vat info data.
        /// </summary>
        /// <returns>
        /// The <see cref="IEnumerable" />.
        /// </returns>
        protected virtual IEnumerable<byte> GetQuantificationVatInfoData()
        {
            return Enumerable.Empty<byte>();
        }

        private bool HasDocumentSomeDiscount(TDataContainer dataContainer)
        {
            // True when any item has a nonzero discount; this adds the discount caption to the
            // column header.
            return dataContainer.Items.Any(x => x.DiscountPercentage != decimal.Zero);
        }

        private IEnumerable<byte> GetReverseChargeData(TDataContainer document)
        {
            var printData = new List<byte>();

            // Three checks: the document flag, the interface test, and the summary's ReverseCharge
            // flag. The rest of the method relies on the pattern variable that the interface test
            // assigns.
            if (document.IsReverseChargePrintAllowed == false
                || (!(document is IPrintableDocumentReverseChargeSupport withReverseChargeSupport))
                || withReverseChargeSupport.SumItemWithReverseCharge.ReverseCharge == false)
            {
                return printData;
            }

            printData.AddRange(this.Printer.FormatLongString(this.GetLocalizedString(LocalizedStringIdentifierConstants.BasicFoTaxTransferMode), false));
            printData.AddRange(this.Printer.LineFeed);

            // A two-column table of base and rate name, not stretched to the row width, unlike the
            // recapitulation table.
            var table = PrintableTable.Create();
            table.AddColumn(this.GetLocalizedString(LocalizedStringIdentifierConstants.Base), PrintableTableCellAlignmentEnum.Left).WithHeaderCellAlignment(PrintableTableCellAlignmentEnum.Left).WithDataCellAlignment(PrintableTableCellAlignmentEnum.Right);
            table.AddColumn(this.GetLocalizedString(LocalizedStringIdentifierConstants.PrintVatWithPercentage), PrintableTableCellAlignmentEnum.Right);

            // One row for each rate that has reverse-charge items, filled from the reverse-charge
            // sums.
            if (document.HasSomeDocumentItemReverseChargeInSpecificVatRate(VatRateTypeEnum.High))
            {
                table.AddRow(
                    this.FormatAsNumber(withReverseChargeSupport.SumItemWithReverseCharge.PriceHigh),
                    this.GetLocalizedString(LocalizedStringIdentifierConstants.NameForHighVatRateItem));
            }

            if (document.HasSomeDocumentItemReverseChargeInSpecificVatRate(VatRateTypeEnum.Low))
            {
                table.AddRow(
                    this.FormatAsNumber(withReverseChargeSupport.SumItemWithReverseCharge.PriceLow),
                    this.GetLocalizedString(LocalizedStringIdentifierConstants.NameForLowVatRateItem));
            }

            if (document.HasSomeDocumentItemReverseChargeInSpecificVatRate(VatRateTypeEnum.Third))
            {
                table.AddRow(
                    this.FormatAsNumber(withReverseChargeSupport.SumItemWithReverseCharge.PriceThird),
                    this.GetLocalizedString(LocalizedStringIdentifierConstants.NameForThirdVatRateItem));
            }

            var dataGenerator = this.DataGenerator.Initialize(this.Printer);
            printData.AddRange(dataGenerator.GeneratePrintData(table).RawData);

            printData.AddRange(this.Printer.LineFeed);
            printData.AddRange(this.Printer.FormatLongString(this.GetLocalizedString(LocalizedStringIdentifierConstants.TaxWillBePaiedByCustomer), false));
            // Ends with the customer-pays-tax text and two empty lines from GetEmptyLinesData.
            printData.AddRange(this.GetEmptyLinesData(2));

            return printData;
        }

        /// <summary>
        /// Returns short version data for payment method.
        /// </summary>
        protected virtual IEnumerable<byte> GetPaymentMethodShortVersionData(TDataContainer document)
        {
            return Enumerable.Empty<byte>();
        }

        /// <summary>
        /// Returns printable data for bank account.
        /// </summary>
        protected virtual IEnumerable<byte> GetBankAccountData(TDataContainer document)
        {
            return Enumerable.Empty<byte>();
        }

        /// <summary>
        /// Returns printable data for cash register.
        /// </summary>
        protected virtual IEnumerable<byte> GetCashRegisterData(TDataContainer document)
        {
            return Enumerable.Empty<byte>();
        }

        /// <summary>
        /// Returns printable data for notice.
        /// </summary>
        protected virtual IEnumerable<byte> GetNoticeData(TDataContainer document)
        {
            return Enumerable.Empty<byte>();
        }

        /// <summary>
        /// Returns printable data for register.
        /// </summary>
        protected virtual IEnumerable<byte> GetRegisterData(TDataContainer document)
        {
            var printData = new List<byte>();

            // A blank or missing register text prints nothing; otherwise the text is followed by
            // an empty line.
            if (document.Company.Register.IsNullOrWhiteSpace())
            {
                return printData;
            }

            printData.AddRange(this.Printer.FormatLongString(document.Company.Register, false));
            printData.AddRange(this.Printer.LineFeed);
            printData.AddRange(this.Printer.LineFeed);

            return printData;
        }

        /// <summary>
        /// Returns cashier signature data.
        /// </summary>
        protected virtual IEnumerable<byte> GetCashierSignatureData()
        {
            return Enumerable.Empty<byte>();
        }

        /// <summary>
        /// Returns exchange rate and exchange rate quantify data.
        /// </summary>
        protected virtual IEnumerable<byte> GetExchangeRateAndExchangeRateQuantityData(TDataContainer document)
        {
            var printData = new List<byte>();

            // Without an exchange rate, no table is printed.
            if (!document.ExchangeRate.HasValue)
            {
                return printData;
            }

            var currencyValue = document.Currency;
            // The rate shows three to five decimals in the current culture. Example: 25.5 becomes
            // "25.500" and 25.123456 becomes "25.12346".
            var exchangeRateValue = document.ExchangeRate.Value.ToString("0.000##");
            var exchangeRateQuantityValue = document.ExchangeRateQuantity.ToString();

            // A one-row, three-column table stretched to the row width, followed by a line feed.
            var table = PrintableTable.Create().WithFillAvailableWidth(true);
            table.AddColumn(this.GetLocalizedString(LocalizedStringIdentifierConstants.Currency), PrintableTableCellAlignmentEnum.Left);
            table.AddColumn(this.GetLocalizedString(LocalizedStringIdentifierConstants.ExchangeRate), PrintableTableCellAlignmentEnum.Right);
            table.AddColumn(this.GetLocalizedString(LocalizedStringIdentifierConstants.ExchangeRateQuantity), PrintableTableCellAlignmentEnum.Right);
            table.AddRow(currencyValue, exchangeRateValue, exchangeRateQuantityValue);

            var printableTableData = this.DataGenerator.Initialize(this.Printer).GeneratePrintData(table);

            printData.AddRange(printableTableData.RawData);
            printData.AddRange(this.Printer.LineFeed);

            return printData;
        }
    }
}
