namespace Mivoza.Pdf.Pcl
{
    /// <summary>
    /// Interpolation helpers used by functions and image decoding.
    /// </summary>
    internal static class InterpolationMath
    {
        /// <summary>
        /// Maps x from [xMin, xMax] linearly onto [yMin, yMax]; an empty input range gives yMin.
        /// </summary>
        internal static double Interpolate(double x, double xMin, double xMax, double yMin, double yMax)
        {
            if (xMax == xMin)
            {
                return yMin;
            }
            return yMin + (x - xMin) * (yMax - yMin) / (xMax - xMin);
        }

        /// <summary>
        /// Scales a sample from 0..255 onto 0..range.
        /// </summary>
        internal static int ScaleSample(int sample, int range)
        {
            return sample * range / 255;
        }
    }
}
