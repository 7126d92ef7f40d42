namespace Velsara.Common.Constants
{
    /// <summary>
    /// Placeholders that a company's e-mail signature text may hold, written as the placeholder
    /// name in square brackets, e.g. "[UserName]".
    /// </summary>
    public static class EmailSignature
    {
        public enum Placeholder
        {
            UserName,
            UserJobTitle,
            UserEmail,
            UserGuid,
            CompanyInfo,
            CompanStreet,
            CompanyCity,
            CompanyZip,
            CompanyPhone,
            CompanyCellPhone,
            CompanyEmail,
            CompanyWeb,
            CompanyGuid,
            RegistrationKey
        }

        public static string GetPlaceholderString(Placeholder placeholder) => $"[{placeholder}]";
    }
}
