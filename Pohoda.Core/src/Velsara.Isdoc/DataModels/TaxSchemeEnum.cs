namespace Velsara.Isdoc.DataModels
{
    /// <summary>
    /// Tax schemes a party can be registered for; the name is written as the scheme.
    /// </summary>
    public enum TaxSchemeEnum
    {
        VAT
    }
}
