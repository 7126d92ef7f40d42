/*
 * Declares settings that are not tied to a company: current user info and auth info, read through
 * tasks, current and legacy device identifiers, a custom API URL and the camera scanner
 * resolutions.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Services.Settings.Models;

namespace Pohoda.Core.Services.Settings
{
    public interface IGlobalSettingsService
    {
        void Initialize();

        Task<CurrentUserInfo> GetCurrentUserInfo();

        Task<UserAuthInfo> GetCurrentUserAuthInfo();

        Task<Guid?> GetCurrentUserGuid();

        Task<string> GetCurrentUserFullName();

        Task SetCurrentUserInfo(CurrentUserInfo userInfo);

        /// <summary>
        /// Receives the change as an Action on CurrentUserInfo and returns a CurrentUserInfo,
        /// whereas SetCurrentUserInfo takes a whole instance.
        /// </summary>
        Task<CurrentUserInfo> UpdateCurrentUserInfo(Action<CurrentUserInfo> action);

        /// <summary>
        /// This clear is synchronous, while the other user-info members return tasks.
        /// </summary>
        void ClearCurrentUserInfo();

        string GetUniqueDeviceIdentificator();

        void SetUniqueDeviceIdentificator(string uniqueDeviceIdentificator);

        string GetLegacyUniqueDeviceIdentificator();

        string GetCustomApiUrl();

        void SetCustomApiUrl(string customApiUrl);

        List<CameraScannerResolution> GetCameraScannerResolutionList();

        void SetCameraScannerResolutionList(List<CameraScannerResolution> cameraScannerResolutionList);
    }
}
