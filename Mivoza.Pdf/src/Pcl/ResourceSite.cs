/*
 * Data holder with three 17-slot arrays (one of ints, two of shorts) and a 256-slot int array.
 */
namespace Mivoza.Pdf.Pcl
{
    internal class ResourceSite
    {
        internal int[] optionsMap = new int[17];
        internal short[] currentWrapper = new short[17];
        internal short[] namesMap = new short[17];
        internal int[] rootName = new int[16 * 16];

    }
}
