/*
 * MvvmCross target binding, registered under the IcText name, that switches a MultiLineTextView
 * between two input modes from a bound bool.
 */
using MvvmCross.Binding.Bindings.Target;
using Pohoda.Droid.Widgets;

namespace Pohoda.Droid.Binding;

public class IcTextBinding : MvxConvertingTargetBinding<MultiLineTextView, bool>
{
    public const string IcText = "IcText";

    public IcTextBinding(MultiLineTextView target)
        : base(target)
    {
    }

    protected override void SetValueImpl(MultiLineTextView target, bool value)
    {
        var isIc = value;

        // True gives at most 8 characters with the numeric keyboard and IsAlphanumeric cleared;
        // false gives at most 15 characters with the text keyboard and IsAlphanumeric set.
        if (isIc)
        {
            target.MaximumLength = 8;
            target.InputType = global::Android.Text.InputTypes.ClassNumber;
            target.IsAlphanumeric = false;
        }
        else
        {
            target.MaximumLength = 15;
            target.InputType = global::Android.Text.InputTypes.ClassText;
            target.IsAlphanumeric = true;
        }
    }
}
