/*
 * A position along one axis that starts at Min and moves only when the move keeps it within the
 * inclusive Min to Max range.
 */
namespace Velsara.Pdf.Tools
{
    public class Axis
    {
        public readonly double Min;
        public readonly double Max;

        private double value;
        public double Value => value;

        public Axis(double min, double max)
        {
            Min = min;
            Max = max;
            value = min;
        }

        /// <summary>
        /// A rejected shift leaves the value unchanged, which callers use as the stop signal.
        /// </summary>
        public bool Shift(double shift)
        {
            var newValue = value + shift;
            if (newValue > Max || newValue < Min)
            {
                return false;
            }
            value = newValue;
            return true;
        }

        public void Reset()
        {
            value = Min;
        }
    }
}
