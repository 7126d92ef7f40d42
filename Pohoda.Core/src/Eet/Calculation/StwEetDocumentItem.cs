using Velsara.Eet.Constants;
using Velsara.Eet.Models.Interfaces;

namespace Pohoda.Core.Eet.Calculation
{
    /// <summary>
    /// Implementace <see cref="IAlredorEetDocumentItem"/>, obsahuje pouze potřebné property pro EET, které
    /// jsou používeny pro přepočítaní <see cref="IEetSaleAmounts"/> v <see cref="StwEetDocument"/>
    /// </summary>
    public class StwEetDocumentItem : IAlredorEetDocumentItem
    {
        /// <summary>
        /// Only the values the EET amount calculation reads; nothing here keeps PriceWithVat equal
        /// to Price plus Vat.
        /// </summary>
        public decimal Price { get; set; }
        public bool ReverseCharge { get; set; }
        public AlredorEetItemType AlredorEetItemType { get; set; }
        public AlredorVatRateType AlredorVatRateType { get; set; }
        public decimal Vat { get; set; }

        public decimal PriceWithVat
        {
            get;
            set;
        }
    }
}
