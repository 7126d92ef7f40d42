namespace Velsara.eKasa.DataModels.Enums
{
    /// <summary>
    /// The VAT rates, in percent, that the FiscalPro Android printers hold in fixed slots.
    /// </summary>
    public enum EkasaVatRate
    {
        None = 0,
        Low = 10,
        Basic = 20
    }
}
