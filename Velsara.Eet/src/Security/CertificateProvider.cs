/*
 * Abstract base whose subclasses expose a settable certificate alias string.
 */
namespace Velsara.Eet.Security
{
    public abstract class CertificateProvider
    {
        protected CertificateProvider()
        {
        }

        public abstract string CertificateAlias { get; set; }
    }
}
