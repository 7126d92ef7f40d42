using Velsara.Common.Extensions;
using System;
using System.Globalization;
using System.Text;
using MvvmCross.Converters;

namespace Pohoda.Droid.Converters
{
    /// <summary>
    /// Nenahradi zalomitelnou mezeru " " za nezalomitelnou mezeru "\u00A0"
    /// => pokud je v textu mezera bez pomlcky, tak se nezmeni a bude zalomitelna
    /// ale pokud se v textu nachazi sekvence "-" + " " (tj. pomlcka nahrazena spojovnikem z klavesnice + mezera), tak se pomlcka zmeni na nezalomitelnou pomlcku "‑"
    /// + mezera se zmeni na mezeru nezalomitelnou, je tedy znemozneno oddeleni pomlcky od zbyteku textu.
    /// </summary>
    public class NonBreakableHyphenWithSpaceValueConverter : MvxValueConverter<string, string>
    {
        /// <summary>
        /// Null, empty and whitespace-only text is returned unchanged.
        /// </summary>
        protected override string Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value.IsNullOrWhiteSpace())
            {
                return value;
            }

            StringBuilder builder = new StringBuilder(value);
            bool flagHyphen = false;

            // The loop reads from value and writes to builder. Both have the same length because
            // each character is replaced one for one.
            for (int i = 0; i < builder.Length; i++)
            {
                char symbol = value[i];

                // Every hyphen becomes a non-breaking hyphen, even one with no space after it.
                if (symbol == '-')
                {
                    //spojovnik
                    builder[i] = '‑';

                    flagHyphen = true;
                }
                else
                {
                    // After a hyphen, a run of spaces all become non-breaking, e.g. "a-  b"
                    // becomes "a‑", two NBSPs, then "b". The flag clears at the first other
                    // character.
                    if (flagHyphen && symbol == ' ') //zalomitelna mezera
                    {
                        // nezalomitelna mezera
                        builder[i] = '\u00A0';
                    }
                    else
                    {
                        flagHyphen = false;
                    }
                }
            }

            return builder.ToString();
        }
    }
}
