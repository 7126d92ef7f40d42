/*
 * Supplies a device identifier and stores it in global settings the first time it is needed. The
 * identifier combines a system-based or random part with letters for app, platform and build type.
 * Both public lookups read the persisted value, so once stored the same string keeps being
 * returned. The per-company overload first uses a legacy identifier when that company's settings
 * ask for it. Subclasses provide only the platform's raw device ID.
 */
using System;
using Pohoda.Core.Constants;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Services.Settings;
using Pohoda.Core.Util;

namespace Pohoda.Core.Services
{
    public abstract class DeviceIdentificationServiceBase : IDeviceIdentificationService
    {
        public string GetUniqueDeviceId()
        {
            // Generates and stores an identifier if none exists yet, so the read below returns the
            // stored value.
            EnsureDeviceIdGenerated();
            return SettingsProvider.GlobalSettings.GetUniqueDeviceIdentificator();
        }

        public string GetUniqueDeviceId(Guid userId, Guid companyId)
        {
            string deviceIdentificator = null;
            var perCompanySettings = SettingsProvider.GetCompanySettingsFor(userId, companyId);
            // The legacy identifier is tried only when this company's settings ask for it. A null
            // legacy value falls through to the current identifier.
            if (perCompanySettings.IsUsingLegacyDeviceIdentificator())
            {
                deviceIdentificator = SettingsProvider.GlobalSettings.GetLegacyUniqueDeviceIdentificator();
            }

            if (deviceIdentificator == null)
            {
                deviceIdentificator = SettingsProvider.GlobalSettings.GetUniqueDeviceIdentificator();
            }

            // Reached only when no identifier has been stored yet, after both reads have failed.
            if (deviceIdentificator == null)
            {
                EnsureDeviceIdGenerated();
                deviceIdentificator = SettingsProvider.GlobalSettings.GetUniqueDeviceIdentificator();
            }

            return deviceIdentificator;
        }

        private void EnsureDeviceIdGenerated()
        {
            var deviceIdentificator = SettingsProvider.GlobalSettings.GetUniqueDeviceIdentificator();
            if (deviceIdentificator == null)
            {
                deviceIdentificator = GenerateUniqueDeviceId();
                SettingsProvider.GlobalSettings.SetUniqueDeviceIdentificator(deviceIdentificator);
            }
        }

        private string GenerateUniqueDeviceId()
        {
            string systemDeviceIdentificator = null;

            try
            {
                // A null return and an exception are both logged and handled the same way: a
                // random GUID is used instead.
                systemDeviceIdentificator = GetSystemDeviceId();
                if (systemDeviceIdentificator == null)
                {
                    LogProvider.ErrorLog.LogError(LoggedError.Create("System returned null system ID.", $"{GetType().FullName}.{nameof(GenerateUniqueDeviceId)}"));
                }
            }
            catch (Exception ex)
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create(ex, $"{GetType().FullName}.{nameof(GenerateUniqueDeviceId)}"));
            }

            if (systemDeviceIdentificator == null)
            {
                systemDeviceIdentificator = Guid
                    .NewGuid()
                    .ToString("N")
                    .ToLowerInvariant();
            }

            // The result is the raw ID, a bar, and three letters. For example, raw ID "abc" on
            // Android in production gives "abc|PAP". These helpers run outside the try block, so
            // an unknown platform or build type throws NotImplementedException to the caller and
            // nothing is stored.
            return systemDeviceIdentificator + "|" +
                   GetApplicationIdentificator() +
                   GetPlatformIdentificator() +
                   GetApplicationVersionTypeIdentificator();
        }

        /// <summary>
        /// Implemented per platform. It may return null or throw, and the caller above handles
        /// both.
        /// </summary>
        protected abstract string GetSystemDeviceId();

        private string GetApplicationIdentificator()
        {
            return "P";
        }

        private string GetPlatformIdentificator()
        {
            switch (AppInfo.Instance.Platform)
            {
                case ApplicationPlatform.Android:
                    {
                        return "A";
                    }

                case ApplicationPlatform.Ios:
                    {
                        return "I";
                    }

                case ApplicationPlatform.UnitTest:
                    {
                        return "U";
                    }

                default:
                    {
                        throw new NotImplementedException("Unknown platform.");
                    }
            }
        }

        private string GetApplicationVersionTypeIdentificator()
        {
            switch (AppInfo.Instance.ApplicationVersionType)
            {
                case ApplicationVersionTypeEnum.Test:
                    {
                        return "T";
                    }

                case ApplicationVersionTypeEnum.Beta:
                    {
                        return "B";
                    }

                case ApplicationVersionTypeEnum.Production:
                    {
                        return "P";
                    }

                default:
                    {
                        throw new NotImplementedException("Unknown application version type.");
                    }
            }
        }
    }
}
