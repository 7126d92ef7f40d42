/*
 * Flag set of configuration changes (keyboard, keyboard visibility, orientation, screen size) that
 * an activity handles itself instead of being recreated.
 */
using Android.Content.PM;

namespace Pohoda.Droid;

public static class ActivityAttributeConstants
{
    public const ConfigChanges ConfigChangedAttribute = ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize;
}
