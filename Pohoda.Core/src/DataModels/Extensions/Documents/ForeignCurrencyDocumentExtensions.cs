/*
 * Shares foreign-currency logic among document models. A document is treated as foreign-currency
 * only when both exchange-rate values are present. Its grid price is the total in foreign
 * currency. Change notifications on currency or total are forwarded to the dependent display
 * properties, CurrencySymbol and GridPrice, so bound views refresh them.
 */
namespace Pohoda.Core.DataModels.Extensions.Documents
{
    using System.ComponentModel;
    using System.Threading.Tasks;
    using MvvmCross.ViewModels;
    using Pohoda.Core.DataModels.Documents;

    public static class ForeignCurrencyDocumentExtensions
    {
        #region Public methods
        public static bool GetForeignCurrencyDocumentIsDocumentInForeignCurrency(this IForeignCurrencyDocument document)
        {
            // If either ExchangeRate or ExchangeRateQuantity is null, the document is treated as
            // being in the home currency.
            return document.ExchangeRate.HasValue && document.ExchangeRateQuantity.HasValue;
        }

        public static decimal GetForeignCurrencyDocumentGridPrice(this IForeignCurrencyDocument document)
        {
            return document.TotalPriceInForeignCurrency;
        }

        /// <summary>
        /// Call this from the document's own PropertyChanged handler. The MvxNotifyPropertyChanged
        /// constraint supplies RaisePropertyChanged, which raises the notification for the derived
        /// property.
        /// </summary>
        public static async Task RaiseForeignCurrencyDocumentPropertyChanged<TDocument>(this TDocument document, PropertyChangedEventArgs args)
            where TDocument : MvxNotifyPropertyChanged, IForeignCurrencyDocument
        {
            // A new CurrencyGuid changes which symbol is shown, so CurrencySymbol must be re-read.
            if (args.PropertyName == nameof(IForeignCurrencyDocument.CurrencyGuid))
            {
                await document.RaisePropertyChanged(nameof(document.CurrencySymbol));
            }

            if (args.PropertyName == nameof(IForeignCurrencyDocument.TotalPriceInForeignCurrency))
            {
                // GridPrice returns TotalPriceInForeignCurrency, so it has to be raised whenever
                // that total changes.
                await document.RaisePropertyChanged(nameof(document.GridPrice));
            }
        }
        #endregion
    }
}
