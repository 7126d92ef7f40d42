namespace Velsara.Common.Constants.Enums
{
    /// <summary>
    /// Format of the data the application hands directly to a payment terminal's app.
    /// </summary>
    public enum DirectPaymentTerminalDataProtocolEnum
    {
        Json,
        Xml
    }
}
