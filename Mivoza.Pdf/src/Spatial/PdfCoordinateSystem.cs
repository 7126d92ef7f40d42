/*
 * Wraps a COS dictionary that describes a geospatial coordinate system and exposes its EPSG code
 * and WKT string as properties. FromCosDictionary picks the wrapper class from the dictionary's
 * /Type, and the geographic subclass either creates a /GEOGCS dictionary or adopts an existing
 * one.
 */
namespace Mivoza.Pdf.Spatial
{
  using System;



  using Mivoza.Pdf.Core;

  using Mivoza.Pdf.Core.Cos;
public abstract class PdfCoordinateSystem
	{
		protected PdfCosDictionary cosCoodinateSystem;
		public PdfCoordinateSystem () {
			cosCoodinateSystem = new PdfCosDictionary ();
		}

		internal PdfCosDictionary CosDictionary {
			get { return cosCoodinateSystem; }
		}

		public int EPSG {
			// A missing /EPSG entry reads as 0.
			get { return cosCoodinateSystem.GetIntValue ("/EPSG", 0); }
			set { cosCoodinateSystem [PdfNames.EPSG] = new PdfCosNumber ((double)value); }
		}

		public string WellKnownText {
			get { return cosCoodinateSystem.GetStringValue ("/WKT", null); }
			set {
				if (value != null) {
					cosCoodinateSystem [PdfNames.WKT] = new PdfCosString (value);
				} else {
					cosCoodinateSystem [PdfNames.WKT] = (PdfCosObject)null;
				}

			}

		}

		/// <summary>
		/// Returns null when /Type is missing, is not a name, or is neither /GEOGCS nor /PROJCS.
		/// </summary>
		internal static PdfCoordinateSystem FromCosDictionary (PdfCosDictionary dictionary) {
			PdfCoordinateSystem coordinateSystem = null;
			PdfCosName type = dictionary [PdfNames.Type] as PdfCosName;
			if (type != null) {
				if (type.Value == "/GEOGCS") {
					coordinateSystem = new PdfGeographicCoordinateSystem (dictionary);
				} else if (type.Value == "/PROJCS") {
					coordinateSystem = new PdfProjectedCoordinateSystem (dictionary);
				}

			}

			return coordinateSystem;
		}
	}

	public class PdfGeographicCoordinateSystem : PdfCoordinateSystem
	{
		public PdfGeographicCoordinateSystem () {
			cosCoodinateSystem [PdfNames.Type] = PdfNames.GEOGCS;
		}

		internal PdfGeographicCoordinateSystem (PdfCosDictionary dictionary) {
			// The base constructor has already created an empty dictionary; it is replaced so that
			// reads and writes go to the supplied one.
			cosCoodinateSystem = dictionary;
		}
	}
}
