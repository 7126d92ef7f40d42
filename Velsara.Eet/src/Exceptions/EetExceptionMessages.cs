/*
 * Message templates; the {0} placeholder is filled by string formatting.
 */
namespace Velsara.Eet.Exceptions
{
    public class EetExceptionMessages
    {
        public const string InaccessibleCertificate = "Application cannot access certificate with alias {0}.";
    }
}
