namespace Mivoza.Pdf.Pcl
{
    /// <summary>
    /// Unicode compatibility decomposition data: the decomposition texts.
    /// </summary>
    internal static class UnicodeDecompositionTexts
    {
        internal static string[] Texts
        {
            get
            {
                UnicodeTables.Build();
                return UnicodeTables.Decompositions;
            }
        }
    }
}
