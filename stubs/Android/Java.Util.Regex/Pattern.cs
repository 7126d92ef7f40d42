// Stand-in for Mono.Android's Java.Util.Regex (Pattern, Matcher) over .NET's Regex. Java's
// possessive quantifiers ("{m,n}+", "*+", "++", "?+") become .NET's greedy ones.
using System.Text.RegularExpressions;
using Android.Runtime;

namespace Java.Util.Regex
{
    [Register("java/util/regex/Pattern", DoNotGenerateAcw = true)]
    public sealed class Pattern : Java.Lang.Object
    {
        readonly System.Text.RegularExpressions.Regex regex;
        readonly string pattern;

        Pattern(string pattern)
        {
            this.pattern = pattern;
            var dotNet = System.Text.RegularExpressions.Regex.Replace(pattern, @"(?<!\\)(\}|\*|\+|\?)\+", "$1");
            regex = new System.Text.RegularExpressions.Regex(dotNet, RegexOptions.CultureInvariant);
        }

        public static Pattern Compile(string regex) => new Pattern(regex);

        public Matcher Matcher(Java.Lang.ICharSequence input) => new Matcher(regex, input?.ToString() ?? string.Empty);

        public Matcher Matcher(string input) => new Matcher(regex, input ?? string.Empty);

        public override string ToString() => pattern;
    }

    [Register("java/util/regex/Matcher", DoNotGenerateAcw = true)]
    public sealed class Matcher : Java.Lang.Object
    {
        readonly System.Text.RegularExpressions.Regex regex;
        readonly string input;

        internal Matcher(System.Text.RegularExpressions.Regex regex, string input)
        {
            this.regex = regex;
            this.input = input;
        }

        /// <summary>As Java's matches(): the whole input matches the pattern.</summary>
        public bool Matches() => new System.Text.RegularExpressions.Regex(@"\A(?:" + regex + @")\z").IsMatch(input);

        /// <summary>
        /// No position is kept: each call searches the whole input again, so repeated calls give
        /// the same answer, unlike Java's find().
        /// </summary>
        public bool Find() => regex.IsMatch(input);
    }
}
