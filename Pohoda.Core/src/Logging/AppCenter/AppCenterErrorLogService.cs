/*
 * Sends logged errors to App Center Crashes, adding which user and company were active. LogError
 * adds the optional source position and extra data, then user, company and debug-flag properties,
 * and tracks the exception with that map. The IAppCenterErrorLogger entry points first wrap a
 * plain message or exception into a LoggedError. User and company lookups prefer the open session,
 * fall back to ids saved in settings, and report unknown on any failure.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AppCenter.Crashes;
using MvvmCross;
using Pohoda.Core.Api.Core.Clients;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Services;
using Pohoda.Core.Services.Settings;
using Pohoda.Core.Util;
using Velsara.Common.Extensions;
using Velsara.Mobile.LorbeVik.Integration.Logging;
using Tuple = System.Tuple;

namespace Pohoda.Core.Logging.AppCenter
{
    [IocRegisterIncludingInterfacesAsMultiInstance]
    public class AppCenterErrorLogService : IErrorLogService, IAppCenterErrorLogger
    {
        private const string UnknownUserIdentification = "unknown";
        private const string UnknownCompanyIdentification = "unknown";

        private const string SourceCodePositionIdProperty = "SourceCodePositionId";
        private const string AdditionalDataProperty = "AdditionalData";
        private const string UserInfoProperty = "UserInfo";
        private const string CompanyProperty = "CompanyInfo";

        private const string IsDebugProperty = "Debug";

        public async void LogError(LoggedError loggedError)
        {
            // Properties are added to the error's own dictionary in place, so the same LoggedError
            // carries them afterwards.
            var errorProperties = loggedError.ErrorProperties;
            if (loggedError.SourceCodePositionId != null)
            {
                errorProperties[SourceCodePositionIdProperty] = loggedError.SourceCodePositionId;
            }

            if (loggedError.AdditionalData != null)
            {
                errorProperties[AdditionalDataProperty] = loggedError.AdditionalData;
            }

            // Both lookups finish before tracking, but because this method is async void, callers
            // cannot wait for the report to be sent.
            errorProperties[UserInfoProperty] = await GetCurrentUserInfo();
            errorProperties[CompanyProperty] = await GetCurrentCompanyInfo();
            errorProperties[IsDebugProperty] = GetDebugInfoText();

            Crashes.TrackError(loggedError.Exception, (IDictionary<string, string>)errorProperties);
        }

        public async Task LogErrorAndShowUnexpectedErrorDialog(LoggedError loggedError)
        {
            // LogError returns to this caller at its first await, so the dialog can appear before
            // the error has been tracked.
            LogError(loggedError);
            await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertDialogAsync(SharedStrings.Warning, SharedStrings.UnspecifiedError);
        }

        private async Task<string> GetCurrentUserInfo()
        {
            try
            {
                var currentSession = App.TryGetSession();
                if (currentSession is not null)
                {
                    return $"{currentSession.UserGuid} ({currentSession.UserInfo.UserName})";
                }
                else
                {
                    // Without a session, the user id saved in global settings is the fallback; a
                    // null or empty id reports unknown.
                    var currentUserGuid = await SettingsProvider.GlobalSettings.GetCurrentUserGuid();
                    if (currentUserGuid.IsNullOrEmpty())
                    {
                        return UnknownUserIdentification;
                    }

                    // The D format writes the id as 32 hex digits separated by hyphens.
                    return $"{currentUserGuid:D}";
                }
            }
            catch (Exception)
            {
                // Any failure, such as a session without user details, falls back to unknown, so
                // this lookup cannot make the logging throw.
                return UnknownUserIdentification;
            }
        }

        private async Task<string> GetCurrentCompanyInfo()
        {
            try
            {
                var currentSession = App.TryGetSession();
                if (currentSession is not null)
                {
                    return $"{currentSession.CompanyGuid} ({currentSession.Company.CompanyName})";
                }
                else
                {
                    Guid? companyGuid = null;

                    var currentUserGuid = await SettingsProvider.GlobalSettings.GetCurrentUserGuid();
                    if (!currentUserGuid.IsNullOrEmpty())
                    {
                        // The company can only be found through the saved user's settings, so
                        // without a user id there is no company.
                        companyGuid = SettingsProvider.GetUserSettingsFor(currentUserGuid.Value).GetCurrentCompanyInfo()?.Guid;
                    }

                    if (companyGuid.IsNullOrEmpty())
                    {
                        return UnknownCompanyIdentification;
                    }

                    return $"{companyGuid:D}";
                }
            }
            catch (Exception)
            {
                return UnknownCompanyIdentification;
            }
        }

        private string GetDebugInfoText()
        {
            return "NO";
        }

        void IAppCenterErrorLogger.Log(string message)
        {
            LogError(LoggedError.Create(message, null));
        }

        void IAppCenterErrorLogger.Log(Exception exception)
        {
            LogError(LoggedError.Create(exception));
        }
    }
}
