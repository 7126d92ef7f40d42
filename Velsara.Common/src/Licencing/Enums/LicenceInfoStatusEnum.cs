namespace Velsara.Common.Licencing.Enums
{
    /// <summary>
    /// Result of a licence verification. None is the default, so a failed verification without a
    /// known reason reads as None.
    /// </summary>
    public enum LicenceInfoStatusEnum
    {
        None,
        LicenceValid,
        LicenceExpired,
        LicenceNotFound,
        CustomerNotFound,
        IcoInvalid
    }
}
