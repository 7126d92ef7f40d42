/*
 * Czech rounding provider for received invoices. It offers both VAT rounding types and all four
 * document rounding types.
 */
using System.Collections.Generic;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Velsara.Calculations.Rounding.Enums;

namespace Pohoda.Core.Services.Calculations.Rounding.Czech
{
    public class ReceivedInvoiceCzechDocumentRoundingInfoByDocumentProvider : CzechDocumentRoundingInfoByDocumentProviderBase<ReceivedInvoice, ReceivedInvoiceItem>
    {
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
        /// All four document rounding types are offered, without the licence or payment-type checks
        /// of the base.
        /// </summary>
        protected override List<SupportedDocumentRoundingTypeEnum> GetAllowedDocumentRoundingList(ReceivedInvoice newDocument)
        {
            return new()
            {
                SupportedDocumentRoundingTypeEnum.None,
                SupportedDocumentRoundingTypeEnum.Significant,
                SupportedDocumentRoundingTypeEnum.Whole,
                SupportedDocumentRoundingTypeEnum.AutoSignificant
            };
        }
    }
};
