// Stand-in for Mono.Android's Android.Text spans and input filters (ISpanned, SpannableString,
// SpanTypes, IInputFilter, InputFilterLengthFilter, Html) and the text change events: text with the
// spans set on it; Html keeps the text of the markup (tags dropped, entities decoded, <br> and
// paragraphs as new lines).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Android.Runtime;
using Java.Interop;
using Java.Lang;

namespace Android.Text
{
    [Flags]
    public enum SpanTypes
    {
        InclusiveExclusive = 17,
        InclusiveInclusive = 18,
        ExclusiveExclusive = 33,
        ExclusiveInclusive = 34,
    }

    [Register("android/text/Spanned", DoNotGenerateAcw = true)]
    public interface ISpanned : ICharSequence
    {
        int GetSpanStart(Java.Lang.Object tag);
        int GetSpanEnd(Java.Lang.Object tag);
    }

    [Register("android/text/SpannableString", DoNotGenerateAcw = true)]
    public class SpannableString : Java.Lang.Object, ISpanned
    {
        readonly string text;
        readonly Dictionary<Java.Lang.Object, (int Start, int End, SpanTypes Flags)> spans = new Dictionary<Java.Lang.Object, (int, int, SpanTypes)>();

        public SpannableString(string source) { text = source ?? string.Empty; }
        public SpannableString(ICharSequence source) : this(source?.ToString()) { }

        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags)
        {
            // All three bad ranges give one message here; Android words them apart as starts
            // before 0, has end before start, or ends beyond length.
            if (start < 0 || end > text.Length || start > end)
                throw new IndexOutOfBoundsException("setSpan (" + start + " ... " + end + ") ends beyond length " + text.Length);
            spans[what] = (start, end, flags);
        }

        public int GetSpanStart(Java.Lang.Object tag) => spans.TryGetValue(tag, out var s) ? s.Start : -1;
        public int GetSpanEnd(Java.Lang.Object tag) => spans.TryGetValue(tag, out var s) ? s.End : -1;
        public char CharAt(int index) => text[index];
        public int Length() => text.Length;
        /// <summary>
        /// The piece carries no spans here, while Android's subSequence keeps the spans inside the
        /// range.
        /// </summary>
        public ICharSequence SubSequenceFormatted(int start, int end) => new SpannableString(text.Substring(start, end - start));
        public override string ToString() => text;
    }

    [Register("android/text/InputFilter", DoNotGenerateAcw = true)]
    public interface IInputFilter : IJavaObject, IJavaPeerable
    {
        ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend);
    }

    /// <summary>As Android's: keeps no more than Max characters in the field.</summary>
    [Register("android/text/InputFilter$LengthFilter", DoNotGenerateAcw = true)]
    public class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
    {
        public InputFilterLengthFilter(int max) { Max = max; }

        public int Max { get; }

        public ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
        {
            var keep = Max - (dest.Length() - (dend - dstart));
            if (keep <= 0)
                return new Java.Lang.String(string.Empty);
            if (keep >= end - start)
                return null;
            keep += start;
            if (char.IsHighSurrogate(source.CharAt(keep - 1)) && --keep == start)
                return new Java.Lang.String(string.Empty);
            return source.SubSequenceFormatted(start, keep);
        }
    }

    public enum FromHtmlOptions
    {
        ModeLegacy = 0,
        ModeCompact = 63,
    }

    [Register("android/text/Html", DoNotGenerateAcw = true)]
    public sealed class Html : Java.Lang.Object
    {
        Html() { }

        /// <summary>
        /// The flags are ignored and no style spans are set: Android's compact mode differs in its
        /// line breaks, and Android adds spans for tags such as bold and links.
        /// </summary>
        public static ISpanned FromHtml(string source, FromHtmlOptions flags) => new SpannableString(TextOf(source));

        internal static string TextOf(string html)
        {
            if (html == null)
                return string.Empty;
            var text = Regex.Replace(html, @"<\s*br\s*/?\s*>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"<\s*/\s*p\s*>", "\n\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"<[^>]*>", string.Empty);
            text = Regex.Replace(text, @"[ \t\r\n]+(?![^\n]*\n\n)", " ");
            return WebUtility.HtmlDecode(text).Trim();
        }
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(IEnumerable<char> text, int start, int before, int after)
        {
            Text = text;
            Start = start;
            BeforeCount = before;
            AfterCount = after;
        }

        public IEnumerable<char> Text { get; }
        public int Start { get; }
        public int BeforeCount { get; }
        public int AfterCount { get; }
    }

    public class AfterTextChangedEventArgs : EventArgs
    {
        public AfterTextChangedEventArgs(IEditable editable) { Editable = editable; }

        public IEditable Editable { get; }
    }

    [Register("android/text/Editable", DoNotGenerateAcw = true)]
    public interface IEditable : ISpanned
    {
    }
}

namespace Java.Lang
{
    [Register("java/lang/IndexOutOfBoundsException", DoNotGenerateAcw = true)]
    public class IndexOutOfBoundsException : RuntimeException
    {
        public IndexOutOfBoundsException(string message) : base(message) { }
    }
}
