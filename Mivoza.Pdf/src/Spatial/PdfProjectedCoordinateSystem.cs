namespace Mivoza.Pdf.Spatial
{
	using System;

	using Core;
	using Core.Cos;

	/// <summary>
	/// Provides functionality of the projected coordinate system dictionary, which is used to 
	/// specify a two-dimensionial coordinate system that represents mapping of the earth's
	/// geodetic datum onto a cartographic plane.
	/// </summary>
	public class PdfProjectedCoordinateSystem : PdfCoordinateSystem
	{
		#region Constructors & Destructor

		/// <summary>
		/// Create instance of class.
		/// </summary>
		public PdfProjectedCoordinateSystem()
		{
			// Relies on the base constructor having created the dictionary before this entry is
			// set.
			this.cosCoodinateSystem[PdfNames.Type] = PdfNames.PROJCS;
		}
		internal PdfProjectedCoordinateSystem(PdfCosDictionary cosDictionary)
		{
			// Replaces the base-created dictionary with the one read from the document.
			this.cosCoodinateSystem = cosDictionary;
		}

		#endregion Constructors & Destructor
	}
}
