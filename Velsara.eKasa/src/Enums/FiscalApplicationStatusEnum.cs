namespace Velsara.eKasa.Enums
{
    /// <summary>
    /// Fiscal status of printer.
    /// </summary>
    internal enum FiscalApplicationStatusEnum
    {
        Unknown = 0,
        FiscalizationOn = 1,
        FiscalizationOff = 2,
        Serialized = 3
    }
}
