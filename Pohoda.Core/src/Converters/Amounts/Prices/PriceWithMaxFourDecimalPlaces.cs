namespace Pohoda.Core.Converters.Amounts.Prices
{
    /// <summary>
    /// An amount or quantity in a text box with up to four decimals and thousand separators, for
    /// example 1234.5 shows as "1,234.5" where commas group thousands.
    /// </summary>
    public class PriceWithMaxFourDecimalPlaces : PriceValueConverterBase
    {
        protected override string Format => "#,0.####";
    }
}
