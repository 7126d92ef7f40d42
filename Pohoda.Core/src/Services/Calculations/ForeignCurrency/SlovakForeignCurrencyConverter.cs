/*
 * Slovak-locale converter, marked for IoC registration for the Slovak application locale. The rate
 * is foreign units per home unit, so 30 foreign at rate 1.5 gives 20 home; converting back
 * multiplies.
 */
using Pohoda.Core.Constants;
using Pohoda.Core.Util;

namespace Pohoda.Core.Services.Calculations.ForeignCurrency
{
    [IocRegisterIncludingInterfacesAsSingleton(OnlyForAppLocale = ApplicationLocaleEnum.Slovak)]
    public class SlovakForeignCurrencyConverter : ForeignCurrencyConverter
    {
	    protected override decimal ConvertToHomeCurrencyByAppLocale(decimal amountInForeignCurrency, decimal exchangeRate)
	    {
		    return amountInForeignCurrency / exchangeRate;
	    }

	    protected override decimal ConvertToForeignCurrencyByAppLocale(decimal amountInHomeCurrency, decimal exchangeRate)
	    {
		    return amountInHomeCurrency * exchangeRate;
	    }
    }
}
