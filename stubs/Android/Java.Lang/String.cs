// Stand-in for Mono.Android's Java.Lang.String: a Java string seen as an object.
using Android.Runtime;

namespace Java.Lang
{
    [Register("java/lang/String", DoNotGenerateAcw = true)]
    public sealed class String : Object, ICharSequence
    {
        readonly string value;

        public String(string value) { this.value = value; }

        public char CharAt(int index) => value[index];
        public int Length() => value.Length;
        /// <summary>
        /// A bad range throws .NET's ArgumentOutOfRangeException here, unlike Java's
        /// StringIndexOutOfBoundsException.
        /// </summary>
        public ICharSequence SubSequenceFormatted(int start, int end) => new String(value.Substring(start, end - start));
        public override string ToString() => value;
    }
}
