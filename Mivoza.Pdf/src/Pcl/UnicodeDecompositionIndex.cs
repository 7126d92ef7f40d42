namespace Mivoza.Pdf.Pcl
{
    /// <summary>
    /// Unicode compatibility decomposition data: sorted (code point, decomposition index) pairs.
    /// </summary>
    internal static class UnicodeDecompositionIndex
    {
        internal static int[] Pairs
        {
            get
            {
                UnicodeTables.Build();
                return UnicodeTables.DecompositionIndex;
            }
        }
    }
}
