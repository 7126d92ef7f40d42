namespace Mivoza.Pdf.Pcl
{
    /// <summary>
    /// Unicode canonical composition data. valuesHeader and reasonHeader give a character's slot;
    /// slots below rootName are first characters (rows of optionsMap) and slots from rootName
    /// to nameInitialized are second characters (columns). The single-pair lists (currentWrapper
    /// for firsts, namesMap for seconds) are empty here.
    /// </summary>
    internal static class UnicodeCompositionData
    {
        internal static int[] Pages
        {
            get
            {
                UnicodeTables.Build();
                return UnicodeTables.CompositionPages;
            }
        }

        internal static int[,] Slots
        {
            get
            {
                UnicodeTables.Build();
                return UnicodeTables.CompositionSlots;
            }
        }

        internal static int[][] Grid
        {
            get
            {
                UnicodeTables.Build();
                return UnicodeTables.CompositionGrid;
            }
        }

        internal static int FirstCount
        {
            get
            {
                UnicodeTables.Build();
                return UnicodeTables.FirstCount;
            }
        }

        internal static int SlotCount
        {
            get
            {
                UnicodeTables.Build();
                return UnicodeTables.SlotCount;
            }
        }

        internal static int SingleSecondStart
        {
            get
            {
                return SlotCount;
            }
        }

        internal static readonly int[,] SingleFirstPairs = new int[0, 2];

        internal static readonly int[,] SingleSecondPairs = new int[0, 2];
    }
}
