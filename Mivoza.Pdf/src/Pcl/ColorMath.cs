/*
 * Integer and floating-point color helpers: MultiplyBytes scales one 0–255 value by another over
 * 255 with rounding, and Interpolate maps x linearly between two points.
 */
namespace Mivoza.Pdf.Pcl
{
class ColorMath
	{
		internal static int MultiplyBytes (int first, int second) {
			int product = (first * second) + 128;
			// Adding the high byte back before the shift divides by 255 with rounding: 255*255
			// gives 65153, plus 254, shifted gives 255.
			product = product + (product >> 8);
			return (product >> 8);
		}

		internal static double Interpolate (double x, double x0, double x1, double y0, double y1) {
			if (x0 == x1) {
				return y0;
			} else if (y0 == y1) {
				return y0;
			} else {
				return (y0 + (((x - x0) * (y1 - y0)) / (x1 - x0)));
			}

		}
	}
}
