/*
 * Warning kinds are numbered from one, so a default zero value matches no named member.
 */
namespace Velsara.Eet.Constants
{
    public enum WarningType
    {
        MessageTaxIdentificationNumberDiffersFromCertificate = 1,
        AppointingTaxPayerTaxIdentificationNumberInvalidStructure = 2,
        TaxPayerSignatureCodeInvalid = 3,
        SaleDateNewerThanMessageAcceptanceDate = 4,
        SaleDateFarInPast = 5
    }
}
