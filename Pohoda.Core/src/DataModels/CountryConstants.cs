namespace Pohoda.Core.DataModels
{
    /// <summary>
    /// Country codes with rules of their own.
    /// </summary>
    public static class CountryConstants
    {
        public static readonly string[] CzechAndSlovakCountryCodes = { AppConstants.CountryCZ, AppConstants.CountrySK };
    }
}
