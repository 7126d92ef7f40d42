/*
 * Czech-locale converter, marked for IoC registration for the Czech application locale. The rate
 * is home currency per foreign unit, so 10 foreign at rate 25 gives 250 home; converting back
 * divides.
 */
using Pohoda.Core.Constants;
using Pohoda.Core.Util;

namespace Pohoda.Core.Services.Calculations.ForeignCurrency
{
    [IocRegisterIncludingInterfacesAsSingleton(OnlyForAppLocale = ApplicationLocaleEnum.Czech)]
    public class CzechForeignCurrencyConverter : ForeignCurrencyConverter
    {
	    protected override decimal ConvertToHomeCurrencyByAppLocale(decimal amountInForeignCurrency, decimal exchangeRate)
	    {
		    return amountInForeignCurrency * exchangeRate;
	    }

	    protected override decimal ConvertToForeignCurrencyByAppLocale(decimal amountInHomeCurrency, decimal exchangeRate)
	    {
		    return amountInHomeCurrency / exchangeRate;
	    }
	}
}
