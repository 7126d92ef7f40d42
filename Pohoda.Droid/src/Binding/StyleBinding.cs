/*
 * Binding under the Style name that applies a bound style resource id to a TextView as its text
 * appearance.
 */
using MvvmCross.Binding.Bindings.Target;

namespace Pohoda.Droid.Binding;

public class StyleBinding : MvxConvertingTargetBinding<global::Android.Widget.TextView, int>
{
    public const string Style = "Style";
    public StyleBinding(global::Android.Widget.TextView target)
        : base(target)
    {
    }

    protected override void SetValueImpl(global::Android.Widget.TextView target, int value) =>
        target.SetTextAppearance(value);
}
