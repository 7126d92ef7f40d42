/*
 * Expense cash transactions always date their exchange rate by DatePayment and ignore the tax-date
 * rules and the concept flag.
 */
using System;
using System.Linq.Expressions;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Services.DocumentExchangeRateServices
{
	public class ExpenseCashTransactionExchangeRateService : DocumentExchangeRateServiceBase<ExpenseCashTransaction>
	{
		public override Expression<Func<ExpenseCashTransaction, object>> DetermineVatPayerDateProperty(ExpenseCashTransaction document, bool isConcept)
		{
			return d => d.DatePayment;
		}
	}
}
