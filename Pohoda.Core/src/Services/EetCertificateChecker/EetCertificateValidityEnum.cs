/*
 * Classifies an EET certificate's validity relative to its start and end dates.
 */
namespace Pohoda.Core.Services.EetCertificateChecker
{
    public enum EetCertificateValidityEnum
    {
        Valid,
        NotYetValid,
        WillSoonExpire,
        Expired
    }
}
