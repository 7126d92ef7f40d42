// Stand-in for Mono.Android's Android.Views.Animations (Animation, AlphaAnimation, interpolators) and
// ViewPropertyAnimator: an animation keeps its values; with no renderer a property animation ends at
// once with its end values set.
using System;
using Android.Runtime;

namespace Android.Views.Animations
{
    [Register("android/view/animation/Animation", DoNotGenerateAcw = true)]
    public abstract class Animation : Java.Lang.Object
    {
        public long Duration { get; set; }
        public bool FillAfter { get; set; }
        public int RepeatCount { get; set; }
        public RepeatMode RepeatMode { get; set; } = RepeatMode.Restart;
    }

    public enum RepeatMode
    {
        Restart = 1,
        Reverse = 2,
    }

    [Register("android/view/animation/AlphaAnimation", DoNotGenerateAcw = true)]
    public class AlphaAnimation : Animation
    {
        public AlphaAnimation(float fromAlpha, float toAlpha) { FromAlpha = fromAlpha; ToAlpha = toAlpha; }

        public float FromAlpha { get; }
        public float ToAlpha { get; }
    }

    [Register("android/animation/TimeInterpolator", DoNotGenerateAcw = true)]
    public interface IInterpolator : IJavaObject, Java.Interop.IJavaPeerable
    {
        float GetInterpolation(float input);
    }

    [Register("android/view/animation/LinearInterpolator", DoNotGenerateAcw = true)]
    public class LinearInterpolator : Java.Lang.Object, IInterpolator
    {
        public float GetInterpolation(float input) => input;
    }
}

namespace Android.Views
{
    [Register("android/view/ViewPropertyAnimator", DoNotGenerateAcw = true)]
    public class ViewPropertyAnimator : Java.Lang.Object
    {
        readonly View view;
        float? translationY;
        float? alpha;

        internal ViewPropertyAnimator(View view) { this.view = view; }

        public ViewPropertyAnimator TranslationY(float value) { translationY = value; return this; }
        public ViewPropertyAnimator Alpha(float value) { alpha = value; return this; }
        public ViewPropertyAnimator SetDuration(long duration) => this;
        public ViewPropertyAnimator SetInterpolator(Android.Views.Animations.IInterpolator interpolator) => this;

        /// <summary>
        /// Nothing is applied until Start here, while Android's animator starts by itself on the
        /// next frame once a property is set.
        /// </summary>
        public void Start()
        {
            if (translationY != null)
                view.TranslationY = translationY.Value;
            if (alpha != null)
                view.Alpha = alpha.Value;
        }
    }
}
