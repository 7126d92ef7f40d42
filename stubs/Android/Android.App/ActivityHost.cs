// Part of the Android host stand-in: what Android's activity manager and system services do for
// the app. An intent naming an activity type creates it and runs its lifecycle (create, start,
// resume) on the main thread, the activity in front paused before and stopped after (finished if it keeps no history);
// a single-top activity in front is not made again. Finishing the activity in front pauses it,
// then (on the main thread, after the work that finished it) brings back the one beneath it (started again
// if it was stopped, resumed), then stops and destroys it; its result goes to the activity that started it for a result. System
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
        /// <summary>Held through each change of the activities' lifecycle, which Android's main thread makes one at a time.</summary>
        static readonly object Turn = new object();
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
                // made on the main thread, as on Android: at once when started there, else in a later message of it
                void Start()
                {
                    lock (Turn)
                        StartActivity(intent.ComponentType, intent, requestCode == null ? null : caller, requestCode);
                }
                if (Android.OS.Looper.MainLooper.IsCurrentThread)
                    Start();
                else
                    new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(Start);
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

        static ActivityAttribute Manifest(Type type) => (ActivityAttribute)Attribute.GetCustomAttribute(type, typeof(ActivityAttribute));

        static void StartActivity(Type type, Intent intent, Activity caller, int? requestCode)
        {
            var front = CurrentActivity;
            var paused = front?.IsResumed == true;
            if (paused)
                Instrumentation.CallActivityOnPause(front);
            if (front?.GetType() == type && Manifest(type)?.LaunchMode == Android.Content.PM.LaunchMode.SingleTop)
            {
                // the activity in front gets the intent, and is not made again (the program handles no new intent)
                if (paused)
                    Instrumentation.CallActivityOnResume(front);
                return;
            }
            var activity = (Activity)Activator.CreateInstance(type, nonPublic: true);
            activity.BaseContext = Application.Context;
            activity.Intent = intent;
            activity.CallingActivity = caller;
            activity.RequestCode = requestCode;
            Instrumentation.CallActivityOnCreate(activity, null);
            if (activity.IsFinishing)
            {
                if (paused && !front.IsFinishing)
                    Instrumentation.CallActivityOnResume(front);
                return;
            }
            Instrumentation.CallActivityOnStart(activity);
            Resumed(activity);
            Instrumentation.CallActivityOnResume(activity);
            if (front != null && !front.IsFinishing && front.IsStarted && CurrentActivity != front)
            {
                Instrumentation.CallActivityOnStop(front);
                if (Manifest(front.GetType())?.NoHistory == true)
                    front.Finish();
            }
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
            Activity beneath;
            lock (Turn)
            {
                lock (Started)
                {
                    beneath = Started.Count > 0 && Started[Started.Count - 1] == activity ? Beneath(activity).FirstOrDefault() : null;
                    Started.Remove(activity);
                }
                if (activity.IsResumed)
                    Instrumentation.CallActivityOnPause(activity);
                if (beneath == null)
                {
                    Destroy(activity);
                    return;
                }
            }
            // On Android this comes in later messages of the main thread, after the work that finished the activity (which
            // goes on, e.g. to start the next screen); that work runs on its own thread here, so the main thread waits a moment.
            new Android.OS.Handler(Android.OS.Looper.MainLooper).PostDelayed(() =>
            {
                lock (Turn)
                {
                    if (!beneath.IsFinishing && CurrentActivity == beneath && !beneath.IsResumed)
                    {
                        if (beneath.IsStopped)
                            Instrumentation.CallActivityOnStart(beneath); // restarted: the program handles no OnRestart
                        SendResult(activity); // as Android: before the caller resumes
                        Instrumentation.CallActivityOnResume(beneath);
                    }
                    Destroy(activity);
                }
            }, BringBackDelay);
        }

        const int BringBackDelay = 100;

        static void Destroy(Activity activity)
        {
            if (activity.IsStarted)
                Instrumentation.CallActivityOnStop(activity);
            Instrumentation.CallActivityOnDestroy(activity);
            SendResult(activity);
        }

        static void SendResult(Activity activity)
        {
            if (activity.CallingActivity != null && activity.RequestCode != null)
                activity.CallingActivity.OnActivityResult(activity.RequestCode.Value, activity.ResultCode, activity.ResultData);
            activity.CallingActivity = null;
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
