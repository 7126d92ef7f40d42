/*
 * Builds the printer byte stream for each invoice section by overriding hooks of
 * DocumentPrintManager. Each override returns the bytes of one section, made from Printer commands
 * (line feeds, bold on/off, GetBytes, FormatLongString) and localized labels. Sections that do not
 * apply return an empty sequence. Several sections end with an extra line feed so that a blank
 * line follows them. The VAT-payer print version decides both the title and whether the tax date
 * line appears.
 */
using Velsara.Print.Models;
using Velsara.Print.Models.Documents;
using System.Collections.Generic;
using System.Linq;
using Velsara.Print.TextFormatting.Tables;
using static Velsara.Common.Extensions.StringExtensions;

namespace Velsara.Print.Managers
{
    /// <summary>
    /// Třída zajišťuje přípravu dat na tisk faktur (přijatých i vydaných).
    /// </summary>
    public class InvoicePrintManager : DocumentPrintManager<PrintableInvoice>
    {
        /// <summary>
        /// The table data generator is only handed to the base class, and this class keeps no state
        /// of its own.
        /// </summary>
        public InvoicePrintManager(PrintableTablePrintDataGenerator dataGenerator) : base(dataGenerator)
        {
        }

        #region Protected methods

        /// <summary>
        /// Metoda vrací název faktury na základě toho, zda je dokument tisknut ve verzi pro plátce daně.
        /// </summary>
        protected override string GetDocumentName(PrintableInvoice document)
        {
            // IsVatPayerPrintVersion from the base class picks the label: the tax-document label
            // for a VAT-payer print, otherwise the plain invoice label.
            return IsVatPayerPrintVersion(document) ? GetLocalizedString("InvoiceTaxDocument") : GetLocalizedString("Invoice");
        }

        protected override IEnumerable<byte> GetSymbolsAndReceivedOrderInfoData(PrintableInvoice document)
        {
            // Emits variable symbol, constant symbol, received order number and received order
            // date, each on its own line, with a line feed before the first and after each one.
            // The localized strings serve as format patterns that receive the value as the single
            // argument.
            var symbolsAndReceivedOrderInfoData = new List<byte>();

            symbolsAndReceivedOrderInfoData.AddRange(Printer.LineFeed);
            // Each symbol goes through EmptyIfNull before formatting, and the whole line goes
            // through FormatLongString rather than plain GetBytes.
            symbolsAndReceivedOrderInfoData.AddRange(Printer.FormatLongString(string.Format(GetLocalizedString("VariableSymbol"), document.SymVar.EmptyIfNull())));
            symbolsAndReceivedOrderInfoData.AddRange(Printer.LineFeed);
            symbolsAndReceivedOrderInfoData.AddRange(Printer.FormatLongString(string.Format(GetLocalizedString("ConstantSymbol"), document.SymConst.EmptyIfNull())));
            symbolsAndReceivedOrderInfoData.AddRange(Printer.LineFeed);
            symbolsAndReceivedOrderInfoData.AddRange(Printer.FormatLongString(string.Format(GetLocalizedString("ReceivedOrderNumber"), document.NumberOrder.EmptyIfNull())));
            symbolsAndReceivedOrderInfoData.AddRange(Printer.LineFeed);
            symbolsAndReceivedOrderInfoData.AddRange(Printer.FormatLongString(string.Format(GetLocalizedString("ReceivedOrderDate"), ConvertDateAsPrintableString(document.DateOrder))));
            symbolsAndReceivedOrderInfoData.AddRange(Printer.LineFeed);

            return symbolsAndReceivedOrderInfoData;
        }

        protected override IEnumerable<byte> GetDateTaxData(PrintableInvoice document)
        {
            var dateTaxData = new List<byte>();
            // When the invoice is not a VAT-payer print, the tax date section is dropped
            // completely, so not even its line feed is written.
            if (!IsVatPayerPrintVersion(document)) { return dateTaxData; }

            // The label and the date are joined by one blank on a single line and encoded with
            // GetBytes, without FormatLongString.
            dateTaxData.AddRange(Printer.GetBytes(
                GetLocalizedString("PrintVatDate")
                + Printer.BlankSpace(1)
                + ConvertDateAsPrintableString(document.DateTax)));
            dateTaxData.AddRange(Printer.LineFeed);

            return dateTaxData;
        }

        protected override IEnumerable<byte> GetDateDueData(PrintableInvoice document)
        {
            // Unlike the tax date, the due date line is written for every invoice, whatever the
            // VAT version.
            var dueData = new List<byte>();

            dueData.AddRange(Printer.GetBytes(
                GetLocalizedString("DueDate")
                + Printer.BlankSpace(1)
                + ConvertDateAsPrintableString(document.DateDue)));
            dueData.AddRange(Printer.LineFeed);

            return dueData;
        }

        protected override IEnumerable<byte> GetFinalCustomer(PrintableInvoice document)
        {
            var finalCustomerData = new List<byte>();

            // With no final customer, not even the section header is printed.
            if (document.PrintableFinalCustomer == null) { return Enumerable.Empty<byte>(); }

            finalCustomerData.AddRange(Printer.GetBytes(GetLocalizedString("FinalCustomer")));
            finalCustomerData.AddRange(Printer.LineFeed);

            // Each address part is printed only when it is non-empty, so missing fields leave no
            // empty lines. The company name is the only part printed in bold.
            if (!string.IsNullOrEmpty(document.PrintableFinalCustomer.CompanyName))
            {
                finalCustomerData.AddRange(Printer.BoldOn);
                finalCustomerData.AddRange(Printer.FormatLongString(document.PrintableFinalCustomer.CompanyName));
                finalCustomerData.AddRange(Printer.BoldOff);
                finalCustomerData.AddRange(Printer.LineFeed);
            }

            if (!string.IsNullOrEmpty(document.PrintableFinalCustomer.Division))
            {
                finalCustomerData.AddRange(Printer.GetBytes(document.PrintableFinalCustomer.Division));
                finalCustomerData.AddRange(Printer.LineFeed);
            }

            if (!string.IsNullOrEmpty(document.PrintableFinalCustomer.Name))
            {
                finalCustomerData.AddRange(Printer.GetBytes(document.PrintableFinalCustomer.Name));
                finalCustomerData.AddRange(Printer.LineFeed);
            }

            if (!string.IsNullOrEmpty(document.PrintableFinalCustomer.Street))
            {
                finalCustomerData.AddRange(Printer.FormatLongString(document.PrintableFinalCustomer.Street));
                finalCustomerData.AddRange(Printer.LineFeed);
            }

            // Zip and city share one line when either is present. If one is missing, the line
            // still holds the separating blank: for example, a null zip and city "Brno" give "
            // Brno".
            if (!string.IsNullOrEmpty(document.PrintableFinalCustomer.Zip)
                || !string.IsNullOrEmpty(document.PrintableFinalCustomer.City))
            {
                finalCustomerData.AddRange(Printer.FormatLongString(document.PrintableFinalCustomer.Zip + Printer.BlankSpace(1) + document.PrintableFinalCustomer.City));
                finalCustomerData.AddRange(Printer.LineFeed);
            }
            // This extra line feed leaves a blank line after the final customer block.
            finalCustomerData.AddRange(Printer.LineFeed);

            return finalCustomerData;
        }

        protected override IEnumerable<byte> GetPaymentMethodShortVersionData(PrintableInvoice document)
        {
            // Invoices use the base class's single-line payment method output for the short
            // version.
            return GetPaymentMethodShortVersionDataLine(document);
        }

        protected override IEnumerable<byte> GetIssuedByUserExpandedData(PrintableInvoice document)
        {
            // Invoices print no expanded "issued by" section.
            return Enumerable.Empty<byte>();
        }

        protected override IEnumerable<byte> GetBankAccountData(PrintableInvoice document)
        {
            var bankAccountData = new List<byte>();

            // Without a bank account, a single line feed is still written, so a blank line stands
            // in for the block.
            if (document.PrintableBankAccount == null)
            {
                bankAccountData.AddRange(Printer.LineFeed);
                return bankAccountData;
            }

            // Without an IBAN, only the domestic account number is printed. With an IBAN, the
            // account number, IBAN, bank name and SWIFT follow in that order.
            if (document.PrintableBankAccount.Iban.IsNullOrEmpty())
            {
                bankAccountData.AddRange(Printer.GetBytes(GetLocalizedString("AccountNumber")));
                bankAccountData.AddRange(Printer.LineFeed);

                bankAccountData.AddRange(Printer.GetBytes(
                    GetBankAccountNumberWithBankCode(document.PrintableBankAccount)));
                bankAccountData.AddRange(Printer.LineFeed);
            }
            else
            {
                //Account number with bank code
                bankAccountData.AddRange(Printer.GetBytes(GetLocalizedString("AccountNumber")));
                bankAccountData.AddRange(Printer.LineFeed);

                bankAccountData.AddRange(Printer.GetBytes(GetBankAccountNumberWithBankCode(document.PrintableBankAccount)));
                bankAccountData.AddRange(Printer.LineFeed);

                //IBAN
                bankAccountData.AddRange(Printer.GetBytes(GetLocalizedString("Iban")));
                bankAccountData.AddRange(Printer.LineFeed);

                bankAccountData.AddRange(Printer.GetBytes(document.PrintableBankAccount.Iban));
                bankAccountData.AddRange(Printer.LineFeed);

                //Bank
                bankAccountData.AddRange(Printer.GetBytes(GetLocalizedString("Bank")));
                // The bank name comes right after its label on the same line, and no separator is
                // added here.
                bankAccountData.AddRange(Printer.GetBytes(document.PrintableBankAccount.BankName));
                bankAccountData.AddRange(Printer.LineFeed);

                //SWIFT
                bankAccountData.AddRange(Printer.GetBytes(GetLocalizedString("Swift")));
                bankAccountData.AddRange(Printer.GetBytes(document.PrintableBankAccount.Swift));
                bankAccountData.AddRange(Printer.LineFeed);
            }
            // This closing line feed is written for both branches, leaving a blank line after the
            // block.
            bankAccountData.AddRange(Printer.LineFeed);

            return bankAccountData;
        }

        protected override IEnumerable<byte> GetCashRegisterData(PrintableInvoice document)
        {
            var cashRegisterData = new List<byte>();
            // The section is skipped both when no cash register is given and when its name is
            // empty. Otherwise the label, the name and a blank line are written.
            if (document.PrintableCashRegister == null || document.PrintableCashRegister.Name.IsNullOrEmpty()) { return Enumerable.Empty<byte>(); }

            cashRegisterData.AddRange(Printer.GetBytes(GetLocalizedString("CashRegister")));
            cashRegisterData.AddRange(Printer.LineFeed);

            cashRegisterData.AddRange(Printer.GetBytes(document.PrintableCashRegister.Name));
            cashRegisterData.AddRange(Printer.LineFeed);
            cashRegisterData.AddRange(Printer.LineFeed);

            return cashRegisterData;
        }

        protected override IEnumerable<byte> GetNoticeData(PrintableInvoice document)
        {
            var noticeData = new List<byte>();

            // The company's invoice warning text is printed through FormatLongString and followed
            // by one line feed.
            noticeData.AddRange(Printer.FormatLongString(document.Company.InvWarning));
            noticeData.AddRange(Printer.LineFeed);

            return noticeData;
        }

        #endregion

        #region Private methods

        private string GetBankAccountNumberWithBankCode(PrintableBankAccount printableBankAccount)
        {
            // If the account is null or either part is empty, an empty string is returned. The
            // caller then prints only a line feed after the account number label.
            if (printableBankAccount == null
                || printableBankAccount.AccountNo.IsNullOrEmpty()
                || printableBankAccount.BankCode.IsNullOrEmpty())
            { return string.Empty; }

            // For example, AccountNo "123456789" and BankCode "0100" give "123456789/0100".
            return printableBankAccount.AccountNo + "/" + printableBankAccount.BankCode;
        }

        #endregion
    }
}
