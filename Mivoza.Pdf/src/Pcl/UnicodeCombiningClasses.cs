namespace Mivoza.Pdf.Pcl
{
    /// <summary>
    /// Unicode combining classes: Pages maps a high byte to a page of Classes (-1 for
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
