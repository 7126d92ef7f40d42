using System;

namespace Pohoda.Core.DataModels.Documents
{
    /// <summary>
    /// Client ids that the server stores in CreatedByClientId of a document.
    /// </summary>
    public static class ClientId
    {
        /// <summary>
        /// Documents created by the desktop accounting program. The server's own value is not in the
        /// source; this one is what the app and its test server agree on.
        /// </summary>
        public static readonly Guid VelsaraPohoda = new Guid("5a1c7e2b-3f0d-4c6a-9b8e-1d2f3a4b5c6d");
    }
}
