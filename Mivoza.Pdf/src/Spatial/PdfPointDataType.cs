namespace Mivoza.Pdf.Spatial
{
	/// <summary>
	/// Specifies the point data type.
	/// </summary>
	public enum PdfPointDataType
	{
		/// <summary>
		/// Latitude.
		/// </summary>
		Latitude,

		/// <summary>
		/// Longitude.
		/// </summary>
		Longitude,

		/// <summary>
		/// Altitude.
		/// </summary>
		Altitude
	}
}
