/*
 * Converts amounts between home and foreign currency by exchange rate, with overloads that also
 * take an exchange-rate quantity. Unit prices have only a home-currency conversion, and it takes a
 * ForeignCurrencyUnitPriceConvertInfo bundle rather than separate arguments.
 */
namespace Pohoda.Core.Services.Calculations.ForeignCurrency
{
    public interface IForeignCurrencyConverter
    {
        decimal ConvertAmountToForeignCurrency(decimal amountInHomeCurrency, decimal exchangeRate);

        decimal ConvertAmountToForeignCurrency(decimal amountInHomeCurrency, decimal exchangeRate,
            decimal exchangeRateQuantity);

        decimal ConvertAmountToHomeCurrency(decimal amountInForeignCurrency, decimal exchangeRate);

        decimal ConvertAmountToHomeCurrency(decimal amountInForeignCurrency, decimal exchangeRate,
            decimal exchangeRateQuantity);

        decimal ConvertUnitPriceToHomeCurrency(ForeignCurrencyUnitPriceConvertInfo convertInfo);
    }
}
