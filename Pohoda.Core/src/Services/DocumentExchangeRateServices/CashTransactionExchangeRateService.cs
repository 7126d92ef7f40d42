/*
 * Exchange rate handling for cash transactions, where the date property used for VAT payers is
 * always DatePayment, whatever the document or the concept flag.
 */
using System;
using System.Linq.Expressions;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Services.DocumentExchangeRateServices
{
    public class CashTransactionExchangeRateService : DocumentExchangeRateServiceBase<CashTransaction>
    {
        public override Expression<Func<CashTransaction, object>> DetermineVatPayerDateProperty(
            CashTransaction document, bool isConcept)
        {
            return d => d.DatePayment;
        }
    }
}
