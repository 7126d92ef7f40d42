/*
 * Exposes a geospatial measure as typed properties over a backing COS dictionary that the base
 * class owns. The public constructor builds a new dictionary, while the internal one wraps an
 * existing dictionary and caches its GCS and DCS coordinate systems in fields. Point properties
 * turn flat number arrays into PdfPoint pairs and back. The three preferred-unit properties share
 * one PDU array, with slot 0 for distance, slot 1 for area and slot 2 for angle. Each unit setter
 * first makes sure all three slots exist.
 */
namespace Mivoza.Pdf.Spatial
{
	using System;

	using Graphics;

	using Core;
	using Core.Cos;

	/// <summary>
	/// Provides functionality of the geospatial measure dictionary, which is used to specify how real world distances, areas,
	/// angles and slopes are analysed in the plane of the page.
	/// </summary>
	public class PdfGeospatialMeasure : PdfMeasure
	{
		#region Constructors & Destructor

		/// <summary>
		/// Create instance of class.
		/// </summary>
		public PdfGeospatialMeasure()
		{
			// The base constructor has already created the dictionary and set its Type. This adds
			// the /GEO subtype, which PdfMeasure.FromCosDictionary checks when it picks this
			// class.
			this.cosMeasure[PdfNames.Subtype] = PdfNames.GEO;
		}

		internal PdfGeospatialMeasure(PdfCosDictionary cosDictionary)
		{
			// The implicit base constructor has already made a fresh dictionary. It is replaced
			// here so that every property reads and writes the wrapped dictionary.
			this.cosMeasure = cosDictionary;

			// GCS is read only here. Later the getter returns the cached field without reading the
			// dictionary again.
			PdfCosDictionary cosCoordinateSystems = cosDictionary[PdfNames.GCS] as PdfCosDictionary;
			if (cosCoordinateSystems != null)
			{
				this.coordinateSystem = PdfCoordinateSystem.FromCosDictionary(cosCoordinateSystems);
			}

			// The same local variable is reused for the DCS entry.
			cosCoordinateSystems = cosDictionary[PdfNames.DCS] as PdfCosDictionary;
			if (cosCoordinateSystems != null)
			{
				this.displayCoordinateSystem = PdfCoordinateSystem.FromCosDictionary(cosCoordinateSystems);
			}
		}

		#endregion Constructors & Destructor

		/// <summary>
		/// Gets or sets the points defining the geospatial area within which it is valid to use the measure dictionary.
		/// </summary>
		public PdfPoint[] Bounds
		{
			get
			{
				PdfPoint[] bounds = null;

				PdfCosArray cosBounds = this.cosMeasure[PdfNames.Bounds] as PdfCosArray;
				if (cosBounds != null)
				{
					double[] ordinates = cosBounds.ToDoubleArray();
					// Integer division drops an odd trailing number. For example, five numbers
					// give two points, and the fifth number is ignored.
					bounds = new PdfPoint[ordinates.Length / 2];

					for (int i = 0; i < bounds.Length; i++)
					{
						bounds[i] = new PdfPoint(ordinates[2 * i], ordinates[2 * i + 1]);
					}
				}

				return bounds;
			}

			set
			{
				if (value != null)
				{
					double[] ordinates = new double[2 * value.Length];
					for (int i = 0; i < value.Length; i++)
					{
						// A null point keeps the array's default zeros, so it is written as the
						// pair 0, 0.
						if (value[i] != null)
						{
							ordinates[2 * i] = value[i].X;
							ordinates[2 * i + 1] = value[i].Y;
						}
					}

					this.cosMeasure[PdfNames.Bounds] = new PdfCosArray(ordinates);
				}
				else
				{
					// A null value stores null under the Bounds key instead of an empty array.
					this.cosMeasure[PdfNames.Bounds] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the coordinate system used for measurement.
		/// </summary>
		public PdfCoordinateSystem CoordinateSystem
		{
			get
			{
				return this.coordinateSystem;
			}

			set
			{
				if (value == null)
				{
                    // Unlike DisplayCoordinateSystem, this setter rejects null.
                    throw new ArgumentNullException("CoordinateSystem");
				}

				this.coordinateSystem = value;
                // The cached field and the dictionary entry are updated together, so the getter
                // and the stored GCS agree.
                this.cosMeasure[PdfNames.GCS] = this.coordinateSystem.CosDictionary;
			}
		}

		/// <summary>
		/// Gets or sets the coordinate system suitable for measurement.
		/// </summary>
		public PdfCoordinateSystem DisplayCoordinateSystem
		{
			get
			{
				return this.displayCoordinateSystem;
			}

			set
			{
				this.displayCoordinateSystem = value;
				if (this.displayCoordinateSystem != null)
				{
					this.cosMeasure[PdfNames.DCS] = this.displayCoordinateSystem.CosDictionary;
				}
				else
				{
					this.cosMeasure[PdfNames.DCS] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the units of distance measurement preferred for interactive display.
		/// </summary>
		public PdfPreferredDisplayUnit PreferredDistanceDisplayUnit
		{
			get
			{
				// Metre is returned when PDU is missing, is empty, or has an unrecognised first
				// name.
				PdfPreferredDisplayUnit preferredUnit = PdfPreferredDisplayUnit.Metre;
				PdfCosArray cosUnits = this.cosMeasure[PdfNames.PDU] as PdfCosArray;
				if (cosUnits != null && cosUnits.Length > 0)
				{
					// Names come back with their leading slash, which is why the comparisons use
					// "/M" and the like.
					string unit = cosUnits.GetElementAsString(0);
					if (unit == "/M")
					{
						preferredUnit = PdfPreferredDisplayUnit.Metre;
					}
					else if (unit == "/KM")
					{
						preferredUnit = PdfPreferredDisplayUnit.Kilometre;
					}
					else if (unit == "/FT")
					{
						preferredUnit = PdfPreferredDisplayUnit.Foot;
					}
					else if (unit == "/USFT")
					{
						preferredUnit = PdfPreferredDisplayUnit.USFoot;
					}
					else if (unit == "/MI")
					{
						preferredUnit = PdfPreferredDisplayUnit.Mile;
					}
					else if (unit == "/NM")
					{
						preferredUnit = PdfPreferredDisplayUnit.NauticalMile;
					}
				}

				return preferredUnit;
			}

			set
			{
				// Only values whose integer form lies in 1 to 6 are accepted. Anything else throws
				// before the dictionary is touched.
				if ((int)value < 1 || (int)value > 6)
				{
					throw new ArgumentOutOfRangeException("PreferredDistanceDisplayUnit");
				}

				PdfCosArray displayUnits = this.cosMeasure[PdfNames.PDU] as PdfCosArray;
				// A new array is seeded with the defaults M, SQM and DEG, so the other two slots
				// already hold values.
				if (displayUnits == null)
				{
					displayUnits = new PdfCosArray();
					displayUnits.Add(PdfNames.M);
					displayUnits.Add(PdfNames.SQM);
					displayUnits.Add(PdfNames.DEG);
					this.cosMeasure[PdfNames.PDU] = displayUnits;
				}
				else
				{
					// An existing short array is padded with nulls so that indexes 0 to 2 can be
					// assigned. For example, [/KM] becomes [/KM null null].
					while (displayUnits.Length < 3)
					{
						displayUnits.Add(PdfCosNull.Instance);
					}
				}

				// This stays null if an in-range value matches none of the branches below.
				PdfCosObject cosValue = PdfCosNull.Instance;
				if (value == PdfPreferredDisplayUnit.Metre)
				{
					cosValue = PdfNames.M;
				}
				else if (value == PdfPreferredDisplayUnit.Kilometre)
				{
					cosValue = PdfNames.KM;
				}
				else if (value == PdfPreferredDisplayUnit.Foot)
				{
					cosValue = PdfNames.FT;
				}
				else if (value == PdfPreferredDisplayUnit.USFoot)
				{
					cosValue = PdfNames.USFT;
				}
				else if (value == PdfPreferredDisplayUnit.Mile)
				{
					cosValue = PdfNames.MI;
				}
				else if (value == PdfPreferredDisplayUnit.NauticalMile)
				{
					cosValue = PdfNames.NM;
				}

				// Only the distance slot is replaced. The area and angle slots keep their values.
				displayUnits[0] = cosValue;
			}
		}

		/// <summary>
		/// Gets or sets the units of area measurement preferred for interactive display.
		/// </summary>
		public PdfPreferredDisplayUnit PreferredAreaDisplayUnit
		{
			get
			{
				// SquareMetre is the fallback when the entry is missing or unrecognised.
				PdfPreferredDisplayUnit preferredUnit = PdfPreferredDisplayUnit.SquareMetre;
				PdfCosArray cosUnits = this.cosMeasure[PdfNames.PDU] as PdfCosArray;
				if (cosUnits != null && cosUnits.Length > 0)
				{
					string unit = cosUnits.GetElementAsString(1);
					if (unit == "/SQM")
					{
						preferredUnit = PdfPreferredDisplayUnit.SquareMetre;
					}
					else if (unit == "/HA")
					{
						preferredUnit = PdfPreferredDisplayUnit.Hectare;
					}
					else if (unit == "/SQKM")
					{
						preferredUnit = PdfPreferredDisplayUnit.SquareKilometre;
					}
					else if (unit == "/SQFT")
					{
						// /SQFT reads as SquareUSFoot, which matches the name the setter writes
						// for that value.
						preferredUnit = PdfPreferredDisplayUnit.SquareUSFoot;
					}
					else if (unit == "/A")
					{
						preferredUnit = PdfPreferredDisplayUnit.Acre;
					}
					else if (unit == "/SQMI")
					{
						preferredUnit = PdfPreferredDisplayUnit.SquareMile;
					}
				}

				return preferredUnit;
			}

			set
			{
				// Area units are accepted only in the range 101 to 106.
				if ((int)value < 101 || (int)value > 106)
				{
					throw new ArgumentOutOfRangeException("PreferredAreaDisplayUnit");
				}

				PdfCosArray displayUnits = this.cosMeasure[PdfNames.PDU] as PdfCosArray;
				// The array is created or padded in the same way as in the distance setter, so
				// slot 1 always exists before it is written.
				if (displayUnits == null)
				{
					displayUnits = new PdfCosArray();
					displayUnits.Add(PdfNames.M);
					displayUnits.Add(PdfNames.SQM);
					displayUnits.Add(PdfNames.DEG);
					this.cosMeasure[PdfNames.PDU] = displayUnits;
				}
				else
				{
					while (displayUnits.Length < 3)
					{
						displayUnits.Add(PdfCosNull.Instance);
					}
				}

				PdfCosObject cosValue = PdfCosNull.Instance;
				if (value == PdfPreferredDisplayUnit.SquareMetre)
				{
					cosValue = PdfNames.SQM;
				}
				else if (value == PdfPreferredDisplayUnit.Hectare)
				{
					cosValue = PdfNames.HA;
				}
				else if (value == PdfPreferredDisplayUnit.SquareKilometre)
				{
					cosValue = PdfNames.SQKM;
				}
				else if (value == PdfPreferredDisplayUnit.SquareUSFoot)
				{
					cosValue = PdfNames.SQFT;
				}
				else if (value == PdfPreferredDisplayUnit.Acre)
				{
					cosValue = PdfNames.A;
				}
				else if (value == PdfPreferredDisplayUnit.SquareMile)
				{
					cosValue = PdfNames.SQMI;
				}

				// Only the area slot is replaced.
				displayUnits[1] = cosValue;
			}
		}

		/// <summary>
		/// Gets and sets the units of angle measurement preferred for interactive display.
		/// </summary>
		public PdfPreferredDisplayUnit PreferredAngularDisplayUnit
		{
			get
			{
				// Degree is the fallback when the entry is missing or unrecognised.
				PdfPreferredDisplayUnit preferredUnit = PdfPreferredDisplayUnit.Degree;
				PdfCosArray cosUnits = this.cosMeasure[PdfNames.PDU] as PdfCosArray;
				if (cosUnits != null && cosUnits.Length > 0)
				{
					string unit = cosUnits.GetElementAsString(2);
					if (unit == "/DEG")
					{
						preferredUnit = PdfPreferredDisplayUnit.Degree;
					}
					else if (unit == "/GRD")
					{
						preferredUnit = PdfPreferredDisplayUnit.Grad;
					}
				}

				return preferredUnit;
			}

			set
			{
				// Angle units are accepted only as 201 or 202.
				if ((int)value < 201 || (int)value > 202)
				{
					throw new ArgumentOutOfRangeException("PreferredAngularDisplayUnit");
				}

				PdfCosArray displayUnits = this.cosMeasure[PdfNames.PDU] as PdfCosArray;
				if (displayUnits == null)
				{
					displayUnits = new PdfCosArray();
					displayUnits.Add(PdfNames.M);
					displayUnits.Add(PdfNames.SQM);
					displayUnits.Add(PdfNames.DEG);
					this.cosMeasure[PdfNames.PDU] = displayUnits;
				}
				else
				{
					while (displayUnits.Length < 3)
					{
						displayUnits.Add(PdfCosNull.Instance);
					}
				}

				PdfCosObject cosValue = PdfCosNull.Instance;
				if (value == PdfPreferredDisplayUnit.Degree)
				{
					cosValue = PdfNames.DEG;
				}
				else if (value == PdfPreferredDisplayUnit.Grad)
				{
					cosValue = PdfNames.GRD;
				}

				// Only the angle slot is replaced.
				displayUnits[2] = cosValue;
			}
		}

		/// <summary>
		/// Gets or sets the set of points that represent the bounds of the geographic area being exposed.
		/// </summary>
		public PdfPoint[] GeographicPoints
		{
			get
			{
				PdfPoint[] geoPoints = null;

				PdfCosArray cosPoints = this.cosMeasure[PdfNames.GPTS] as PdfCosArray;
				if (cosPoints != null)
				{
					double[] ordinates = cosPoints.ToDoubleArray();
					// An odd count drops the last number, just as Bounds does.
					geoPoints = new PdfPoint[ordinates.Length / 2];
					
					for (int i = 0; i < geoPoints.Length; i++)
					{
						// GPTS pairs are stored Y first. The pair [10, 20] becomes a point with X
						// = 20 and Y = 10.
						geoPoints[i] = new PdfPoint(ordinates[2 * i + 1], ordinates[2 * i]);
					}
				}

				return geoPoints;
			}

			set
			{
				// Unlike Bounds and LocalPoints, null throws here instead of clearing the entry.
				if (value == null)
				{
                    throw new ArgumentNullException("GeographicPoints");
				}

				double[] ordinates = new double[2 * value.Length];
				for (int i = 0; i < value.Length; i++)
				{
					if (value[i] != null)
					{
						// Y is written before X, which mirrors the getter. A point with X = 20 and
						// Y = 10 is stored as [10, 20].
						ordinates[2 * i] = value[i].Y;
						ordinates[2 * i + 1] = value[i].X;
					}
				}

                this.cosMeasure[PdfNames.GPTS] = new PdfCosArray(ordinates);
			}
		}

		/// <summary>
		/// Gets pairs of numbers mapping the coordinates points into the local coordinate system.
		/// </summary>
		public PdfPoint[] LocalPoints
		{
			get
			{
				PdfPoint[] points = null;

				PdfCosArray cosPoints = this.cosMeasure[PdfNames.LPTS] as PdfCosArray;
				if (cosPoints != null)
				{
					// LPTS pairs are read X first, unlike GeographicPoints.
					double[] ordinates = cosPoints.ToDoubleArray();
					points = new PdfPoint[ordinates.Length / 2];

					for (int i = 0; i < points.Length; i++)
					{
						points[i] = new PdfPoint(ordinates[2 * i], ordinates[2 * i + 1]);
					}
				}

				return points;
			}

			set
			{
				if (value != null)
				{
                    double[] ordinates = new double[2 * value.Length];
					for (int i = 0; i < value.Length; i++)
					{
						// A null point is written as 0, 0.
						if (value[i] != null)
						{
							ordinates[2 * i] = value[i].X;
							ordinates[2 * i + 1] = value[i].Y;
						}
					}

					this.cosMeasure[PdfNames.LPTS] = new PdfCosArray(ordinates);
				}
				else
				{
					// A null value stores null under the LPTS key.
					this.cosMeasure[PdfNames.LPTS] = null;
				}
			}
		}

		#region Fields
		
		/// <summary>
		/// Holds the object built from GCS or set through CoordinateSystem. It stays null when a
		/// wrapped dictionary has no GCS.
		/// </summary>
		private PdfCoordinateSystem coordinateSystem;
		/// <summary>
		/// Holds the object built from DCS or set through DisplayCoordinateSystem. Null is allowed,
		/// and the setter then stores null under DCS.
		/// </summary>
		private PdfCoordinateSystem displayCoordinateSystem;

		#endregion Fields
	}
}
