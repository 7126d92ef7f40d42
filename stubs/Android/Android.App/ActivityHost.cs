// Part of the Android host stand-in: what Android's activity manager and system services do for
// the app. An intent naming an activity type creates it and runs its lifecycle (create, start,
// resume); finishing one returns its result to the activity that started it for a result. System
// screens that need a person (the credential installer) answer "canceled", as no one is there; the
// app chooser offers the device's share target (DeviceApps), which is picked. Broadcasts reach the receivers registered for their action.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;

namespace Android.App
{
    internal static class ActivityHost
    {
        internal const string ActionInstallCredentials = "android.credentials.INSTALL";

        static readonly Instrumentation Instrumentation = new Instrumentation();
        static readonly List<Activity> Started = new List<Activity>();
        static readonly List<(Context Context, BroadcastReceiver Receiver, IntentFilter Filter)> Receivers = new List<(Context, BroadcastReceiver, IntentFilter)>();

        internal static Java.Lang.Object SystemService(string name) => name switch
        {
            Context.UsbService => Android.Hardware.Usb.UsbManager.Instance,
            Context.InputMethodService => new Android.Views.InputMethods.InputMethodManager(),
            _ => null,
        };

        internal static void StartActivity(Context from, Intent intent, int? requestCode)
        {
            var caller = from as Activity;
            if (intent.ComponentType != null && typeof(Activity).IsAssignableFrom(intent.ComponentType))
            {
                var activity = (Activity)Activator.CreateInstance(intent.ComponentType, nonPublic: true);
                activity.BaseContext = Application.Context;
                activity.Intent = intent;
                activity.CallingActivity = requestCode == null ? null : caller;
                activity.RequestCode = requestCode;
                Instrumentation.CallActivityOnCreate(activity, null);
                if (activity.IsFinishing)
                    return;
                Instrumentation.CallActivityOnStart(activity);
                Resumed(activity);
                Instrumentation.CallActivityOnResume(activity);
                return;
            }
            if (intent.Action == ActionInstallCredentials && caller != null && requestCode != null)
            {
                caller.OnActivityResult(requestCode.Value, Result.Canceled, null);
                return;
            }
            if (intent.Action == Intent.ActionChooser)
            {
                // the share target is the one app the chooser offers, and it is picked
                if (intent.GetParcelableExtra(Intent.ExtraIntent) is Intent target && DeviceApps.Resolve(target) != null)
                    DeviceApps.Start(target);
                return;
            }
            if (DeviceApps.Resolve(intent) != null)
            {
                DeviceApps.Start(intent);
                return;
            }
            throw new ActivityNotFoundException("No Activity found to handle " + intent);
        }

        /// <summary>The activity in front: the last one resumed that has not finished.</summary>
        internal static Activity CurrentActivity
        {
            get
            {
                lock (Started)
                    return Started.Count == 0 ? null : Started[Started.Count - 1];
            }
        }

        internal static void Resumed(Activity activity)
        {
            lock (Started)
            {
                Started.Remove(activity);
                Started.Add(activity);
            }
        }

        /// <summary>The activities of the task beneath the activity, the nearest first.</summary>
        internal static List<Activity> Beneath(Activity activity)
        {
            lock (Started)
            {
                var index = Started.IndexOf(activity);
                var beneath = index <= 0 ? new List<Activity>() : Started.GetRange(0, index);
                beneath.Reverse();
                return beneath;
            }
        }

        internal static void Finish(Activity activity)
        {
            lock (Started)
                Started.Remove(activity);
            Instrumentation.CallActivityOnPause(activity);
            Instrumentation.CallActivityOnStop(activity);
            Instrumentation.CallActivityOnDestroy(activity);
            if (activity.CallingActivity != null && activity.RequestCode != null)
                activity.CallingActivity.OnActivityResult(activity.RequestCode.Value, activity.ResultCode, activity.ResultData);
        }

        internal static void RegisterReceiver(Context context, BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (Receivers)
                Receivers.Add((context, receiver, filter));
        }

        internal static void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (Receivers)
                Receivers.RemoveAll(r => r.Receiver == receiver);
        }

        internal static void SendBroadcast(Context from, Intent intent)
        {
            List<(Context Context, BroadcastReceiver Receiver, IntentFilter Filter)> targets;
            lock (Receivers)
                targets = Receivers.Where(r => r.Filter.Actions.Contains(intent.Action)).ToList();
            foreach (var target in targets)
                target.Receiver.OnReceive(target.Context, intent);
        }
    }
}
