namespace Velsara.Common.Interfaces
{
    /// <summary>
    /// Turns text into the bytes of the named encoding (e.g. a printer's code page).
    /// </summary>
    public interface IStringEncoder
    {
        byte[] EncodeString(string inputString, string encodingName);
    }
}
