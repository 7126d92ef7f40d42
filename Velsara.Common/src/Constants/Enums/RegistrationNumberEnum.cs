namespace Velsara.Common.Constants.Enums
{
    /// <summary>
    /// Kind of registration number of an item; the values follow the stored registration number
    /// type (0 none, 1 serial number, 2 batch).
    /// </summary>
    public enum RegistrationNumberEnum
    {
        None = 0,
        SerialNumber = 1,
        Batch = 2
    }
}
