/*
 * Shared string constants: the two country codes, the Slovak activation form address exposed
 * through a property, and the names of HTTP request headers.
 */
namespace Pohoda.Core
{
    public static class AppConstants
    {
        public const string CountryCZ = "CZ";
        public const string CountrySK = "SK";

        public static class Server
        {
            private const string SkAutoformProductionUrl = "https://activation.example/autoformsk.ashx?";

            /// <summary>
            /// Always returns the production address constant.
            /// </summary>
            public static string SkAutoformUrl => SkAutoformProductionUrl;
        }

        public static class RequestHeader
        {
            /// <summary>
            /// nameof makes each header name equal its identifier, for example AppVersion holds
            /// "AppVersion".
            /// </summary>
            public const string AppVersion = nameof(AppVersion);
            public const string AppKey = nameof(AppKey);
            public const string Platform = nameof(Platform);
            public const string Release = nameof(Release);
            public const string Manufacturer = nameof(Manufacturer);
            public const string Model = nameof(Model);
            public const string CompanyGuid = nameof(CompanyGuid);
            public const string InstallationGuid = nameof(InstallationGuid);
        }
    }
}
