namespace Velsara.Common.Licencing.Enums
{
    /// <summary>
    /// None is the default, so a failed verification without a known reason reads as None.
    /// </summary>
    public enum LicenceInfoStatusEnum
    {
        None
    }
}
