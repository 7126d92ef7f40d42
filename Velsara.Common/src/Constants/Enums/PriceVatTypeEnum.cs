namespace Velsara.Common.Constants.Enums
{
    /// <summary>
    /// How the prices of a document are entered with respect to VAT; NotSpecified (0) leaves it
    /// to the document.
    /// </summary>
    public enum PriceVatTypeEnum
    {
        NotSpecified = 0,
        WithoutVAT = 1,
        WithVat = 2,
        WithReverseCharge = 3
    }
}
