/*
 * Provides the pricing and notification helpers for document items kept in a foreign currency. The
 * Grid* getters expose the foreign-currency amounts directly, and the total is derived from the
 * price and its VAT. The notification helper maps a changed source property to the dependent
 * properties that must be re-raised.
 */
using System.Threading.Tasks;
using MvvmCross.ViewModels;
using Pohoda.Core.DataModels.DocumentItems;
namespace Pohoda.Core.DataModels.Extensions.Documents
{
    public static class ForeignCurrencyDocumentItemExtensions
    {
        public static decimal GetForeignCurrencyDocumentItemTotalPriceInForeignCurrency(this IForeignCurrencyDocumentItem documentItem)
        {
            // The total is price plus VAT in the foreign currency, so 100 and 21 give 121.
            return documentItem.PriceInForeignCurrency + documentItem.PriceVatInForeignCurrency;
        }

        public static decimal GetForeignCurrencyDocumentItemGridTotalPrice(this IForeignCurrencyDocumentItem documentItem)
        {
            return documentItem.TotalPriceInForeignCurrency;
        }

        public static decimal GetForeignCurrencyDocumentItemGridUnitPrice(this IForeignCurrencyDocumentItem documentItem)
        {
            return documentItem.UnitPriceInForeignCurrency;
        }

        public static decimal GetForeignCurrencyDocumentItemGridPrice(this IForeignCurrencyDocumentItem documentItem)
        {
            return documentItem.PriceInForeignCurrency;
        }

        public static decimal GetForeignCurrencyDocumentItemGridPriceVat(this IForeignCurrencyDocumentItem documentItem)
        {
            return documentItem.PriceVatInForeignCurrency;
        }

        /// <summary>
        /// PriceVat re-raises the total, GridTotalPrice and GridPriceVat. Price re-raises the
        /// total, GridTotalPrice and GridPrice. UnitPrice re-raises GridUnitPrice. Each
        /// notification is awaited in turn. None of the re-raised names is one of the three trigger
        /// names, so calling this from an item's notification override does not recurse.
        /// </summary>
        public static async Task RaiseForeignCurrencyDocumentItemPropertyChanged<TDocumentItem>(this TDocumentItem documentItem, System.ComponentModel.PropertyChangedEventArgs args)
            where TDocumentItem: MvxNotifyPropertyChanged, IForeignCurrencyDocumentItem
        {
            if (args.PropertyName == nameof(documentItem.PriceVatInForeignCurrency))
            {
                await documentItem.RaisePropertyChanged(nameof(documentItem.TotalPriceInForeignCurrency));
                await documentItem.RaisePropertyChanged(nameof(documentItem.GridTotalPrice));
                await documentItem.RaisePropertyChanged(nameof(documentItem.GridPriceVat));
            }

            if (args.PropertyName == nameof(documentItem.PriceInForeignCurrency))
            {
                await documentItem.RaisePropertyChanged(nameof(documentItem.TotalPriceInForeignCurrency));
                await documentItem.RaisePropertyChanged(nameof(documentItem.GridTotalPrice));
                await documentItem.RaisePropertyChanged(nameof(documentItem.GridPrice));
            }

            if (args.PropertyName == nameof(documentItem.UnitPriceInForeignCurrency))
            {
                await documentItem.RaisePropertyChanged(nameof(documentItem.GridUnitPrice));
            }
        }
    }
}
