/*
 * Adjusts the Slovak rounding rules for cash transactions: the 5-cent date test uses the payment
 * date, and the payment-type test always passes, so automatic 5-cent rounding rests on
 * CanSetMath5CentRounding alone.
 */
using System;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Services.Calculations.Rounding.Slovak
{
    public abstract class CashTransactionSlovakDocumentRoundingInfoByDocumentProviderBase<TCashTransaction, TCashTransactionItem> :
        SlovakDocumentRoundingInfoByDocumentProviderBase<TCashTransaction, TCashTransactionItem>
        where TCashTransaction : CashTransaction<TCashTransactionItem>
        where TCashTransactionItem : CashTransactionItem, new()
    {
        protected override DateTime GetMath5CentRoundingDecisiveDate(TCashTransaction document)
        {
            // Example: with DatePayment null, the document's Date is used, just as in the base
            // class.
            return document.DatePayment ?? base.GetMath5CentRoundingDecisiveDate(document);
        }

        protected override bool CanSetMath5CentRoundingAccordingToPaymentType(TCashTransaction document)
        {
            // cash transactions can't be created as non-cash, so we can be positive automatic calculation can be used
            return true;
        }
    }
}
