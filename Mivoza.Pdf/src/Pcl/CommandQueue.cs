/*
 * Plain data holder with no methods, whose internal fields can all be changed by other code.
 */
namespace Mivoza.Pdf.Pcl
{
    internal class CommandQueue
    {
        internal int currentWrapper;
        internal int nameInitialized;
        internal int childCategory;
        internal int valuesHeader;
        internal int reasonHeader;
        /// <summary>
        /// Three fixed arrays of four slots each, starting all false or zero.
        /// </summary>
        internal bool[] optionsMap = new bool[4];
        internal int[] namesMap = new int[4];
        internal int[] rootName = new int[4];
    }
}
