/*
 * Picks an EET certificate for a configuration, returned asynchronously as a string.
 */
using Velsara.Eet.Clients;
using System.Threading.Tasks;

namespace Pohoda.Core.Eet
{
    public interface IEetCertificateChooser
    {
        Task<string> ChooseCertificate(EetConfiguration config);
    }
}
