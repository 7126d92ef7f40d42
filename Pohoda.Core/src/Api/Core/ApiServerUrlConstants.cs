using System.Collections.Generic;

namespace Pohoda.Core.Api.Core
{
    /// <summary>
    /// Konstanty URL pro api servery s většinou používanými hodnotami.
    /// </summary>
    public static class ApiServerUrlConstants
    {
        public const string TestHostName = "test-server.example";

        public const string CzBetaHostName = "beta-cz.example";

        public const string CzProdHostName = "app-cz.example";

        public const string SkProdHostName = "app-sk.example";
        
        public const string DevOpsHostName = "dev-ops";
        
        public const string CzTestUrl = "https://" + TestHostName;

        public const string CzBetaUrl = "https://" + CzBetaHostName;

        public const string CzProdUrl = "https://" + CzProdHostName;

        /// <summary>
        /// Uses the same test host as the CZ test URL but on port 8099.
        /// </summary>
        public const string SkTestUrl = "https://test-server.example:8099";

        public const string SkProdUrl = "https://" + SkProdHostName;

        /// <summary>
        /// Lists only the production CZ, beta CZ and production SK hosts, in that order. The test
        /// and dev-ops hosts are excluded.
        /// </summary>
        public static IEnumerable<string> GetAllDefaultApiHostNames()
        {
            yield return CzProdHostName;
            yield return CzBetaHostName;
            yield return SkProdHostName;
        }

        /// <summary>
        /// Defaultní path adresy pro api.
        /// </summary>
        public const string DefaultApiPath = "/api";

        /// <summary>
        /// Defaultní path adresy pro api pro produkční CZ server na android zařízeních (Path je konkrétně apin).
        /// </summary>
        public const string CzProdAndroidApiPath = "/apin";

        /// <summary>
        /// Defaultní path adresy pro api pro produkční CZ server na ios zařízeních (Path je konkrétně apip).
        /// </summary>
        public const string CzProdIosApiPath = "/apip";
    }
}
