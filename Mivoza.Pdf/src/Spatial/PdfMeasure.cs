namespace Mivoza.Pdf.Spatial
{
	using System;

	using Core;
	using Core.Cos;

	/// <summary>
	/// Provides base functionality for measure dictionaries that are specifies how real world distances, areas,
	/// angles and slopes are analysed in the plane of the page.
	/// </summary>
	public abstract class PdfMeasure
	{
		#region Constructors & Destructor

		/// <summary>
		/// Create instance of class.
		/// </summary>
		public PdfMeasure()
		{
			this.cosMeasure = new PdfCosDictionaryContainer();
			this.cosMeasure[PdfNames.Type] = PdfNames.Measure;
		}

		#endregion Constructors & Destructor

		#region Other Internal Methods

		/// <summary>
		/// Exposes the underlying dictionary; assigning it replaces the backing object without
		/// re-reading coordinate systems.
		/// </summary>
		internal PdfCosDictionary CosDictionary
		{
			get
			{
				return this.cosMeasure;
			}

			set
			{
				this.cosMeasure = value;
			}
		}

		/// <summary>
		/// Returns a geospatial measure when the Subtype name is /GEO and a rectilinear one when it
		/// is /RL; any other or missing subtype yields null, so callers must handle null.
		/// </summary>
		internal static PdfMeasure FromCosDictionary(PdfCosDictionary cosDictionary)
		{
			PdfMeasure measure = null;
			PdfCosName subtype = cosDictionary[PdfNames.Subtype] as PdfCosName;
			if (subtype != null && subtype.Value == "/GEO")
			{
				measure = new PdfGeospatialMeasure(cosDictionary);
			}
			else if (subtype != null && subtype.Value == "/RL")
			{
				measure = new PdfRectilinearMeasure(cosDictionary);
			}

			return measure;
		}

		#endregion Other Internal Methods

		#region Fields

		/// <summary>
		/// Gets cos object.
		/// </summary>
		protected PdfCosDictionary cosMeasure;

		#endregion Fields
	}
}
