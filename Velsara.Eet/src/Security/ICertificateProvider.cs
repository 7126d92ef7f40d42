/*
 * Certificate source loaded by alias via Init, exposing the Base64 public certificate and info.
 */
using System.Threading.Tasks;
using Velsara.Eet.Models;

namespace Velsara.Eet.Security
{
    public interface ICertificateProvider
    {
        Task<bool> Init(string certificateAlias);

        string GetBase64EncodedPublicCertificate();

        CertificateInfo GetCertificateInfo();
    }
}
