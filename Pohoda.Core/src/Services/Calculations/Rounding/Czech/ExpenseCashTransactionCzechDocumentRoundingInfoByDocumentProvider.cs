/*
 * Czech rounding provider for expense cash transactions. It always allows copying rounding, and it
 * offers the full VAT and document rounding lists regardless of licence or payment type.
 */
using System.Collections.Generic;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Velsara.Calculations.Rounding.Enums;

namespace Pohoda.Core.Services.Calculations.Rounding.Czech
{
    public class ExpenseCashTransactionCzechDocumentRoundingInfoByDocumentProvider : CzechDocumentRoundingInfoByDocumentProviderBase<ExpenseCashTransaction, ExpenseCashTransactionItem>
    {
        /// <summary>
        /// Rounding is copied whatever the payment types of the two documents.
        /// </summary>
        protected override bool CanCopyRoundingAccordingToPaymentType(ExpenseCashTransaction newDocument,
            ExpenseCashTransaction originalDocument)
        {
            return true;
        }

        /// <summary>
        /// Both VAT rounding types are offered, with no licence check.
        /// </summary>
        protected override List<SupportedVatRoundingTypeEnum> GetAllowedVatRoundingList()
        {
            return new()
            {
                SupportedVatRoundingTypeEnum.None,
                SupportedVatRoundingTypeEnum.AutomaticCalculation
            };
        }

        /// <summary>
        /// All four document rounding types are offered for any document, with no licence or
        /// payment-type check.
        /// </summary>
        protected override List<SupportedDocumentRoundingTypeEnum> GetAllowedDocumentRoundingList(
            ExpenseCashTransaction newDocument)
        {
            return new List<SupportedDocumentRoundingTypeEnum>
            {
                SupportedDocumentRoundingTypeEnum.None,
                SupportedDocumentRoundingTypeEnum.Significant,
                SupportedDocumentRoundingTypeEnum.Whole,
                SupportedDocumentRoundingTypeEnum.AutoSignificant
            };
        }
    }
};
