/*
 * Status codes for the eKasa module: 0 is Ok, -1 inactive, 999 Unknown; no member has the value 1.
 */
namespace Velsara.eKasa.DataModels.Enums
{
    public enum EkasaModuleStatusEnum
    {
        EKasaModuleIsNotActive = -1,
        Ok = 0,
        CertificateNotFound = 2,
        IdentificationDataNotFound = 3,
        InitializationError = 4,
        InvalidCertificate = 5,
        BlockedDueToBadDocument = 6,
        CertificateWillExpireSoon = 7,
        CertificateHasExpired = 8,
        MemoryIsRunningOutSpace = 9,
        MemoryIsFull = 10,
        Unknown = 999
    }
}
