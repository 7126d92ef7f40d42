/*
 * Gives received invoices fixed rounding choices: both VAT rounding types and the full set of
 * document rounding types are offered with no licence or payment-type check. The liquidation-aware
 * base, given the invoice, item and liquidation types, supplies the rest of the rounding
 * behaviour.
 */
using System.Collections.Generic;
using Velsara.Calculations.Rounding.Enums;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.DataModels.Liquidations;

namespace Pohoda.Core.Services.Calculations.Rounding.Slovak
{
    /// <summary>
    /// Received invoices offer every rounding type regardless of licence, but still block 5-cent
    /// rounding once liquidated.
    /// </summary>
    public class ReceivedInvoiceSlovakDocumentRoundingInfoByDocumentProvider : DocumentWithLiquidationSlovakDocumentRoundingInfoByDocumentProviderBase<ReceivedInvoice, ReceivedInvoiceItem, ReceivedInvoiceLiquidation>
    {
        /// <summary>
        /// A new list is built on each call, so a caller that edits it cannot change what later
        /// calls return.
        /// </summary>
        protected override List<SupportedVatRoundingTypeEnum> GetAllowedVatRoundingList()
        {
            return new List<SupportedVatRoundingTypeEnum>
            {
                SupportedVatRoundingTypeEnum.None, 
                SupportedVatRoundingTypeEnum.Mathematics_10ths_Cents
            };
        }

        /// <summary>
        /// The document argument is ignored, so every invoice gets these eleven types, in the same
        /// order the Slovak base uses for a licence variant other than None.
        /// </summary>
        protected override List<SupportedDocumentRoundingTypeEnum> GetAllowedDocumentRoundingList(ReceivedInvoice newDocument)
        {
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
