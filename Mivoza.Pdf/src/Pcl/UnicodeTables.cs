/*
 * Collects, once per process, lookup tables for normalization of the Basic Multilingual Plane by
 * asking the platform normalizer about every code point. One upward pass over U+0000–U+FFFF
 * gathers compatibility decompositions, combining marks and canonical two-character pairs that
 * recompose. The rest of Build packs these into flat arrays and two-level page tables keyed by a
 * code point's high byte, then its low byte. The fields stay null or zero until Build has run, and
 * the lock plus flag make repeated or concurrent calls build the tables only once.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Mivoza.Pdf.Pcl
{
    /// <summary>
    /// Builds the Unicode tables that UnicodeNormalizer (NFKC normalization of passwords) reads,
    /// from the platform's Unicode normalization data.
    /// </summary>
    internal static class UnicodeTables
    {
        /// <summary>
        /// Serializes Build so two threads cannot fill the static fields at the same time.
        /// </summary>
        private static readonly object sync = new object();

        private static bool built;

        internal static string[] Decompositions;

        /// <summary>
        /// Flat pairs: each even position holds a code point and the next odd position its index
        /// into Decompositions. Entries ascend by code point because the scan runs upward.
        /// </summary>
        internal static int[] DecompositionIndex;

        /// <summary>
        /// Indexed by the high byte of a code point; -1 means no combining mark on that
        /// 256-character page, otherwise the value is the row in Classes.
        /// </summary>
        internal static int[] ClassPages;

        /// <summary>
        /// Row comes from ClassPages and the column is the low byte; a cell holds 230 for a mark
        /// and 0, the array default, for a starter.
        /// </summary>
        internal static int[,] Classes;

        internal static int[] CompositionPages;

        internal static int[,] CompositionSlots;

        /// <summary>
        /// Row is a first's slot and column is a second's slot minus FirstCount; a cell holds the
        /// composite, or 0 when that pair does not compose.
        /// </summary>
        internal static int[][] CompositionGrid;

        internal static int FirstCount;

        internal static int SlotCount;

        internal static void Build()
        {
            lock (sync)
            {
                if (built)
                {
                    return;
                }
                List<string> decompositions = new List<string>();
                List<int> index = new List<int>();
                Dictionary<int, int> firsts = new Dictionary<int, int>();
                Dictionary<int, int> seconds = new Dictionary<int, int>();
                List<int[]> pairs = new List<int[]>();
                List<int> marks = new List<int>();
                // Each value is cast to a single char, so characters outside the BMP get no table
                // entries.
                for (int c = 0; c <= 0xFFFF; c++)
                {
                    // Unassigned code points and non-characters have no decomposition, and the
                    // normalizer rejects them.
                    if ((c >= 0xD800 && c <= 0xDFFF) || (c >= 0xAC00 && c <= 0xD7AF)
                        || CharUnicodeInfo.GetUnicodeCategory((char)c) == UnicodeCategory.OtherNotAssigned)
                    {
                        continue;
                    }
                    string text = ((char)c).ToString();
                    string compatible;
                    string canonical;
                    try
                    {
                        compatible = text.Normalize(NormalizationForm.FormKD);
                        canonical = text.Normalize(NormalizationForm.FormD);
                    }
                    catch (ArgumentException)
                    {
                        // The system's normalizer may know fewer code points than the runtime.
                        continue;
                    }
                    if (compatible != text)
                    {
                        index.Add(c);
                        index.Add(decompositions.Count);
                        decompositions.Add(compatible);
                    }
                    UnicodeCategory category = CharUnicodeInfo.GetUnicodeCategory((char)c);
                    if (category == UnicodeCategory.NonSpacingMark || category == UnicodeCategory.EnclosingMark)
                    {
                        marks.Add(c);
                    }
                    // A composable pair is a canonical decomposition of exactly two characters
                    // that NFC turns back into this character. For example, é (U+00E9) gives e +
                    // U+0301, so e becomes a first, U+0301 a second, and (e, U+0301, é) is kept.
                    if (canonical.Length == 2 && canonical.Normalize(NormalizationForm.FormC) == text)
                    {
                        if (!firsts.ContainsKey(canonical[0]))
                        {
                            firsts[canonical[0]] = firsts.Count;
                        }
                        if (!seconds.ContainsKey(canonical[1]))
                        {
                            seconds[canonical[1]] = seconds.Count;
                        }
                        pairs.Add(new int[] { canonical[0], canonical[1], c });
                    }
                }
                Decompositions = decompositions.ToArray();
                DecompositionIndex = index.ToArray();

                // Combining marks get class 230 (above); every other character is a starter.
                ClassPages = new int[256];
                for (int i = 0; i < 256; i++)
                {
                    ClassPages[i] = -1;
                }
                List<int> pages = new List<int>();
                foreach (int mark in marks)
                {
                    // A page gets the next row number the first time one of its marks appears;
                    // U+0301 has high byte 3, so ClassPages[3] names its row and Classes[row,
                    // 0x01] becomes 230.
                    if (ClassPages[mark >> 8] < 0)
                    {
                        ClassPages[mark >> 8] = pages.Count;
                        pages.Add(mark >> 8);
                    }
                }
                Classes = new int[pages.Count, 256];
                foreach (int mark in marks)
                {
                    Classes[ClassPages[mark >> 8], mark & 0xFF] = 230;
                }

                // Slots: firsts of composable pairs, then seconds; the grid holds the composites.
                FirstCount = firsts.Count;
                SlotCount = firsts.Count + seconds.Count;
                CompositionPages = new int[256];
                List<int> slotPages = new List<int>();
                for (int i = 0; i < 256; i++)
                {
                    CompositionPages[i] = -1;
                }
                Dictionary<int, int> slotOf = new Dictionary<int, int>();
                foreach (KeyValuePair<int, int> first in firsts)
                {
                    // Firsts keep slots 0 to FirstCount-1, and seconds are placed after them at
                    // FirstCount plus their own number. A character that is both a first and a
                    // second keeps its first slot.
                    slotOf[first.Key] = first.Value;
                }
                foreach (KeyValuePair<int, int> second in seconds)
                {
                    if (!slotOf.ContainsKey(second.Key))
                    {
                        slotOf[second.Key] = FirstCount + second.Value;
                    }
                }
                foreach (int c in slotOf.Keys)
                {
                    if (CompositionPages[c >> 8] < 0)
                    {
                        CompositionPages[c >> 8] = slotPages.Count;
                        slotPages.Add(c >> 8);
                    }
                }
                // Cells start at -1 so a character with no slot on a page that exists is told
                // apart from slot 0.
                CompositionSlots = new int[slotPages.Count, 256];
                for (int p = 0; p < slotPages.Count; p++)
                {
                    for (int i = 0; i < 256; i++)
                    {
                        CompositionSlots[p, i] = -1;
                    }
                }
                foreach (KeyValuePair<int, int> slot in slotOf)
                {
                    CompositionSlots[CompositionPages[slot.Key >> 8], slot.Key & 0xFF] = slot.Value;
                }
                CompositionGrid = new int[FirstCount][];
                for (int i = 0; i < FirstCount; i++)
                {
                    CompositionGrid[i] = new int[seconds.Count];
                }
                foreach (int[] pair in pairs)
                {
                    // For a character that is only a second, this yields its number in seconds,
                    // which is its grid column.
                    int secondSlot = slotOf[pair[1]] - FirstCount;
                    if (secondSlot >= 0)
                    {
                        CompositionGrid[firsts[pair[0]]][secondSlot] = pair[2];
                    }
                }
                // Set only after every field is assigned, so a later call that sees the flag never
                // returns before the tables are complete.
                built = true;
            }
        }
    }
}
