/*
 * Receives a short message and its details for each certificate error.
 */
namespace Velsara.CertValidator.Interfaces
{
    public interface ICertificateErrorLogger
    {
        void LogError(string message, string details);
    }
}
