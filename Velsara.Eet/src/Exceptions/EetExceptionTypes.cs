/*
 * String exception type codes; nameof makes each value equal its own name.
 */
namespace Velsara.Eet.Exceptions
{
    public static class EetExceptionTypes
    {
        public const string EetDocumentSendingError = nameof(EetDocumentSendingError);
        public const string EetCertificateAccessDenied = nameof(EetCertificateAccessDenied);
    }
}
