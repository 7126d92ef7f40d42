/*
 * Adapts the PdfInvoice layout for an issuer who is not a VAT payer. It fixes IsNonVatPayer to
 * true and shows an empty taxable-supply date under the localized "NoPayerVatCompany" caption. It
 * picks the document title from the document type, using the VAT-payer wording only when an item
 * carries a non-zero VAT rate. It also moves the recapitulation position and sets the footer's
 * minimum height. Rekapitulace is overridden with an empty body, so this class writes nothing for
 * the recapitulation.
 */
using System.Collections.Generic;
using Velsara.Pdf.Constants;
using Velsara.Pdf.Model;
using Mivoza.Pdf.Graphics;

namespace Velsara.Pdf.PDF
{
    public abstract class PdfInvoiceNeplatce : PdfInvoice
    {

        protected override bool IsNonVatPayer
        {
            get { return true; }
        }

         /// <summary>
         /// The caption slot used for the supply date shows the localized non-payer text, and
         /// datUskutecneni supplies an empty value beside it.
         /// </summary>
         protected override string DatUskutecneniPopisek
        {
            get
            {
                return GetLocalizedString("NoPayerVatCompany");
            }
        }

        protected override string datUskutecneni
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// This is the relative vertical position of the recapitulation block: 0.86 normally, or
        /// the smaller 0.78 when IsIEetDocument is true.
        /// </summary>
        protected override float RekapitulaceY
        {
            get
            {
                if (!IsIEetDocument)
                    return 0.86f;
                else
                {
                    return 0.78f;
                }
            }
        }

        /// <summary>
        /// The brush is black, so the non-payer caption prints in the standard text color.
        /// </summary>
        protected override PdfBrush datUskutecneniBrush
        {
            get
            {
                return PdfRendererConstants.BlackBrush;
            }
        }

        /// <summary>
        /// Chooses a localized title format for DocumentTypeParsed, then fills CisloDokladu into
        /// its {0} placeholder. For IssuedInvoice, SaleVoucher, SaleVoucherDeposit and
        /// SaleVoucherWithdrawal, the VatPayer variant is used whenever HasItemWithNonZeroVatRate
        /// is true. Any type without a case throws NotImplementedException.
        /// </summary>
        protected override string InvoiceDokladPopisek
        {
            get
            {
                string invoiceDokladPopisek = string.Empty;
                switch (DocumentTypeParsed)
                {
                    case Common.Constants.Enums.DocumentTypeEnum.IssuedInvoice:
                        {
                            invoiceDokladPopisek =
                                HasItemWithNonZeroVatRate
                                    ? GetLocalizedString("VatPayerInvoiceNumberOf")
                                    : GetLocalizedString("InvoiceNumberOf");
                            break;
                        }
                    case Common.Constants.Enums.DocumentTypeEnum.IssuedInvoiceCorrectiveTaxDocument:
                        {
                            invoiceDokladPopisek = GetLocalizedString("IssuedInvoiceCorrectiveTaxDocumentNumberOf");
                            break;
                        }
                    case Common.Constants.Enums.DocumentTypeEnum.IssuedInvoiceCreditNote:
                        {
                            invoiceDokladPopisek = GetLocalizedString("IssuedInvoiceCreditNoteNumberOf");
                            break;
                        }
                    case Common.Constants.Enums.DocumentTypeEnum.IssuedInvoiceDebitNote:
                        {
                            invoiceDokladPopisek = GetLocalizedString("IssuedInvoiceDebitNoteNumberOf");
                            break;
                        }
                    case Common.Constants.Enums.DocumentTypeEnum.AdvanceInvoice:
                        {
                            invoiceDokladPopisek = GetLocalizedString("AdvanceInvoiceNumberOf");
                            break;
                        }
                    case Common.Constants.Enums.DocumentTypeEnum.ReceiptCashTransaction:
                        {
                            // A receipt additionally needs IsCashTransactionWithLiquidation to be
                            // false. For example, a receipt with a 21 % item and no liquidation
                            // gets the VatPayer title. The same receipt with liquidation gets the
                            // plain receipt title.
                            invoiceDokladPopisek = HasItemWithNonZeroVatRate && !IsCashTransactionWithLiquidation
                                                       ? GetLocalizedString("VatPayerReceiptCashTransactionNumberOf")
                                                       : GetLocalizedString("ReceiptCashTransactionNumberOf");
                            break;
                        }
                    case Common.Constants.Enums.DocumentTypeEnum.ExpenseCashTransaction:
                        {
                            invoiceDokladPopisek = GetLocalizedString("ExpenseCashTransactionNumberOf");
                            break;
                        }
                    case Common.Constants.Enums.DocumentTypeEnum.SaleVoucher:
                        {
                            invoiceDokladPopisek = HasItemWithNonZeroVatRate
                                                       ? GetLocalizedString("VatPayerSaleVoucherNumberOf")
                                                       : GetLocalizedString("SaleVoucherNumberOf");
                            break;
                        }
                    case Common.Constants.Enums.DocumentTypeEnum.SaleVoucherDeposit:
                        {
                            invoiceDokladPopisek = HasItemWithNonZeroVatRate ? GetLocalizedString("VatPayerDepositNumberOf") : GetLocalizedString("DepositNumberOf");
                            break;
                        }
                    case Common.Constants.Enums.DocumentTypeEnum.SaleVoucherWithdrawal:
                        {
                            invoiceDokladPopisek = HasItemWithNonZeroVatRate
                                                       ? GetLocalizedString("VatPayerWithdrawalNumberOf")
                                                       : GetLocalizedString("WithdrawalNumberOf");
                            break;
                        }
                    case Common.Constants.Enums.DocumentTypeEnum.ReceivedOrder:
                        {
                            invoiceDokladPopisek = GetLocalizedString("ReceivedOrderTitle");
                            break;
                        }

                    // These three cases insert CisloDokladu themselves, and their result still
                    // passes through the final string.Format at the end.
                    case Common.Constants.Enums.DocumentTypeEnum.IssueSlip:
                        {
                            invoiceDokladPopisek = string.Format(GetLocalizedString("IssueSlipTitle"), CisloDokladu);
                            break;
                        }

                    case Common.Constants.Enums.DocumentTypeEnum.IssuedOffer:
                        {
                            invoiceDokladPopisek = string.Format(GetLocalizedString("IssuedOfferTitle"), CisloDokladu);
                            break;
                        }

                    case Common.Constants.Enums.DocumentTypeEnum.ReceivedInvoice:
                        {
                            invoiceDokladPopisek = string.Format(GetLocalizedString("ReceivedInvoiceTitleNonPayer"), CisloDokladu);
                            break;
                        }

                    // Reaching this branch means a document type that has no title here; the
                    // exception is thrown instead of returning an empty title.
                    default:
                        throw new System.NotImplementedException();
                }

                // Example: a format "Invoice {0}" with CisloDokladu "F123" yields "Invoice F123".
                return string.Format(invoiceDokladPopisek, CisloDokladu);
            }
        }

        /// <summary>
        /// This is the footer's minimum height, given as the relative value 0.175.
        /// </summary>
        protected override float FooterMinHeight
        {
            get
            {
                return 0.175f;
            }
        }

        /// <summary>
        /// All arguments go straight to PdfInvoice; the non-payer behaviour comes entirely from
        /// this class's overrides.
        /// </summary>
        protected PdfInvoiceNeplatce(PdfAdditionalData pdfAdditionalData, Dictionary<string, object> context, LanguageTypeEnum language)
            : base(pdfAdditionalData, context, language)
        {
        }

        /// <summary>
        /// REKAPITULACE 
        /// </summary>
        protected override void Rekapitulace(decimal pricePDPlow, decimal pricePDPhigh, decimal pricePdp, decimal pricePDPthird)
        {
        }
    }
}
