/*
 * Pairs one cash transaction document with its list of liquidated document infos; the constraints
 * bind the document to its item type.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using System.Collections.Generic;

namespace Pohoda.Core.DataModels
{
    public class CashTransactionWithLiquidationInfos<TDocument, TDocumentItem>
        where TDocument : CashTransaction<TDocumentItem>
        where TDocumentItem : CashTransactionItem, new()
    {
        public TDocument CashTransaction { get; set; }

        public List<LiquidatedDocumentInfo> LiquidationInfos { get; set; }
    }
}
