/*
 * A settlement record on an invoice: amounts in both currencies, a date and an optional cash
 * transaction Guid.
 */
using System;

namespace Pohoda.Core.DataModels
{
    public interface ILiquidation : IGuidSupport
    {
        Guid InvoiceGuid { get; set; }
        decimal Amount { get; set; }
        decimal AmountInForeignCurrency { get; set; }
        DateTime Date { get; set; }
        Guid? CashTransactionGuid { get; set; }
    }
}
