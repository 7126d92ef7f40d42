/*
 * Fixes the rounding choices offered for expense cash transactions. The VAT and document rounding
 * lists are returned as constant lists instead of being worked out from the licence or from the
 * document's payment type. Each call builds a new list, so a caller that edits the result does not
 * change what later calls return.
 */
using System.Collections.Generic;
using Velsara.Calculations.Rounding.Enums;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Services.Calculations.Rounding.Slovak
{
    /// <summary>
    /// Only the two allowed-list methods are overridden here; automatic choice, caching and
    /// validity checks are inherited.
    /// </summary>
    public class ExpenseCashTransactionSlovakDocumentRoundingInfoByDocumentProvider : CashTransactionSlovakDocumentRoundingInfoByDocumentProviderBase<ExpenseCashTransaction, ExpenseCashTransactionItem>
    {
        /// <summary>
        /// Overrides the licence-based list: both VAT rounding types are offered whatever the
        /// licence variant.
        /// </summary>
        protected override List<SupportedVatRoundingTypeEnum> GetAllowedVatRoundingList()
        {
            // These are the same two entries the Slovak base builds for a licence variant other
            // than None, but no licence check is made here.
            return new List<SupportedVatRoundingTypeEnum>
            {
                SupportedVatRoundingTypeEnum.None, 
                SupportedVatRoundingTypeEnum.Mathematics_10ths_Cents
            };
        }

        /// <summary>
        /// The full rounding list is offered regardless of licence variant or payment type, unlike
        /// the base behaviour.
        /// </summary>
        protected override List<SupportedDocumentRoundingTypeEnum> GetAllowedDocumentRoundingList(ExpenseCashTransaction newDocument)
        {
            // The newDocument argument is never read, so every document, including null, gets the
            // same eleven types in the same order as the Slovak base's full list.
            return new List<SupportedDocumentRoundingTypeEnum>
            {
                SupportedDocumentRoundingTypeEnum.None,
                SupportedDocumentRoundingTypeEnum.Math5Cent,
                SupportedDocumentRoundingTypeEnum.Math2Half,
                SupportedDocumentRoundingTypeEnum.Mathematics_1h,
                SupportedDocumentRoundingTypeEnum.Math10X,
                SupportedDocumentRoundingTypeEnum.Math50X,
                SupportedDocumentRoundingTypeEnum.Math2One,
                SupportedDocumentRoundingTypeEnum.Math100X,
                SupportedDocumentRoundingTypeEnum.Math500X,
                SupportedDocumentRoundingTypeEnum.Math2X,
                SupportedDocumentRoundingTypeEnum.Math10X50,
            };
        }
    }
}
