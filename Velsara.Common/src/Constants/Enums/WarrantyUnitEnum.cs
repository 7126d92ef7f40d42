namespace Velsara.Common.Constants.Enums
{
    /// <summary>
    /// Unit of a warranty length. None (0) is no warranty; Lifelong needs no length.
    /// </summary>
    public enum WarrantyUnitEnum
    {
        None = 0,
        Hour = 1,
        Day = 2,
        Month = 3,
        Year = 4,
        Lifelong = 5,
        AccordingToPriceList = 6,
        NotDefined = 7,
        Void = 8
    }
}
