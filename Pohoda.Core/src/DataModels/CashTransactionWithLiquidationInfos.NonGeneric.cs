/*
 * Pairs a receipt cash transaction with a list of liquidated document infos, both held in plain
 * settable properties.
 */
using System.Collections.Generic;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Interfaces;

namespace Pohoda.Core.DataModels
{
    public class CashTransactionWithLiquidationInfos
    {
        public ReceiptCashTransaction CashTransaction {get;set;}
        public List<LiquidatedDocumentInfo> LiquidationInfos {get;set;}
    }
}
