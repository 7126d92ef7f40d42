namespace Pohoda.Core.Constants
{
    /// <summary>
    /// The values must match the server's text exactly, including punctuation and case.
    /// </summary>
    public static class ApiErrorConstants
    {
        /// <summary>
        /// Neplatné údaje - ("The request is invalid.")  (HTTP status 400 - BadRequest)
        /// </summary>
        public const string RequestIsInvalid = "The request is invalid.";

        /// <summary>
        /// KeyNotValid (HTTP status 401 - Unauthorized)
        /// </summary>
        public const string AuthorizationHasBeenDenied = "Authorization has been denied for this request.";

        /// <summary>
        /// V metodě GetCompanyWithUserPrivileges() pokud firma na serveru neexistuje, ici je prázdná nebo není firma nalezena v cloudové databázi Firma.
        /// </summary>
        public const string CompanyNotFound = "COMPANY_NOT_FOUND";

        /// <summary>
        /// V metodě VerifyTotp2FaticationCodeA() vrací BadRequest ("Not supported version") pokud verze aplikace je menší jak 1.3.12 a 2FA není podporováno.
        /// </summary>
        public const string NotSupportedVersion = "Not supported version";

        /// <summary>
        /// Server value reporting that two-factor verification is required.
        /// </summary>
        public const string TwoFactorAuthenticationRequired = "RequiresVerification";
    }
}
