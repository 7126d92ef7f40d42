using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Text;

namespace Mivoza.Pdf.Pcl
{
    /// <summary>
    /// PNG chunk tags
    /// </summary>
    internal class PngChunkTags
    {
        internal const int Ihdr = 1229472850; // 'IHDR'

        internal const int Plte = 1347179589; // 'PLTE'

        internal const int Idat = 1229209940; // 'IDAT'

        internal const int Iend = 1229278788; // 'IEND'

        internal const int Trns = 1951551059; // 'tRNS'

    }
}
