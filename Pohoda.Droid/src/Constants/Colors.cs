/*
 * Fixed, fully opaque colours (alpha 255) for Android views, given as red, green and blue
 * components.
 */
using Android.Graphics;

namespace Pohoda.Droid.Constants
{
    public static class Colors
    {
        public static readonly Color ColorAccent = Color.Argb(255, 0, 169, 244);
        public static readonly Color ColorUnselectedIcon = Color.Argb(255, 115, 115, 115);
        public static readonly Color ColorGreyDivider = Color.Argb(255, 224, 224, 224); 
    }
}
