/*
 * Rewrites a string into a normalized form in three passes over one StringBuilder: each UTF-16
 * unit is replaced by its decomposition, computed for Hangul syllables or taken from
 * UnicodeDecompositionTexts, then marks are sorted by combining class, then characters are
 * recomposed with the latest starter when a composition exists and is not blocked. Combining
 * classes, decompositions and composition pairs come from lookup tables, most of them paged by the
 * high and low byte of the character. Surrogate pairs are handled as two separate units.
 * NormalizeNfkc is the only non-private method, and every other method is a helper it calls.
 */
using System.Text;

namespace Mivoza.Pdf.Pcl
{
    internal class UnicodeNormalizer
    {
        /// <summary>
        /// Standard Hangul constants: the first precomposed syllable, the first leading consonant,
        /// the first vowel, and one below the first trailing consonant, so a trail offset of zero
        /// means no final consonant.
        /// </summary>
        private const int SyllableBase = 44032;
        private const int LeadBase = 4352;
        private const int VowelBase = 4449;
        private const int TrailBase = 4519;
        private const int LeadCount = 19;
        private const int VowelCount = 21;
        private const int TrailCount = 28;
        /// <summary>
        /// Equals VowelCount*TrailCount (21*28), the number of syllables sharing one leading
        /// consonant, so SyllableCount is 19*588 = 11172.
        /// </summary>
        private static readonly int SyllablesPerLead = 588;
        private static readonly int SyllableCount = 19*SyllablesPerLead;

        internal static string NormalizeNfkc(string text)
        {
            var stringBuilder = new StringBuilder();

            // Each decomposition is appended as found, with no further lookup on the appended
            // text.
            for(var i = 0; i < text.Length; i++)
            {
                var c = text[i];

                // The range runs to the block end 0xD7AF, but DecomposeHangul returns units from
                // 0xD7A4 upward unchanged because they lie past SyllableCount.
                if(c >= UnicodeNormalizer.SyllableBase && c <= 0xD7AF)
                {
                    stringBuilder.Append(UnicodeNormalizer.DecomposeHangul(c));
                }
                else
                {
                    var composedIndex = UnicodeNormalizer.FindDecomposition(c);

                    if(composedIndex == -1)
                    {
                        stringBuilder.Append(c);
                    }
                    else
                    {
                        stringBuilder.Append(UnicodeDecompositionTexts.Texts[composedIndex]);
                    }
                }
            }

            // Sorting first lets the blocking test below compare each mark only with the class of
            // its immediate predecessor.
            UnicodeNormalizer.ReorderCanonically(stringBuilder);

            // previousIndex points at the last starter (class 0) seen, the only position that can
            // absorb a later character.
            var previousClass = 0;

            var previousIndex = 0;

            for(var i = 0; i < stringBuilder.Length; i++)
            {
                var currentClass = UnicodeNormalizer.GetCombiningClass(stringBuilder[i]);

                if(i > 0)
                {
                    // A character can join the starter only if it is not blocked, meaning the
                    // character before it has class 0 or a lower class than its own.
                    if(previousClass == 0 || previousClass < currentClass)
                    {
                        var character0 = stringBuilder[previousIndex];

                        var character1 = stringBuilder[i];

                        var composedCharacter = UnicodeNormalizer.Compose(character0, character1);

                        if(composedCharacter != -1)
                        {
                            // The composed value replaces the starter in place and the absorbed
                            // unit is removed, so after i-- and the loop increment the character
                            // that shifted into position i is examined next.
                            stringBuilder[previousIndex] = (char) composedCharacter;

                            stringBuilder.Remove(i, 1);

                            i--;

                            // If the absorbed unit was right after the starter, the starter is
                            // again the immediate predecessor, so previousClass is reset to 0 to
                            // let it absorb the next character too.
                            if(i == previousIndex)
                            {
                                previousClass = 0;
                                continue;
                            }

                            previousClass = UnicodeNormalizer.GetCombiningClass(stringBuilder[i - 1]);
                            continue;
                        }
                    }
                }

                // Only starters become new composition targets; a mark that failed to compose just
                // updates previousClass.
                if(currentClass == 0)
                {
                    previousIndex = i;
                }

                previousClass = currentClass;
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// This is a binary search over pairs stored as (code point, index) in
        /// UnicodeDecompositionIndex.Pairs, which must be sorted by code point. It returns -1 when the
        /// character has no decomposition.
        /// </summary>
        private static int FindDecomposition(char character)
        {
            var min = 0;

            // min is inclusive and max, the pair count, is exclusive. With 4 pairs and a key above
            // all of them, mid runs 2, 3, 3, and the repeat of min ends the search with -1.
            var max = UnicodeDecompositionIndex.Pairs.Length/2;

            while(true)
            {
                var mid = (min + max)/2;

                var pairCharacter = UnicodeDecompositionIndex.Pairs[mid*2];

                if(character == pairCharacter)
                {
                    return UnicodeDecompositionIndex.Pairs[mid*2 + 1];
                }

                // mid equals min only when a single candidate is left and it did not match.
                if(mid == min)
                {
                    return -1;
                }

                if(character > pairCharacter)
                {
                    min = mid;
                }
                else
                {
                    max = mid;
                }
            }
        }

        private static int GetCombiningClass(char character)
        {
            // Two-level lookup: the high byte picks a page, -1 marks a page whose characters all
            // have class 0, otherwise the low byte picks the class in that page's row. Pages is
            // indexed without a length check, so it needs an entry for every high byte up to 0xFF.
            var page = character >> 8;

            var elementId = character & 0xFF;

            var pageIndex = UnicodeCombiningClasses.Pages[page];

            if(pageIndex > -1)
            {
                return UnicodeCombiningClasses.Classes[pageIndex, elementId];
            }

            return 0;
        }

        /// <summary>
        /// Bubble sort that moves each non-starter left past neighbours of higher class, repeating
        /// whole passes until one makes no swap. Starters never move, marks of equal class keep
        /// their order, and empty text ends after one pass.
        /// </summary>
        private static void ReorderCanonically(StringBuilder text)
        {
            var isSorted = false;

            while(!isSorted)
            {
                isSorted = true;

                var canonicalClass = 0;

                if(text.Length > 0)
                {
                    canonicalClass = UnicodeNormalizer.GetCombiningClass(text[0]);
                }

                for(var i = 0; i < text.Length - 1; i++)
                {
                    var nextClass = UnicodeNormalizer.GetCombiningClass(text[i + 1]);

                    // Example: classes 0, 230, 220 at i=1 give 220 < 230, so the 220 mark swaps
                    // left and stops at the class-0 starter, leaving 0, 220, 230.
                    if(nextClass != 0 && canonicalClass > nextClass)
                    {
                        for(var j = i + 1; j > 0; j--)
                        {
                            if(UnicodeNormalizer.GetCombiningClass(text[j - 1]) <= nextClass)
                            {
                                break;
                            }

                            var c = text[j];

                            text[j] = text[j - 1];

                            text[j - 1] = c;

                            isSorted = false;
                        }

                        // The first swap always happens and leaves the former text[i] at i+1, so
                        // its class becomes the value compared next.
                        nextClass = canonicalClass;
                    }

                    canonicalClass = nextClass;
                }
            }
        }

        /// <summary>
        /// Uses the same paging as GetCombiningClass, but checks the page bounds and returns -1
        /// when there is no slot. Slots below FirstCount are grid rows for first characters, slots
        /// from FirstCount up to SlotCount are grid columns for second characters, slots from
        /// SlotCount up to SingleSecondStart are first characters with one partner, and slots from
        /// SingleSecondStart upward are second characters with one partner.
        /// </summary>
        private static int GetCompositionSlot(char character)
        {
            if((character >> 8) >= UnicodeCompositionData.Pages.Length)
            {
                return -1;
            }

            var index = UnicodeCompositionData.Pages[character >> 8];

            return index == -1 ? -1 : UnicodeCompositionData.Slots[index, character & 0xFF];
        }

        private static int Compose(char first, char second)
        {
            // Hangul pairs are composed arithmetically before any table is consulted.
            var character = UnicodeNormalizer.ComposeHangul(first, second);

            if(character != -1)
            {
                return character;
            }

            var index = UnicodeNormalizer.GetCompositionSlot(first);

            // A first character with a single partner settles the result here, and a non-matching
            // second returns -1 without trying the grid.
            if(index >= UnicodeCompositionData.SlotCount && index < UnicodeCompositionData.SingleSecondStart)
            {
                if(second == UnicodeCompositionData.SingleFirstPairs[index - UnicodeCompositionData.SlotCount, 0])
                {
                    return UnicodeCompositionData.SingleFirstPairs[index - UnicodeCompositionData.SlotCount, 1];
                }

                return -1;
            }

            var index1 = UnicodeNormalizer.GetCompositionSlot(second);

            // The same applies to a second character that combines with only one first character.
            if(index1 >= UnicodeCompositionData.SingleSecondStart)
            {
                if(first == UnicodeCompositionData.SingleSecondPairs[index1 - UnicodeCompositionData.SingleSecondStart, 0])
                {
                    return UnicodeCompositionData.SingleSecondPairs[index1 - UnicodeCompositionData.SingleSecondStart, 1];
                }

                return -1;
            }

            if(index >= 0 && index < UnicodeCompositionData.FirstCount && index1 >= UnicodeCompositionData.FirstCount &&
               index1 < UnicodeCompositionData.SlotCount)
            {
                var row = UnicodeCompositionData.Grid[index];

                // Grid rows may be shorter than the column range, and a stored 0 marks a pair with
                // no composition.
                if(index1 - UnicodeCompositionData.FirstCount < row.Length)
                {
                    var composed = row[index1 - UnicodeCompositionData.FirstCount];

                    if(composed == 0)
                    {
                        return -1;
                    }

                    return composed;
                }
            }

            return -1;
        }

        private static string DecomposeHangul(char syllable)
        {
            // Example: U+AC01 (44033) gives index 1, lead 4352 + 1/588 = U+1100, vowel 4449 +
            // (1%588)/28 = U+1161, trail 4519 + 1 = U+11A8, so three units are returned. For
            // U+AC00 the trail equals TrailBase, and only two are returned.
            var composedIndex = syllable - UnicodeNormalizer.SyllableBase;

            // A character outside the 11172 syllables comes back unchanged as a one-character
            // string.
            if(composedIndex < 0 || composedIndex >= UnicodeNormalizer.SyllableCount)
            {
                return syllable.ToString();
            }

            var composedCharacter = new StringBuilder();

            var composedIndexQuot = UnicodeNormalizer.LeadBase + composedIndex/UnicodeNormalizer.SyllablesPerLead;

            var composedIndexQuotRem = UnicodeNormalizer.VowelBase + composedIndex%UnicodeNormalizer.SyllablesPerLead/
                                       UnicodeNormalizer.TrailCount;

            var composedIndexQuotRemRem = UnicodeNormalizer.TrailBase + composedIndex%UnicodeNormalizer.TrailCount;

            composedCharacter.Append((char) composedIndexQuot);

            composedCharacter.Append((char) composedIndexQuotRem);

            if(composedIndexQuotRemRem != UnicodeNormalizer.TrailBase)
            {
                composedCharacter.Append((char) composedIndexQuotRemRem);
            }

            return composedCharacter.ToString();
        }

        private static int ComposeHangul(char first, char second)
        {
            // Leading consonant plus vowel: U+1100 and U+1161 give indices 0 and 0, so 44032 +
            // (0*21 + 0)*28 = U+AC00.
            var composedIndexLead = first - UnicodeNormalizer.LeadBase;

            int composedIndexTrail;

            if(0 <= composedIndexLead && composedIndexLead < UnicodeNormalizer.LeadCount)
            {
                composedIndexTrail = second - UnicodeNormalizer.VowelBase;

                if(0 <= composedIndexTrail && composedIndexTrail < UnicodeNormalizer.VowelCount)
                {
                    return UnicodeNormalizer.SyllableBase +
                           (composedIndexLead*UnicodeNormalizer.VowelCount + composedIndexTrail)*
                           UnicodeNormalizer.TrailCount;
                }
            }

            // A syllable with no final consonant (index divisible by 28) takes a trailing
            // consonant by adding its offset, so U+AC00 with U+11A8 gives 44032 + 1 = U+AC01.
            var composedIndex = first - UnicodeNormalizer.SyllableBase;

            if(0 <= composedIndex && composedIndex < UnicodeNormalizer.SyllableCount &&
               composedIndex%UnicodeNormalizer.TrailCount == 0)
            {
                composedIndexTrail = second - UnicodeNormalizer.TrailBase;

                if(0 <= composedIndexTrail && composedIndexTrail <= UnicodeNormalizer.TrailCount)
                {
                    return first + composedIndexTrail;
                }
            }

            // -1 tells Compose to fall through to the table lookups.
            return -1;
        }
    }
}
