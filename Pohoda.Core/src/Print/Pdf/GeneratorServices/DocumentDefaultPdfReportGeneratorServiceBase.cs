/*
 * Builds the parameter set for the standard PDF of a document and picks the generator that renders
 * it. CreatePdfGeneratorParams gathers into one PdfGeneratorParams object the VAT rates valid for
 * the document, the cash register, bank account, company, user, payment type, amount to pay,
 * currency, sale voucher payments and language, reading most lookups from App.Session.
 * CreatePdfGenerator then chooses between PhPdfInvoice and PhPdfInvoiceNeplatce from two flags set
 * during that gathering. Subclasses supply the title format and may override GetPaymentTypeForPdf
 * and CalculateAmountToPay. ValidateQrCode lets derived code ask the user whether to continue when
 * a generated invoice reports QR code errors.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.EntityService.Services.GeneralLists;
using Pohoda.Core.Export;
using Pohoda.Core.Extensions;
using Pohoda.Core.Print.Pdf.ReportInfos;
using Pohoda.Core.Services;
using Pohoda.Core.Services.Calculations.Documents;
using Pohoda.Core.Util;
using Velsara.Common;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using Velsara.Pdf.Constants;
using Velsara.Pdf.Model;
using Velsara.Pdf.QrCode;

namespace Pohoda.Core.Print.Pdf.GeneratorServices
{
    public abstract class DocumentDefaultPdfReportGeneratorServiceBase<TDocument, TDocumentItem> : DocumentPdfReportGeneratorServiceBase<DefaultDocumentPdfReport<TDocument>, TDocument,
            TDocumentItem>
        where TDocument : Document<TDocumentItem>, new()
        where TDocumentItem : DocumentItem, new()
    {
        protected override async Task<PdfGeneratorParams<TDocument>> CreatePdfGeneratorParams(DefaultDocumentPdfReport<TDocument> report)
        {
            var parameters = new PdfGeneratorParams<TDocument>();
            var document = report.Data;
            parameters.Data = document;
            // The VAT rates come from the session for the date that the document calculation
            // service returns for this document, not for a fixed date.
            parameters.VatRateItems = Mvx.IoCProvider.Resolve<IVatRateItemService>()
                                         .GetVatRateItemsFromAppSession(Mvx.IoCProvider
                                                                           .Resolve<IDocumentCalculationService<TDocument, TDocumentItem>>()
                                                                           .GetDocumentVatRateValidityDate(document));

            // Only documents tied to a cash register get one. The lookup yields null when no
            // session cash register has the matching Guid, and CashRegister stays unset for other
            // documents.
            if (document is IAccountableDocument accountableDocument)
            {
                parameters.CashRegister = App.Session.CashRegisters.FirstOrDefault(x => x.Guid == accountableDocument.CashRegisterGuid);
            }

            GetBankAccount(document, parameters);
            parameters.Company = App.Session.Company;
            // This must follow the Company assignment on the line above. Together with HasVatItems
            // it decides the layout in CreatePdfGenerator.
            parameters.IsVatPayer = parameters.Company.PayerType == PayerTypeEnum.VatPayer;
            // The cast to IDocument selects the extension defined on that interface. A company
            // that is not a VAT payer still gets the VAT layout when any item carries VAT payer
            // data.
            parameters.HasVatItems = ((IDocument) document).HasItemWithVatPayerData();
            string userFullName = App.Session.UserInfo.FullName;
            // The user's full name is handed to the generator under the key UserFullName.
            parameters.Context = new System.Collections.Generic.Dictionary<string, object> {{"UserFullName", userFullName}};
            // PaymentTypeName starts empty, so it stays empty when the document has no payment
            // type. AdditionalData must exist before AddPaymentTypeToPdf writes into it.
            parameters.AdditionalData = new PdfAdditionalData {PaymentTypeName = string.Empty, UserEmail = App.Session.UserInfo.UserName};
            PaymentType paymentType = GetPaymentTypeForPdf(document);
            AddPaymentTypeToPdf(parameters, paymentType);
            // The base CalculateAmountToPay returns zero unless a subclass overrides it.
            parameters.AdditionalData.AmountToPay = await CalculateAmountToPay(report);
            // A foreign currency document gets its currency's code and symbol, or empty strings
            // when GetCurrency returns null. Any other document gets only the home currency
            // shortcut as its symbol and leaves the code unset.
            if (parameters.Data is IForeignCurrencyDocument foreignCurrencyDocument)
            {
                var currency = foreignCurrencyDocument.GetCurrency();
                parameters.AdditionalData.ForeignCurrencyCode = currency == null ? string.Empty : currency.Code;
                parameters.AdditionalData.ForeignCurrencySymbol = currency == null ? string.Empty : currency.Symbol;
            }
            else
            {
                parameters.AdditionalData.ForeignCurrencySymbol = SharedStrings.HomeCurrencyShortcut;
            }

            parameters.AdditionalData.PdfPrintingCultureInfo = report.PdfPrintingCultureInfo;
            parameters.AdditionalData.SaleVoucherPaymentTypes = AddSaleVoucherPaymentTypeToPdf(document);
            parameters.AdditionalData.IsRefundingSaleVoucher = GetIsRefundingSaleVoucherToPdf(document);
            // The language is set last, from the application locale: Czech or English.
            FillLanguageType(parameters);
            return parameters;
        }

        /// <summary>
        /// The default takes the payment type from documents implementing IPaymentTypeSupport and
        /// returns null for all others. Overrides may choose another source.
        /// </summary>
        protected virtual PaymentType GetPaymentTypeForPdf(TDocument document)
        {
            if (document is IPaymentTypeSupport invoiceWithPaymentType)
            {
                return invoiceWithPaymentType.GetPaymentType();
            }

            return null;
        }

        private void AddPaymentTypeToPdf(PdfGeneratorParams<TDocument> parameters, PaymentType paymentType)
        {
            if (paymentType == null)
            {
                return;
            }

            // The TryParse result is ignored. When the general code does not parse,
            // paymentTypeCode holds the enum's default value, and that value is still stored
            // below.
            Enum.TryParse(paymentType.GeneralPaymentTypeCode, out PaymentTypeEnum paymentTypeCode);
            parameters.AdditionalData.PaymentTypeName = paymentType.Name;
            parameters.AdditionalData.PaymentTypeCode = paymentTypeCode;
        }

        /// <summary>
        /// True only for a SaleVoucher whose refund type is FullRefund or NoReceipt. Every other
        /// document type gives false.
        /// </summary>
        private bool GetIsRefundingSaleVoucherToPdf(TDocument document)
        {
            return document is SaleVoucher saleVoucher && saleVoucher.RefundDocumentType.In(RefundDocumentTypeEnum.FullRefund,
                                                                                            RefundDocumentTypeEnum.NoReceipt);
        }

        /// <summary>
        /// Returns null for documents that are not sale vouchers and for sale vouchers without a
        /// payments list. When payments exist but none of them resolves, the result is an empty
        /// list.
        /// </summary>
        private System.Collections.Generic.List<SaleVoucherPaymentTypePdfInfo> AddSaleVoucherPaymentTypeToPdf(TDocument document)
        {
            if (document is SaleVoucher saleVoucher)
            {
                if (saleVoucher.SaleVoucherPayments != null)
                {
                    System.Collections.Generic.List<SaleVoucherPaymentTypePdfInfo> saleVoucherPaymentTypes =
                        new System.Collections.Generic.List<SaleVoucherPaymentTypePdfInfo>();
                    foreach (var saleVoucherPaymentType in saleVoucher.SaleVoucherPayments)
                    {
                        // A payment without a payment type Guid, or whose Guid matches no session
                        // payment type, is skipped, so the result can hold fewer entries than
                        // SaleVoucherPayments. For example, three payments with one unknown Guid
                        // give two entries.
                        if (saleVoucherPaymentType.PaymentTypeGuid.HasValue)
                        {
                            PaymentType paymentType = App.Session.PaymentTypes.FirstOrDefault(x => x.Guid == saleVoucherPaymentType.PaymentTypeGuid);
                            if (paymentType != null)
                            {
                                saleVoucherPaymentTypes.Add(new SaleVoucherPaymentTypePdfInfo()
                                                            {
                                                                Code = paymentType.GeneralPaymentTypeCode,
                                                                Name = paymentType.Name,
                                                                ReceivedAmountInHomeCurrency = saleVoucherPaymentType.ReceivedAmountInHomeCurrency,
                                                                ReceivedAmount = saleVoucherPaymentType.ReceivedAmount,
                                                                ExchangeRate = saleVoucherPaymentType.ExchangeRate,
                                                                ExchangeRateQuantity = saleVoucherPaymentType.ExchangeRateQuantity
                                                            });
                            }
                        }
                    }

                    return saleVoucherPaymentTypes;
                }
            }

            return null;
        }

        /// <summary>
        /// Writes BankAccount into the parameters instead of returning it. The value comes from the
        /// session when the document implements IBankAccountSupport, and is null when no account
        /// matches the Guid.
        /// </summary>
        private void GetBankAccount(TDocument document, PdfGeneratorParams<TDocument> parameters)
        {
            if (document is IBankAccountSupport documentWithBankAccount)
            {
                parameters.BankAccount = App.Session.BankAccounts.FirstOrDefault(x => x.Guid == documentWithBankAccount.BankAccountGuid);
            }
        }

        protected override Task<Velsara.Pdf.PDF.PrintSet> CreatePdfGenerator(PdfGeneratorParams<TDocument> parameters)
        {
            Velsara.Pdf.PDF.PrintSet result;
            // The VAT layout is used when the company is a VAT payer or the document has VAT payer
            // items. For example, a non-payer company with one such item still gets PhPdfInvoice.
            // Both constructors take the same arguments.
            if (parameters.IsVatPayer || parameters.HasVatItems)
            {
                result = new PhPdfInvoice<TDocument, TDocumentItem>(parameters.Data, parameters.BankAccount, parameters.CashRegister,
                                                                    parameters.Company, parameters.VatRateItems, parameters.AdditionalData,
                                                                    parameters.Context, parameters.Language);
            }
            else
            {
                result = new PhPdfInvoiceNeplatce<TDocument, TDocumentItem>(parameters.Data, parameters.BankAccount, parameters.CashRegister,
                                                                            parameters.Company, parameters.VatRateItems, parameters.AdditionalData,
                                                                            parameters.Context, parameters.Language);
            }

            return Task.FromResult(result);
        }

        /// <summary>
        /// The base does no work and returns zero. Subclasses override it to supply AmountToPay for
        /// the PDF.
        /// </summary>
        protected virtual Task<decimal> CalculateAmountToPay(DefaultDocumentPdfReport<TDocument> document)
        {
            return Task.FromResult(decimal.Zero);
        }

        /// <summary>
        /// Returns Ok unless printSet is a PdfInvoice with a non-empty QR code error list. In that
        /// case the user sees the errors and decides whether generation continues.
        /// </summary>
        protected async Task<CommonOperationResult> ValidateQrCode(Velsara.Pdf.PDF.PrintSet printSet)
        {
            // The negated comparison is true exactly when the error list is non-null and holds at
            // least one entry. A null list counts as no errors.
            if (printSet is Velsara.Pdf.PDF.PdfInvoice pdfInvoice && !(pdfInvoice.QrCodeValidationErrorList?.Any() != true))
            {
                var infoText = GetValidationErrors(pdfInvoice.QrCodeValidationErrorList);
                // It starts true, so if neither button action runs, the result is Ok. Cancel sets
                // it to false, which yields an Error with an empty message.
                bool canContinue = true;
                await Mvx.IoCProvider.Resolve<IUserInteractionService>()
                         .ShowDecisionDialogAsync(SharedStrings.ValidationOfQrCodeOnInvoice,
                                                  string.Join(Environment.NewLine, infoText) + Environment.NewLine + Environment.NewLine +
                                                  SharedStrings.DoYouStillWantToCreateInvoice, new DialogChoice()
                                                                                               {
                                                                                                   ButtonAction = () => canContinue = false,
                                                                                                   ButtonText = SharedStrings.DialogCancelButton
                                                                                               }, new DialogChoice()
                                                                                                  {
                                                                                                      ButtonAction = () => canContinue = true,
                                                                                                      ButtonText = SharedStrings.Continue
                                                                                                  });

                return canContinue ? CommonOperationResult.Ok() : CommonOperationResult.Error(string.Empty);
            }

            return CommonOperationResult.Ok();
        }

        /// <summary>
        /// The first line is a fixed heading. Each error then becomes the localized text for its
        /// code, a space and the error's own description. Codes other than the three known ones get
        /// an empty prefix, so an unknown code with description X gives " X".
        /// </summary>
        private System.Collections.Generic.List<string> GetValidationErrors(System.Collections.Generic.List<QrCodeValidationError> qrCodeValidationErrors)
        {
            var result = new System.Collections.Generic.List<string> {SharedStrings.ThereWereFollowingErrorsWhenValidatingQrCodeForPrintingOnTheInvoice};
            foreach (QrCodeValidationError qrCodeValidationError in qrCodeValidationErrors)
            {
                string errorCodeDescription = string.Empty;
                if ("ERROR_INVALID_STRUCTURE" == qrCodeValidationError.ErrorCode)
                {
                    errorCodeDescription = SharedStrings.BadKeyStructure;
                }
                else if ("ERROR_INVALID_LENGTH" == qrCodeValidationError.ErrorCode)
                {
                    errorCodeDescription = SharedStrings.TooLongString;
                }
                else if ("ERROR_REQUIRED_PROPERTY_IS_EMPTY" == qrCodeValidationError.ErrorCode)
                {
                    errorCodeDescription = SharedStrings.RequiredMandatoryKeys;
                }

                result.Add(errorCodeDescription + " " + qrCodeValidationError.ErrorDescription);
            }

            return result;
        }
    }
}
