namespace Velsara.eKasa.PrintCommands.FiscalPro.Infos
{
    /// <summary>
    /// VAT rate indexes of a FiscalPro printer; zero VAT is always index 5.
    /// </summary>
    public enum FiscalProVatRates
    {
        BASIC = 1,
        LOW = 2,
        TAXIS0 = 5
    }
}
