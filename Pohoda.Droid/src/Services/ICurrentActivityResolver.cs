/*
 * Exposes the activity that is currently on top, for code that needs an activity.
 */
using Android.App;

namespace Pohoda.Droid.Services;

public interface ICurrentActivityResolver
{
    Android.App.Activity CurrentTopActivity { get; }
}
