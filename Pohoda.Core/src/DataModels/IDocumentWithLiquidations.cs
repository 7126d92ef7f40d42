/*
 * Contract for accountable foreign-currency documents that also carry a due date, a remaining
 * amount in the foreign currency, and a Zaplacena flag.
 */
using Pohoda.Core.DataModels.Documents;
using System;

namespace Pohoda.Core.DataModels
{
    public interface IDocumentWithLiquidations : IAccountableDocument, IForeignCurrencyDocument
    {
        DateTime DateDue { get; set; }
        decimal RestToPayInForeignCurrency { get; set; }
        bool Zaplacena { get; set; }
    }
}
