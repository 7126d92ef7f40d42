/*
 * Broadcast receiver that runs the action given at construction on every broadcast it receives,
 * whatever the intent, and skips a null action.
 */
using System;
using Android.Content;

namespace Pohoda.Droid.Services.Receivers;

public class ScreenOffReceiver : BroadcastReceiver
{
    public Action ScreenOffAction { get; }

    public ScreenOffReceiver(Action screenOffAction)
    {
        ScreenOffAction = screenOffAction;
    }

    public override void OnReceive(Context context, Intent intent)
    {
        ScreenOffAction?.Invoke();
    }
}
