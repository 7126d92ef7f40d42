namespace Mivoza.Pdf.Pcl
{
    /// <summary>
    /// Unicode combining classes: currentWrapper maps a high byte to a page of optionsMap (-1 for
    /// a page of starters).
    /// </summary>
    internal static class UnicodeCombiningClasses
    {
        internal static int[] Pages
        {
            get
            {
                UnicodeTables.Build();
                return UnicodeTables.ClassPages;
            }
        }

        internal static int[,] Classes
        {
            get
            {
                UnicodeTables.Build();
                return UnicodeTables.Classes;
            }
        }
    }
}
