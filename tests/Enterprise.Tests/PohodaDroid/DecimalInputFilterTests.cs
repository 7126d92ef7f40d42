using Android.Text;
using Pohoda.Droid.InputFilters;
using Xunit;

namespace Enterprise.Tests.PohodaDroid
{
    public class DecimalInputFilterTests
    {
        // What the filter gives for a key typed at the end of the field's text: null keeps the key,
        // "" drops it, anything else replaces it.
        [Theory]
        [InlineData("12", "5", null)]        // 125 is in range: kept
        [InlineData("999", "9", "")]         // 9999 is above the maximum: dropped
        [InlineData("12", ".", ",")]         // a dot becomes the decimal comma
        [InlineData("12,5", ".", "")]        // a second separator is dropped
        [InlineData("", "-", null)]          // a lone minus starts a negative value
        public void TypedKeyIsKeptDroppedOrReplaced(string text, string typed, string expected)
        {
            var filter = new DecimalInputFilter(-1000m, 1000m);

            var result = filter.FilterFormatted(new Java.Lang.String(typed), 0, typed.Length, new SpannableString(text), text.Length, text.Length);

            Assert.Equal(expected, result?.ToString());
        }

        // A key typed over a selection replaces the selected text.
        [Theory]
        [InlineData("999", 0, 3, "5", null)]     // 999 typed over with 5: kept
        [InlineData("12,5", 2, 4, ".", ",")]     // ",5" typed over with a dot: it becomes the comma
        public void KeyTypedOverASelectionIsJudgedOnTheReplacedText(string text, int selectionStart, int selectionEnd, string typed, string expected)
        {
            var filter = new DecimalInputFilter(-1000m, 1000m);

            var result = filter.FilterFormatted(new Java.Lang.String(typed), 0, typed.Length, new SpannableString(text), selectionStart, selectionEnd);

            Assert.Equal(expected, result?.ToString());
        }
    }
}
