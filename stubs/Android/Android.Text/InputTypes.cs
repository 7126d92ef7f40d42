// Stand-in for Mono.Android's Android.Text.InputTypes (the input type flags of a text field),
// with Android's values.
using System;

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        ClassText = 1,
        ClassNumber = 2,
    }
}
