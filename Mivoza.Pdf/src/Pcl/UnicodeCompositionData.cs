namespace Mivoza.Pdf.Pcl
{
    /// <summary>
    /// Unicode canonical composition data. Pages and Slots give a character's slot;
    /// slots below FirstCount are first characters (rows of Grid) and slots from FirstCount
    /// to SlotCount are second characters (columns). The single-pair lists (SingleFirstPairs
    /// for firsts, SingleSecondPairs for seconds) are empty here.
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
