/*
 * Carries a cash transaction and two lists of liquidated-document info as one object; the
 * constructor stores the given references, so the lists stay shared with the caller rather than
 * copied.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using System.Collections.Generic;

namespace Pohoda.Core.ViewModels.Documents.CashTransaction
{
    public class DocumentPaymentPickerTransferData
    {
        /// <summary>
        /// The type name is fully qualified because the enclosing namespace also ends in
        /// CashTransaction, which would otherwise shadow the data model type.
        /// </summary>
        public Pohoda.Core.DataModels.Documents.CashTransaction CashTransaction { get; set; }
        public List<LiquidatedDocumentInfo> CurrentlyLiquidatedAmounts { get; set; }
        public List<LiquidatedDocumentInfo> LiquidatedAmountDifferences { get; set; }

        public DocumentPaymentPickerTransferData(DataModels.Documents.CashTransaction cashTransaction, List<LiquidatedDocumentInfo> currentlyLiquidatedAmounts, List<LiquidatedDocumentInfo> liquidatedAmountDifferences)
        {
            CashTransaction = cashTransaction;
            CurrentlyLiquidatedAmounts = currentlyLiquidatedAmounts;
            LiquidatedAmountDifferences = liquidatedAmountDifferences;
        }
    }

}
