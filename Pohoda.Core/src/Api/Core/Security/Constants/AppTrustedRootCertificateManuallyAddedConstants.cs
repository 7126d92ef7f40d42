/*
 * Extra app-trusted root thumbprints in lowercase hex, checked alongside the main trusted-root
 * list; the concurrent set allows simultaneous lookups.
 */
using ConcurrentCollections;

namespace Pohoda.Core.Api.Core.Security.Constants
{
    public static class AppTrustedRootCertificateManuallyAddedConstants
    {
        public static readonly ConcurrentHashSet<string> ThumbprintList = new ConcurrentHashSet<string>
        {
            "a053375bfe84e8b748782c7cee15827a6af5a405"
        };
    }
}
