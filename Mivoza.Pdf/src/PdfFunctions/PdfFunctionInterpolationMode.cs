namespace Mivoza.Pdf.PdfFunctions
{
	/// <summary>
	/// Specifies function interpolation mode.
	/// </summary>
	public enum PdfFunctionInterpolationMode
	{
		/// <summary>
		/// Linear function interpolation mode.
		/// </summary>
		Linear = 1,

		/// <summary>
		/// Cubic spline function interpolation mode.
		/// </summary>
		CubicSpline = 3
	}
}
