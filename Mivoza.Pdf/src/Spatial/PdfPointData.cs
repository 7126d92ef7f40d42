namespace Mivoza.Pdf.Spatial
{
	using System;

	using Core;
	using Core.Cos;

	/// <summary>
	/// Provides functionality of the point data dictionary, which  specifies how a set of custom point data 
	/// is to be interpreted in a geospatial context.
	/// </summary>
	public class PdfPointData
	{
		#region Constructors & Destructor

		/// <summary>
		/// Create instance of class.
		/// </summary>
		public PdfPointData()
		{
			this.cosPointData = new PdfCosDictionaryContainer();
			this.cosPointData[PdfNames.Type] = PdfNames.PtData;
			this.cosPointData[PdfNames.Subtype] = PdfNames.Cloud;
		}

		internal PdfPointData(PdfCosDictionary cosPointData)
		{
			this.cosPointData = cosPointData;
		}

		#endregion Constructors & Destructor

		internal PdfCosDictionary CosDictionary
		{
			get
			{
				return this.cosPointData;
			}
		}

		/// <summary>
		/// Gets or sets a collection containing the types of successive number elements in earch point.
		/// </summary>
		public PdfPointDataType[] PointTypes
		{
			get
			{
				PdfPointDataType[] pointTypes = null;

				PdfCosArray cosTypes = this.cosPointData[PdfNames.Names] as PdfCosArray;
				if (cosTypes != null)
				{
					// Unrecognised names leave the element at the enum's default value rather than
					// being dropped.
					pointTypes = new PdfPointDataType[cosTypes.Length];
					for (int i = 0; i < pointTypes.Length; i++)
					{
						string type = cosTypes.GetElementAsString(i);
						if (type == "/LAT")
						{
							pointTypes[i] = PdfPointDataType.Latitude;
						}
						else if (type == "/LON")
						{
							pointTypes[i] = PdfPointDataType.Longitude;
						}
						else if (type == "/ALT")
						{
							pointTypes[i] = PdfPointDataType.Altitude;
						}
					}
				}

				return pointTypes;
			}

			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("PointTypes");
				}

				PdfCosArray cosTypes = new PdfCosArray();
				// Values outside the three known types are skipped, so the stored array can be
				// shorter than the input.
				for (int i = 0; i < value.Length; i++)
				{
					if (value[i] == PdfPointDataType.Latitude)
					{
						cosTypes.Add(PdfNames.LAT);
					}
					else if (value[i] == PdfPointDataType.Longitude)
					{
						cosTypes.Add(PdfNames.LON);
					}
					else if (value[i] == PdfPointDataType.Altitude)
					{
						cosTypes.Add(PdfNames.ALT);
					}
				}

				this.cosPointData[PdfNames.Names] = cosTypes;
			}
		}

		/// <summary>
		/// Gets or sets the collection that contain additional offset numbers in the context of the
		/// element record. 
		/// </summary>
		public double[][] ExtendedPoints
		{
			get
			{
				double[][] extendedPoints = null;

				PdfCosArray cosPoints = this.cosPointData[PdfNames.XPTS] as PdfCosArray;
				if (cosPoints != null)
				{
					// A non-array element leaves a null row, keeping positions aligned with the
					// stored array.
					extendedPoints = new double[cosPoints.Length][];
					for (int i = 0; i < cosPoints.Length; i++)
					{
						PdfCosArray cosNumbers = cosPoints[i] as PdfCosArray;
						if (cosNumbers != null)
						{
							extendedPoints[i] = cosNumbers.ToDoubleArray();
						}
					}
				}

				return extendedPoints;
			}

			set
			{
                if (value == null)
				{
                    throw new ArgumentNullException("ExtendedPoints");
				}

				PdfCosArray cosPoints = new PdfCosArray();
				// The new array is attached before filling; null rows are omitted, so the stored
				// count can be less than the input length.
				this.cosPointData[PdfNames.XPTS] = cosPoints;

				for (int i = 0; i < value.Length; i++)
				{
					double[] ordinates = value[i];
					if (ordinates != null)
					{
						cosPoints.Add(new PdfCosArray(ordinates));
					}
				}
			}
		}

		#region Fields

		private PdfCosDictionary cosPointData;

		#endregion Fields
	}
}
