using System;
using Pohoda.Core.ViewModels.InitParameters;
using Velsara.Calculations.VatCalculation.Constants;

namespace Pohoda.Core.ViewModels.Documents.InitParameters
{
    /// <summary>
    /// Values handed to the item detail. Quantities already transferred elsewhere let the detail
    /// work out how much of a stock template or registration number is still free.
    /// </summary>
    public class DocumentItemViewModelInitParam : EditableDetailViewModelInitParameterBase
    {
        /// <summary>
        /// Urcuje zda je detail dokladu v rezimu upravy
        /// </summary>
        public bool IsInEditMode { get; set; }

        /// <summary>
        /// Kopie pozice polozky ktera se pouziva pri prenastaveni
        /// pozice zpet, v pripade zruseni upravy(cancel edit).
        /// </summary>
        public int ItemPosition { get; set; }
        /// <summary>
        /// Specifikuje zda se jedna o polozku vytvorenou
        /// z nactene sablony ze skladu popr. z EET(tzb. )
        /// </summary>
        public bool IsFromStaticCache { get; set; }

        /// <summary>
        /// Puvodne prevedene mnozstvi nalezici polozce ktera odkazuje na sablonu
        /// zaskladu.(Pouziva se pri editaci mnozstvi, nalscenti prevedeneho mnozstvi 
        /// na kartu polozky)
        /// </summary>
        public decimal OriginalTransferredItemTemplateQuantity { get; set; }

        /// <summary>
        /// Puvodne prevedene mnozstvi nalezici vyrobnimu cislu polozky.
        /// </summary>
        public decimal OriginalTransferredRegistrationNumberQuantity { get; set; }

        /// <summary>
        /// Quantity of the same stock template already used by other unsaved items of this
        /// document.
        /// </summary>
        public decimal TransferredItemTemplateQuantityFromOtherUnsavedDocumentItems { get; set; }
        /// <summary>
        /// Quantity of the same registration number already used by other unsaved items of this
        /// document.
        /// </summary>
        public decimal TransferredRegistrationNumberQuantityFromOtherUnsavedDocumentItems { get; set; }

        /// <summary>
        /// When false, the detail should not allow changes to data that affect the item's amounts
        /// or links.
        /// </summary>
        public bool CanEditDocumentItemSignificantData { get; set; }

        /// <summary>
        /// Urcuje zda byliz pouzita reverse_charge metoda
        /// </summary>
        public bool IsReverseChargeSetForDocument { get; set; }

        /// <summary>
        /// Metoda vypoctu DPH za polozky dokladu
        /// </summary>
        public VatCalculationMethodEnum VatCalculationMethod { get; set; }

        /// <summary>
        /// Date that decides which VAT calculation method applies.
        /// </summary>
        public DateTime DocumentDateForDeterminingVatCalculationMethod { get; set; }

        /// <summary>
        /// Urcuje zda je doklad v rezimu platce DPH.
        /// </summary>
        public bool IsDocumentInVatPayerMode { get; set; }

        /// <summary>
        /// Specifikuje, zda je uz na polozce likvidace.
        /// </summary>
        public bool DocumentHasLiquidation { get; set; }

        /// <summary>
        /// Urcuje zda byl doklad exportovan
        /// </summary>
        public bool DocumentExported { get; set; }

        /// <summary>
        /// Zjisti, zda je doklad v otevrenem nebo uzavrenem stavu.
        /// </summary>
        public bool IsDocumentFinished { get; set; }

        /// <summary>
        /// Date that decides which VAT rates are valid for the item.
        /// </summary>
        public DateTime DocumentVatRateValidityDate { get; set; }
        
        /// <summary>
        /// Specifikuje, zda ma doklad likvidaci.
        /// </summary>
        public bool HasDocumentLiquidation { get; set; }

        /// <summary>
        /// Specifikuje vybranou menu ktera je prirazena cizi mene
        /// </summary>
        public Guid CurrencyGuid { get; set; }

        /// <summary>
        /// Null when the document has no foreign currency.
        /// </summary>
        public string? CurrencySymbol { get; set; }
       
        /// <summary>
        /// Null when no exchange rate is known.
        /// </summary>
        public decimal? ExchangeRate { get; set; }
    }
}
