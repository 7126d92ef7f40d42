/*
 * Extends bill-of-delivery sharing for documents that carry liquidations. After the base loading,
 * initialization fetches the amount still to pay from the liquidation service and then decides
 * whether a payment QR code may be generated. That decision controls the base class's QR image
 * attachment. It also controls the payment block appended to the email text, which gives the
 * amount, currency, variable symbol, bank account and where the QR code can be found.
 */
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.EntityService;
using Pohoda.Core.Extensions;
using Pohoda.Core.Print.Pdf.ReportInfos;
using Pohoda.Core.Util;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Services.DocumentSharing.Documents;

public abstract class DocumentWithLiquidationsSharingServiceBase<TDocument, TDocumentItem, TLiquidation,
        TBillOfDeliveryPdfReport>
    : BillOfDeliverySharingServiceBase<TDocument, TDocumentItem, TBillOfDeliveryPdfReport>
    where TDocument : DocumentWithLiquidations<TDocumentItem>, new()
    where TDocumentItem : DocumentItem, new()
    where TLiquidation : Liquidation, new()
    where TBillOfDeliveryPdfReport : BillOfDeliveryPdfReportBase<TDocument>
{
    public decimal AmountToPay { get; set; }

    protected override async Task InitializeDocumentAndAdditionalInfo(TDocument document)
    {
        // Order matters here: the amount needs the loaded Document, and the QR decision needs both
        // BankAccount and AmountToPay.
        await base.InitializeDocumentAndAdditionalInfo(document);
        await PrepareAmountToPayForQrCode();
        CanGenerateQrCodeWithDocument = CanGenerateQrCode();
    }

    private bool CanGenerateQrCode()
    {
        var paymentType = Document.GetPaymentType();
        var isQrCodeFeatureAllowed = App.Session.Company.IsQrCodeGeneratingEnabledForPdf;
        // A null BankAccount makes the IBAN check evaluate to null, which is not false, so it
        // fails the same way a blank IBAN does.
        if (isQrCodeFeatureAllowed &&
            BankAccount?.IBAN.IsNullOrWhiteSpace() == false &&
            paymentType.GeneralPaymentTypeCode == "transfer")
        {
            // Only a positive amount qualifies; an amount of 0 or below gets no QR code.
            return AmountToPay > 0;
        }

        return false;
    }

    private async Task PrepareAmountToPayForQrCode()
    {
        var amountToPayInDocumentCurrency = await Mvx.IoCProvider.Resolve<IDocumentWithLiquidationService<TDocument, TLiquidation>>().GetAmountToPayAsync(Document);
        AmountToPay = amountToPayInDocumentCurrency;
    }

    protected override string GetAdditionalEmailText(string environmentNewLine)
    {
        if (CanGenerateQrCodeWithDocument == false)
        {
            return string.Empty;
        }

        var currencyCode = GetCurrencyCode();
        var bankAccountNumber = GetBankAccountNumber();
        // For example, 1234.5 in the N format prints as 1,234.50 in an English culture, followed
        // by the currency code.
        return environmentNewLine + environmentNewLine + SharedStrings.PaymentInformation + environmentNewLine +
               $"{SharedStrings.EmailTextAmountToPay} {AmountToPay:N} {currencyCode}" + environmentNewLine +
               $"{SharedStrings.EmailTextVariableSymbol} {Document.SymVar}" + environmentNewLine +
               $"{GetEmailTextBankInfo()} {bankAccountNumber}" + environmentNewLine + environmentNewLine +
               $"{GetEmailTextQrCodeInfo()}" + environmentNewLine;
    }

    private string GetCurrencyCode()
    {
        if (Document is not IForeignCurrencyDocument foreignCurrencyDocument)
        {
            return SharedStrings.DefaultCurrencyCode;
        }

        // Looks the currency up in the session's currency list. A document that is not a
        // foreign-currency document, or an unknown guid, falls back to the default currency code.
        var currency = App.Session.Currencies.Find(x => x.Guid == foreignCurrencyDocument.CurrencyGuid);
        if (currency == null)
        {
            return SharedStrings.DefaultCurrencyCode;
        }

        return currency.GetSymbolOrCode();
    }

    private string GetBankAccountNumber()
    {
        // Retries the lookup in case BankAccount is still unset; if it stays null, the account
        // part of the text is empty.
        if (BankAccount == null)
        {
            InitializeBankAccount(Document);
        }

        if (BankAccount == null)
        {
            return string.Empty;
        }
        
        if (ApplicationLocale.IsCzech)
        {
            // For example, account 1234 with bank code 5678 gives 1234/5678.
            return BankAccount.AccountNo + "/" + BankAccount.BankCode;
        }

        return BankAccount.IBAN;
    }

    private string GetEmailTextBankInfo()
    {
        if (ApplicationLocale.IsCzech)
        {
            return SharedStrings.EmailTextBankAccountNumber;
        }

        return SharedStrings.BankAccountIBAN + ":";
    }

    private string GetEmailTextQrCodeInfo()
    {
        // The QR hint depends on the platform: Android uses one string and all other platforms use
        // another.
        if (AppFeatureDetection.IsAndroidPlatform)
        {
            return SharedStrings.EmailTextQrCodeInAttached;
        }

        return SharedStrings.EmailTextQrCodeInBody;
    }
}
