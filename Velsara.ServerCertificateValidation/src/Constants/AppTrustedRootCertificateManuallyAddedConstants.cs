/*
 * Holds root certificate thumbprints trusted in addition to the other trusted root list.
 */
using System.Collections.Generic;

namespace Velsara.ServerCertificateValidation.Constants {
    internal static class AppTrustedRootCertificateManuallyAddedConstants  {
        public static readonly HashSet<string> ThumbprintList = new HashSet<string> {
            "a053375bfe84e8b748782c7cee15827a6af5a405"
        };
    }
}
