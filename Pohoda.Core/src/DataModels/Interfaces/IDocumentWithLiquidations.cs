using System;

using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.DataModels.Interfaces
{
    /// <summary>
    /// DateDue is declared again here although IDateDueSupport already brings it in.
    /// </summary>
    public interface IDocumentWithLiquidations :
        IAccountableDocument,
        IOrderDateOrderNumberSupport,
        ICashRegisterSupport,
        IIsdocSupport,
        IForeignCurrencyDocument,
        IDocumentSymbols,
        IDateDueSupport,
        Pohoda.Core.DataModels.IDocumentWithLiquidations
    {
        DateTime DateDue { get; set; }

        /// <summary>
        /// Zbývá uhradit v ciziné měně
        /// </summary>       
        decimal RestToPayInForeignCurrency { get; set; }

        /// <summary>
        /// Příznak jestli již doklad byl uhrazen
        /// </summary>
        bool Zaplacena { get; set; }
    }
}
