/*
 * Builds the printer byte streams for the header blocks of documents that carry liquidation data,
 * such as bank account, cash register, final customer, payment symbols and due date. Each override
 * returns a separate byte sequence that the inherited DocumentPrintManager pipeline assembles.
 * Sections are built from localized labels, Printer encodings and line feeds. Most sections end
 * with an extra line feed so the next block starts after a blank line, and sections with no source
 * data return an empty sequence.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Velsara.Common.Extensions;
using Velsara.Print.Models;
using Velsara.Print.Models.Documents;
using Velsara.Print.TextFormatting.Tables;

namespace Velsara.Print.Managers
{
    /// <summary>
    /// Intermediate base for managers whose printable model derives from
    /// PrintableDocumentWithLiquidations, so every section here can read bank, cash register,
    /// customer and symbol fields.
    /// </summary>
    public abstract class DocumentWithLiquidationsPrintManager<TPrintableDocument> : DocumentPrintManager<TPrintableDocument> where
        TPrintableDocument : PrintableDocumentWithLiquidations
    {
        protected DocumentWithLiquidationsPrintManager(PrintableTablePrintDataGenerator dataGenerator) : base(dataGenerator)
        {
        }

        /// <summary>
        /// Emits the bank account block, whose length depends on whether an IBAN is present. The
        /// account line itself comes from GetBankAccountNumberWithBankCode, so it prints blank when
        /// either the account number or the bank code is missing.
        /// </summary>
        protected override IEnumerable<byte> GetBankAccountData(TPrintableDocument document)
        {
            List<byte> bytes = new List<byte>();

            // With no bank account the block is just one line feed, which keeps the vertical
            // spacing without printing any label.
            if (document.PrintableBankAccount == null)
            {
                bytes.AddRange(Printer.LineFeed);
                return bytes;
            }

            // When the IBAN is empty, only the domestic account line is printed. The bank name and
            // SWIFT lines appear only alongside an IBAN.
            if (document.PrintableBankAccount.Iban.IsNullOrEmpty())
            {
                bytes.AddRange(Printer.GetBytes(GetLocalizedString("AccountNumber")));
                bytes.AddRange(Printer.LineFeed);
                bytes.AddRange(Printer.GetBytes(GetBankAccountNumberWithBankCode(document.PrintableBankAccount)));
                bytes.AddRange(Printer.LineFeed);
            }
            else
            {
                bytes.AddRange(Printer.GetBytes(GetLocalizedString("AccountNumber")));
                bytes.AddRange(Printer.LineFeed);
                bytes.AddRange(Printer.GetBytes(GetBankAccountNumberWithBankCode(document.PrintableBankAccount)));
                bytes.AddRange(Printer.LineFeed);
                bytes.AddRange(Printer.GetBytes(GetLocalizedString("Iban")));
                bytes.AddRange(Printer.LineFeed);
                bytes.AddRange(Printer.GetBytes(document.PrintableBankAccount.Iban));
                bytes.AddRange(Printer.LineFeed);
                // Bank and SWIFT labels share a line with their values. No separator is added
                // here, so any spacing must come from the localized text.
                bytes.AddRange(Printer.GetBytes(GetLocalizedString("Bank")));
                bytes.AddRange(Printer.GetBytes(document.PrintableBankAccount.BankName));
                bytes.AddRange(Printer.LineFeed);
                bytes.AddRange(Printer.GetBytes(GetLocalizedString("Swift")));
                bytes.AddRange(Printer.GetBytes(document.PrintableBankAccount.Swift));
                bytes.AddRange(Printer.LineFeed);
            }

            // A trailing blank line follows both branches.
            bytes.AddRange(Printer.LineFeed);
            return bytes;
        }

        protected override IEnumerable<byte> GetCashRegisterData(TPrintableDocument document)
        {
            List<byte> bytes = new List<byte>();

            // A missing register or a register without a name suppresses the whole block,
            // including its line feeds.
            if (document.PrintableCashRegister == null || document.PrintableCashRegister.Name.IsNullOrEmpty())
            {
                return Enumerable.Empty<byte>();
            }

            bytes.AddRange(Printer.GetBytes(GetLocalizedString("CashRegister")));
            bytes.AddRange(Printer.LineFeed);
            bytes.AddRange(Printer.GetBytes(document.PrintableCashRegister.Name));
            bytes.AddRange(Printer.LineFeed);
            bytes.AddRange(Printer.LineFeed);
            return bytes;
        }

        /// <summary>
        /// Prints a heading and then one line per non-empty customer field. A null customer yields
        /// nothing at all.
        /// </summary>
        protected override IEnumerable<byte> GetFinalCustomer(TPrintableDocument document)
        {
            List<byte> bytes = new List<byte>();

            if (document.PrintableFinalCustomer == null)
            {
                return Enumerable.Empty<byte>();
            }

            bytes.AddRange(Printer.GetBytes(GetLocalizedString("FinalCustomer")));
            bytes.AddRange(Printer.LineFeed);

            // The company name is set in bold and wrapped through FormatLongString, and bold is
            // switched off again before the line feed.
            if (!string.IsNullOrEmpty(document.PrintableFinalCustomer.CompanyName))
            {
                bytes.AddRange(Printer.BoldOn);
                bytes.AddRange(Printer.FormatLongString(document.PrintableFinalCustomer.CompanyName));
                bytes.AddRange(Printer.BoldOff);
                bytes.AddRange(Printer.LineFeed);
            }

            if (!string.IsNullOrEmpty(document.PrintableFinalCustomer.Division))
            {
                bytes.AddRange(Printer.GetBytes(document.PrintableFinalCustomer.Division));
                bytes.AddRange(Printer.LineFeed);
            }

            if (!string.IsNullOrEmpty(document.PrintableFinalCustomer.Name))
            {
                bytes.AddRange(Printer.GetBytes(document.PrintableFinalCustomer.Name));
                bytes.AddRange(Printer.LineFeed);
            }

            if (!string.IsNullOrEmpty(document.PrintableFinalCustomer.Street))
            {
                bytes.AddRange(Printer.FormatLongString(document.PrintableFinalCustomer.Street));
                bytes.AddRange(Printer.LineFeed);
            }

            // Zip and city share one line, printed when either is present. For example, Zip
            // "11000" and City "Prague" become "11000", BlankSpace(), "Prague". With an empty zip
            // the line still begins with the blank space.
            if (!string.IsNullOrEmpty(document.PrintableFinalCustomer.Zip) || !string.IsNullOrEmpty(document.PrintableFinalCustomer.City))
            {
                bytes.AddRange(Printer.FormatLongString(document.PrintableFinalCustomer.Zip + Printer.BlankSpace() + document.PrintableFinalCustomer.City));
                bytes.AddRange(Printer.LineFeed);
            }
            bytes.AddRange(Printer.LineFeed);
            return bytes;
        }

        /// <summary>
        /// This document family prints no expanded issuer block.
        /// </summary>
        protected override IEnumerable<byte> GetIssuedByUserExpandedData(TPrintableDocument document)
        {
            return Enumerable.Empty<byte>();
        }

        /// <summary>
        /// Delegates to the inherited single-line payment method helper.
        /// </summary>
        protected override IEnumerable<byte> GetPaymentMethodShortVersionData(TPrintableDocument document)
        {
            return GetPaymentMethodShortVersionDataLine(document);
        }

        /// <summary>
        /// Prints a leading line feed, then four lines, each formed by placing a value into a
        /// localized format template: variable symbol, constant symbol, order number and order
        /// date. EmptyIfNull turns missing symbols into blank values inside the template instead of
        /// passing null to string.Format.
        /// </summary>
        protected override IEnumerable<byte> GetSymbolsAndReceivedOrderInfoData(TPrintableDocument document)
        {
            List<byte> bytes = new List<byte>();
            bytes.AddRange(Printer.LineFeed);
            bytes.AddRange(Printer.FormatLongString(string.Format(GetLocalizedString("VariableSymbol"), document.SymVar.EmptyIfNull()), false));
            bytes.AddRange(Printer.LineFeed);
            bytes.AddRange(Printer.FormatLongString(string.Format(GetLocalizedString("ConstantSymbol"), document.SymConst.EmptyIfNull()), false));
            bytes.AddRange(Printer.LineFeed);
            bytes.AddRange(Printer.FormatLongString(string.Format(GetLocalizedString("ReceivedOrderNumber"), document.NumberOrder.EmptyIfNull()), false));
            bytes.AddRange(Printer.LineFeed);
            bytes.AddRange(Printer.FormatLongString(string.Format(GetLocalizedString("ReceivedOrderDate"), ConvertDateAsPrintableString(document.DateOrder)), false));
            bytes.AddRange(Printer.LineFeed);
            return bytes;
        }

        /// <summary>
        /// Joins the account number and bank code with a slash, for example "123456" and "0800"
        /// give "123456/0800". A null account, or either part empty, gives an empty string so no
        /// partial number is printed.
        /// </summary>
        private string GetBankAccountNumberWithBankCode(PrintableBankAccount printableBankAccount)
        {
            if (printableBankAccount == null)
            {
                return string.Empty;
            }

            bool accountNumberIsEmpty = printableBankAccount.AccountNo.IsNullOrEmpty();
            bool bankCodeIsEmpty = printableBankAccount.BankCode.IsNullOrEmpty();

            if (accountNumberIsEmpty || bankCodeIsEmpty)
            {
                return string.Empty;
            }
            return printableBankAccount.AccountNo + "/" + printableBankAccount.BankCode;
        }

        /// <summary>
        /// One line holds the due date label, one blank space and the converted due date.
        /// </summary>
        protected override IEnumerable<byte> GetDateDueData(TPrintableDocument document)
        {
            List<byte> bytes = new List<byte>();
            bytes.AddRange(Printer.GetBytes(GetLocalizedString("DueDate") + Printer.BlankSpace(1) + ConvertDateAsPrintableString(document.DateDue)));
            bytes.AddRange(Printer.LineFeed);
            return bytes;
        }
    }
}
