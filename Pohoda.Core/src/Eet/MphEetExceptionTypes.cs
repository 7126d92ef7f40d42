/*
 * Holds exception type keys; nameof makes each value equal its own name.
 */
namespace Pohoda.Core.Eet
{
    public static class MphEetExceptionTypes
    {
        public const string EetCertificateMissing = nameof(EetCertificateMissing);
    }
}
