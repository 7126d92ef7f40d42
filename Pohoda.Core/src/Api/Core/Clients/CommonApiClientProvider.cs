/*
 * Holds one process-wide ICommonApiClient in a static field, created lazily with a null custom API
 * URL on the first read of CommonApiClient. Initialize replaces it only when the normalized custom
 * URL differs, disposing the old one first. The user and company initializers forward to the
 * current instance and create it if needed.
 */
using MvvmCross;
using Pohoda.Core.Services.Settings.Models;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Api.Core.Clients
{
    public static class CommonApiClientProvider
    {
        private static ICommonApiClient CommonApiClientInstance;

        public static ICommonApiClient CommonApiClient
        {
            get
            {
                if(CommonApiClientInstance == null)
                {
                    var commonApiClientInstance = Mvx.IoCProvider.Resolve<ICommonApiClient>();
                    commonApiClientInstance.Initialize(null);

                    CommonApiClientInstance = commonApiClientInstance;
                }

                return CommonApiClientInstance;
            }
        }

        public static void Initialize(string customApiUrl)
        {
            if(CommonApiClientInstance != null)
            {
                // NullIfWhiteSpace makes null, empty and blank URLs compare equal, so switching
                // from null to "  " keeps the existing client.
                if(CommonApiClientInstance.CustomApiUrl.NullIfWhiteSpace() == customApiUrl.NullIfWhiteSpace())
                {
                    return;
                }
            }

            DisposeCommonApiClient();

            var commonApiClientInstance = Mvx.IoCProvider.Resolve<ICommonApiClient>();
            commonApiClientInstance.Initialize(customApiUrl);

            CommonApiClientInstance = commonApiClientInstance;
        }

        public static void InitializeForUser(CurrentUserInfo userInfo)
        {
            CommonApiClient.InitializeForUser(userInfo);
        }

        public static void InitializeForCompany(CurrentCompanyInfo companyInfo)
        {
            CommonApiClient.InitializeForCompany(companyInfo);
        }

        /// <summary>
        /// Clears the field after disposing, so the next read of CommonApiClient builds a new
        /// instance.
        /// </summary>
        public static void DisposeCommonApiClient()
        {
            CommonApiClientInstance?.Dispose();
            CommonApiClientInstance = null;
        }
    }
}
