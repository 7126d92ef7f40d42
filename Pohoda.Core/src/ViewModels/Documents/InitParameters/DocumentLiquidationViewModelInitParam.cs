/*
 * Carries the amounts still to pay in foreign and home currency (both optional), the currency Guid
 * and symbol, and the document date into a liquidation detail view model.
 */
using System;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.ViewModels.InitParameters;

namespace Pohoda.Core.ViewModels.Documents.InitParameters
{
    public class DocumentLiquidationViewModelInitParam : EditableDetailViewModelInitParameterBase
    {

        public decimal? AmountToPayInForeignCurrency { get; set; }
        public decimal? AmountToPayInHomeCurrency { get; set; }
        public Guid CurrencyGuid { get; set; }
        
        public string? CurrencySymbol { get; set; }

        public DateTime DocumentDate { get; set; }
        
    }
}
