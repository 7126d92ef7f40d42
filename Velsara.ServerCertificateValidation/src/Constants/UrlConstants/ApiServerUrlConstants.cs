/*
 * Names the API server hosts, one per environment; each value equals a key in the
 * thumbprint-by-host table.
 */
namespace Velsara.ServerCertificateValidation.Constants.UrlConstants {
    internal static class ApiServerUrlConstants {
        public const string TestHostName = "test.api-host.example";
        public const string CzBetaHostName = "beta.app-cz.example";
        public const string CzProdHostName = "app-cz.example";
        public const string SkProdHostName = "app-sk.example";
        public const string DevOpsHostName = "dev-ops";
    }
}
