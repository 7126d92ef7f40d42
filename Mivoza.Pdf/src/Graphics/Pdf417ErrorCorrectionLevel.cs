namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Each value equals its level, so a cast to int gives the level. In PDF417, level n adds
    /// 2^(n+1) error-correction codewords; for example, Level3 adds 16.
    /// </summary>
    public enum Pdf417ErrorCorrectionLevel
    {
        /// <summary>
        /// Error correction level 0
        /// </summary>
        Level0 = 0,

        /// <summary>
        /// Error correction level 1
        /// </summary>
        Level1 = 1,

        /// <summary>
        /// Error correction level 2
        /// </summary>
        Level2 = 2,

        /// <summary>
        /// Error correction level 3
        /// </summary>
        Level3 = 3,

        /// <summary>
        /// Error correction level 4
        /// </summary>
        Level4 = 4,

        /// <summary>
        /// Error correction level 5
        /// </summary>
        Level5 = 5,

        /// <summary>
        /// Error correction level 6
        /// </summary>
        Level6 = 6,

        /// <summary>
        /// Error correction level 7
        /// </summary>
        Level7 = 7,

        /// <summary>
        /// Error correction level 8
        /// </summary>
        Level8 = 8, 
    }
}
