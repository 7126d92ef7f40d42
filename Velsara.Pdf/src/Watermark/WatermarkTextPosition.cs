/*
 * Combines two Axis objects into a grid cursor whose X and Y read the live axis values. The axes
 * are shared with the caller, so shifts change them, and a shift that would leave the range
 * returns false without moving.
 */
using Velsara.Pdf.Tools;

namespace Velsara.Pdf.Watermark
{
    public class WatermarkTextPosition
    {
        private readonly Axis axisX;
        private readonly Axis axisY;

        public double X => axisX.Value;

        public double Y => axisY.Value;

        public WatermarkTextPosition(Axis axisX, Axis axisY)
        {
            this.axisX = axisX;
            this.axisY = axisY;
        }

        public bool ShiftRight(double value)
        {
            return axisX.Shift(value);
        }

        public void ShiftLeftToStart()
        {
            axisX.Reset();
        }

        public bool ShiftDown(double value)
        {
            return axisY.Shift(value);
        }
    }
}
