namespace Pohoda.Core.Converters.Amounts.Prices
{
    /// <summary>
    /// An amount or quantity in a text box with up to four decimals and no thousand separators, for
    /// example 1234.5 shows as "1234.5".
    /// </summary>
    public class PriceWithMaxFourDecimalPlacesWithoutThousandSeparator : PriceValueConverterBase
    {
        protected override string Format => "0.####";
    }
}
