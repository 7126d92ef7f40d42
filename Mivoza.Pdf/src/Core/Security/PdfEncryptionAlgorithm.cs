/*
 * Encryption algorithms; None is 0, the default, and Unknown is last.
 */
namespace Mivoza.Pdf.Core.Security
{
    public enum PdfEncryptionAlgorithm
    {
        None,
        RC4,
        AES,
        Unknown
    }
}
