/*
 * Converts amounts between home and foreign currency; only the direction of the arithmetic is left
 * to locale subclasses. A unit price travels in ForeignCurrencyUnitPriceConvertInfo together with
 * its rounding info, currency and optional rate and rate quantity. The three-argument overloads
 * first reduce the rate to a per-unit rate. The two-argument overloads then handle zero and one as
 * shortcuts before calling the abstract locale method. Only the unit-price path rounds its result,
 * through a rounding service that is resolved lazily and cached.
 */
using System;
using Pohoda.Core.Constants;
using Pohoda.Core.Services.Calculations.Rounding;

namespace Pohoda.Core.Services.Calculations.ForeignCurrency
{
    /// <summary>
    /// Immutable input for ConvertUnitPriceToHomeCurrency; a null rate or rate quantity means no
    /// conversion takes place.
    /// </summary>
    public class ForeignCurrencyUnitPriceConvertInfo
    {
	    /// <param name="currencyGuid">Guid měny položky</param>
	    /// <param name="exchangeRate">Z <see cref="DataModels.Documents.CurrencyBalanceDocument"/> třeba</param>
	    /// <param name="exchangeRateQuantity">Z <see cref="DataModels.Documents.CurrencyBalanceDocument"/> třeba</param>
	    public ForeignCurrencyUnitPriceConvertInfo(decimal unitPriceInForeignCurrency, RoundingInfo roundingInfo, Guid currencyGuid, decimal? exchangeRate, decimal? exchangeRateQuantity)
	    {
		    UnitPriceInForeignCurrency = unitPriceInForeignCurrency;
		    RoundingInfo = roundingInfo;
		    CurrencyGuid = currencyGuid;
		    ExchangeRate = exchangeRate;
		    ExchangeRateQuantity = exchangeRateQuantity;
	    }


	    public decimal UnitPriceInForeignCurrency { get; }

	    public RoundingInfo RoundingInfo { get; }

	    public Guid CurrencyGuid { get; }

	    public decimal? ExchangeRate { get; }

	    public decimal? ExchangeRateQuantity { get; }
    }





    public abstract class ForeignCurrencyConverter : IForeignCurrencyConverter
    {
	    private Rounding.IRoundingService roundingService;

	    public Rounding.IRoundingService RoundingService
	    {
		    get
		    {
			    // Resolved from the MvvmCross IoC container on first use and reused afterwards.
			    return this.roundingService ?? (this.roundingService = MvvmCross.Mvx.IoCProvider.Resolve<Rounding.IRoundingService>());
		    }
	    }



		public decimal ConvertUnitPriceToHomeCurrency(ForeignCurrencyUnitPriceConvertInfo convertInfo)
	    {
		    // A price already in the session's home currency is returned unchanged and unrounded.
		    if (convertInfo.CurrencyGuid == App.Session.HomeCurrency.Guid)
			    return convertInfo.UnitPriceInForeignCurrency;

			// Without both rate values the foreign price is passed through as is, again without
			// rounding.
			if (convertInfo.ExchangeRate == null || convertInfo.ExchangeRateQuantity == null)
				return convertInfo.UnitPriceInForeignCurrency;


			decimal convertedAmount = ConvertAmountToHomeCurrency(convertInfo.UnitPriceInForeignCurrency, convertInfo.ExchangeRate.Value, convertInfo.ExchangeRateQuantity.Value);
			return RoundingService.Round(convertedAmount, convertInfo.RoundingInfo);
	    }


	    public decimal ConvertAmountToHomeCurrency(decimal amountInForeignCurrency, decimal exchangeRate, decimal exchangeRateQuantity)
	    {
		    // Turns a quoted rate into a per-unit rate, e.g. rate 25 for quantity 100 gives 0.25.
		    // A zero quantity throws DivideByZeroException.
		    decimal finalExchangeRateQuantity = (exchangeRate / exchangeRateQuantity);

		    return this.ConvertAmountToHomeCurrency(amountInForeignCurrency, finalExchangeRateQuantity);
	    }

	    public decimal ConvertAmountToHomeCurrency(decimal amountInForeignCurrency, decimal exchangeRate)
	    {
		    // A zero amount or zero rate yields zero, so locale code that divides by the rate
		    // never sees zero.
		    if (amountInForeignCurrency == decimal.Zero || exchangeRate == decimal.Zero)
			    return decimal.Zero;

		    // Rate one means both currencies are equal in value, so the locale step is skipped.
		    if (exchangeRate == decimal.One)
			    return amountInForeignCurrency;

		    return this.ConvertToHomeCurrencyByAppLocale(amountInForeignCurrency, exchangeRate);
	    }


	    public decimal ConvertAmountToForeignCurrency(decimal amountInHomeCurrency, decimal exchangeRate, decimal exchangeRateQuantity)
	    {
		    decimal finalExchangeRateQuantity = (exchangeRate / exchangeRateQuantity);

		    return this.ConvertAmountToForeignCurrency(amountInHomeCurrency, finalExchangeRateQuantity);
	    }

	    public decimal ConvertAmountToForeignCurrency(decimal amountInHomeCurrency, decimal exchangeRate)
	    {
		    if (amountInHomeCurrency == decimal.Zero || exchangeRate == decimal.Zero)
			    return decimal.Zero;

		    if (exchangeRate == decimal.One)
			    return amountInHomeCurrency;

		    return this.ConvertToForeignCurrencyByAppLocale(amountInHomeCurrency, exchangeRate);
	    }



	    /// <summary>
	    /// Subclasses choose whether the rate multiplies or divides; callers have already excluded
	    /// rates of zero and one.
	    /// </summary>
	    protected abstract decimal ConvertToHomeCurrencyByAppLocale(decimal amountInForeignCurrency, decimal exchangeRate);
	    protected abstract decimal ConvertToForeignCurrencyByAppLocale(decimal amountInHomeCurrency, decimal exchangeRate);
	}
}
