// Stand-in for Mono.Android's Android.Animation.ValueAnimator: with no renderer it ends at once at
// its last value.
using System;
using Android.Runtime;

namespace Android.Animation
{
    [Register("android/animation/ValueAnimator", DoNotGenerateAcw = true)]
    public class ValueAnimator : Java.Lang.Object
    {
        float[] values = Array.Empty<float>();

        public static ValueAnimator OfFloat(params float[] values) => new ValueAnimator { values = values };

        public long Duration { get; private set; }
        public float AnimatedValue { get; private set; }

        public event EventHandler Update;

        public ValueAnimator SetDuration(long duration) { Duration = duration; return this; }

        /// <summary>
        /// On Android the value steps across Duration and Update fires on every animation frame. In
        /// this stub Start ignores Duration: it sets AnimatedValue straight to the last value and
        /// raises Update once, inside the call. With no values it does nothing.
        /// </summary>
        public void Start()
        {
            if (values.Length == 0)
                return;
            AnimatedValue = values[values.Length - 1];
            Update?.Invoke(this, EventArgs.Empty);
        }
    }
}
