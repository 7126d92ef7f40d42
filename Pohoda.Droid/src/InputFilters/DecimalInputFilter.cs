using Android.Text;
using Java.Lang;
using Java.Util.Regex;
using System;
using System.Linq;

namespace Pohoda.Droid.InputFilters
{

    /*
     Purpose:
        - This class is responsible for filtering the numberic input in popup quantity dialogue and text fields.
        - It ensures that only numeric input within the given range is accepted.
        - Also, it ensures the below behaviors:
            1) A typed dot sign is replaced with a coma sign, the Pohoda numeric format uses the coma sign.
            2) User can use the optional minus sign when the minimum value is negative.
               Only 1 minus sign is acceptable.
        
    */
    public class DecimalInputFilter : Java.Lang.Object, IInputFilter
    {
        private Pattern mPattern;
        readonly decimal min;
        readonly decimal max;

        /// <summary>
        /// Creates the decimal input filter for the given range
        /// </summary>
        /// <param name="minValue">The minimal accepted value</param>
        /// <param name="maxValue">The maximal accepted value</param>
        public DecimalInputFilter(decimal minValue, decimal maxValue)
        {
            min = minValue;
            max = maxValue;
            string sign = string.Empty;
            if (minValue < 0)
            {
                sign = "^-?";
            }
            // The pattern allows one digit fewer than max has, e.g. max 999999 (six digits) gives
            // {0,5}.
            int digitsBeforeZero = GetNumberOfDigits(maxValue) - 1;
            // Up to ten digits after the comma are allowed; the pattern is compiled here but no
            // match result is read in FilterFormatted.
            mPattern = Pattern.Compile(sign + "[0-9]{0," + digitsBeforeZero + "}+((\\,[0-9]{0," + 10 + "})?)||(\\,)?");
        }

        /// <summary>
        /// Main logic to filter the EditText input
        /// </summary>
        /// <param name="source">New input characters</param>
        /// <param name="start">source start</param>
        /// <param name="end">source end</param>
        /// <param name="dest"> old edit text value</param>
        /// <param name="dstart"></param>
        /// <param name="dend"></param>
        /// <returns>null = accept the input characters, String.Empty = delete the input characters, new Java.Lang.String() - replace the input characters</returns>
        public ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
        {
            // The filter judges the text as it would look after the edit, built by replacing the
            // range dstart..dend with the new characters.
            string input = dest.ToString().Remove(dstart, dend - dstart).Insert(dstart, source.ToString());
            // A dot is never kept: it is swapped for a comma when none is present yet, and a
            // second separator is dropped.
            if (input.Contains("."))
            {
                if (!input.Contains(","))
                {
                    if (!input.Equals("."))
                    {
                        return new Java.Lang.String(",");
                    }
                    else
                    {
                        // A dot typed into an empty field becomes a minus sign, so the same key
                        // can start a negative value.
                        return new Java.Lang.String("-");
                    }
                }
                return new Java.Lang.String(string.Empty);
            }
            else if (input.Equals("-,"))
            {
                return null;
            }

            string output = input.Replace(" ", "");
            mPattern.Matcher(output);
            // A lone minus is kept even when min is not negative; the range check only applies
            // once the text parses.
            if (input.Equals("-"))
            {
                return null;
            }
            if (input.Equals(","))
            {
                // A lone comma typed into an empty field is turned into a minus sign, like the
                // lone dot above.
                return new Java.Lang.String("-");
            }

            // Text that does not parse is rejected unless ResolveMinusSign can offer a replacement
            // for the typed characters.
            if (!decimal.TryParse(input, out decimal result))
            {
                if (input.Equals(",") || input.Equals("-") || input.Equals("-,"))
                {
                    return null;
                }
                string signString = ResolveMinusSign(input);
                if (signString != string.Empty)
                {
                    return new Java.Lang.String(signString);
                }
                return new Java.Lang.String(string.Empty);
            }

            // Parsed values outside the range remove the typed characters and leave the previous
            // text as it was.
            if (IsInRange(min, max, result))
                return null;
            return new Java.Lang.String(string.Empty);

        }

        /// <summary>
        /// The bounds may be given in either order; when max equals min only that one value passes.
        /// </summary>
        bool IsInRange(decimal min, decimal max, decimal input)
        {
            if (max > min)
                return input >= min && input <= max;
            else
                return input >= max && input <= min;
        }

        private static int GetNumberOfDigits(decimal d)
        {
            var value = Java.Lang.Math.Abs(decimal.ToDouble(d));
            // Values below one count as zero digits, so with a max under one the pattern gets a
            // digit count of minus one.
            if (value < 1) return 0;
            // For example 999999 gives log10 of about 5.99, which becomes 6 digits.
            return (int)(Java.Lang.Math.Log10(value) + 1);
        }

        private static int GetNumberOfDecimals(decimal d)
        {
            return BitConverter.GetBytes(decimal.GetBits(d)[3])[2];
        }

        /// <summary>
        /// Returns the text to put in place of the typed characters, or empty to drop them.
        /// </summary>
        private string ResolveMinusSign(string text)
        {
            if (text.Count() == 2 && text.Count(x => x == '-') == 2)
            {
                return string.Empty;
            }

            // Two leading minus signs collapse into one.
            if (text.Count(x => x == '-') == 2 && text[0] == '-' && text[1] == '-')
            {
                return "-";
            }

            if ((text.Count(x => x == '-') == 1) && (text.Length > 1))
            {
                // When the single minus is in second place, the text before it is returned as the
                // replacement.
                if (text[1] == '-')
                    return text.Substring(0, text.IndexOf('-'));
                else
                    return string.Empty;
            }
            return string.Empty;
        }

    }

}
