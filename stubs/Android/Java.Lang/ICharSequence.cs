// Stand-in for Mono.Android's Java.Lang.ICharSequence: readable text (Java.Lang.String and the
// Android.Text spans implement it).
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
    [Register("java/lang/CharSequence", DoNotGenerateAcw = true)]
    public interface ICharSequence : IJavaObject, IJavaPeerable
    {
        char CharAt(int index);
        int Length();
        ICharSequence SubSequenceFormatted(int start, int end);
        string ToString();
    }
}
