/*
 * Slovak rounding info for cash transactions. It differs from the base only in VAT rounding: a
 * transaction with liquidation gets None, and any other transaction gets NoneEveryRate.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Velsara.Calculations.Rounding.Enums;
using Pohoda.Core.DataModels.Extensions.Documents.CashTransactions;

namespace Pohoda.Core.Services.Calculations.Rounding.Slovak
{
    public class CashTransactionSlovakDocumentRoundingInfoByDocumentProvider : SlovakDocumentRoundingInfoByDocumentProviderBase<CashTransaction, CashTransactionItem>
    {
        protected override SupportedVatRoundingTypeEnum GetVatRoundingType(CashTransaction document)
        {
            return document.IsWithLiquidation() ? SupportedVatRoundingTypeEnum.None : SupportedVatRoundingTypeEnum.NoneEveryRate;
        }
    }
}
