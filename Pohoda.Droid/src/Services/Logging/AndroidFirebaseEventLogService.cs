/*
 * Sends logged events to Firebase Analytics, taking the analytics instance from the
 * current-activity plugin's app context on each call. If the event reports having properties, they
 * are copied as string pairs into a Bundle. Otherwise the event is logged with null parameters.
 */
using System.Collections.Generic;
using Android.OS;
using Firebase.Analytics;
using Plugin.CurrentActivity;
using Pohoda.Core.Constants;
using Pohoda.Core.Logging.Firebase;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Util;
using Velsara.Common.Extensions;

namespace Pohoda.Droid.Services.Logging;

[IocRegisterIncludingInterfacesAsSingleton(OnlyForAppLocale = ApplicationLocaleEnum.Czech)]
public class AndroidFirebaseEventLogService : IFirebaseEventLogService
{
    public void LogEvent(LoggedEvent loggedEvent)
    {
        var analytics = FirebaseAnalytics.GetInstance(CrossCurrentActivity.Current.AppContext);
        analytics.LogEvent(loggedEvent.EventName,
            loggedEvent.HasEventProperties ? CreatePropertyBundle(loggedEvent.EventProperties) : null);
    }

    /// <summary>
    /// A null dictionary yields a null bundle, the same result as an event without properties.
    /// </summary>
    private static Bundle CreatePropertyBundle(Dictionary<string, string> properties)
    {
        if (properties == null)
        {
            return null;
        }

        var bundleProperties = new Bundle();
        properties.ForEach(pr => bundleProperties.PutString(pr.Key, pr.Value));
        return bundleProperties;
    }
}
