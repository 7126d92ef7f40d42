/*
 * Signs bytes using a certificate provider given to Init, and verifies signatures against
 * certificates.
 */
using System.Threading.Tasks;

namespace Velsara.Eet.Security
{
    public interface ISigner
    {
        Task Init(ICertificateProvider certificateProvider);

        byte[] SignData(byte[] data);

        bool VerifySignature(string certificate, byte[] data, byte[] signature);
    }
}
