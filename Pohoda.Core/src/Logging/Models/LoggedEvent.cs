/*
 * Names an analytics event and holds its string properties, which are added with chainable
 * WithEventProperty calls. CreateWithIdentification also adds user, company, device and OS
 * details.
 */
using Pohoda.Core.Services.Settings;
using Pohoda.Core.Util;
using Velsara.Common.Extensions;
using System;
using System.Collections.Generic;

namespace Pohoda.Core.Logging.Models
{
    public class LoggedEvent
    {
        private Dictionary<string, string> eventProperties;

        public static LoggedEvent Create(string eventName)
        {
            return new LoggedEvent(eventName);
        }

        public static LoggedEvent CreateWithIdentification(string eventName)
        {
            // User and company fall back to "<Unknown>" when the settings are missing, the guid is
            // absent, or NullIfEmpty yields null.
            return new LoggedEvent(eventName)
                .WithEventProperty("UserGuid", SettingsProvider.UserSettings?.UserId.NullIfEmpty()?.ToString() ?? "<Unknown>")
                .WithEventProperty("CompanyGuid", SettingsProvider.UserSettings?.GetCurrentCompanyInfo()?.Guid.NullIfEmpty()?.ToString() ?? "<Unknown>")
                .WithEventProperty("Device", DeviceInfo.Instance.DeviceName)
                .WithEventProperty("OSVersion", DeviceInfo.Instance.OsVersion);
        }

        public string EventName { get; set; }

        public Dictionary<string, string> EventProperties => eventProperties ?? (eventProperties = new Dictionary<string, string>());

        /// <summary>
        /// Reads the backing field, so it is false until a property is added, and checking it never
        /// creates the dictionary.
        /// </summary>
        public bool HasEventProperties => eventProperties?.Count > 0;

        private LoggedEvent(string eventName)
        {
            EventName = eventName;
        }

        public LoggedEvent WithEventProperty(string key, string value)
        {
            // A repeated key overwrites the earlier value.
            EventProperties[key] = value;
            return this;
        }
    }
}
