namespace Mivoza.Pdf.Spatial
{
	using System;

	using Core;
	using Core.Cos;

	/// <summary>
	/// Provides functionality of the number format dictionary, which specifies how to format displayed numbers for
	/// unit conversions.
	/// </summary>
	public class PdfNumberFormat
	{
		#region Constructors & Destructor

		/// <summary>
		/// Create instance of class.
		/// </summary>
		public PdfNumberFormat()
		{
			this.cosNumberFormat = new PdfCosDictionaryContainer();
			this.cosNumberFormat[PdfNames.Type] = PdfNames.NumberFormat;
		}

		internal PdfNumberFormat(PdfCosDictionary cosNumberFormat)
		{
			this.cosNumberFormat = cosNumberFormat;
		}

		#endregion Constructors & Destructor

		internal PdfCosDictionary CosDictionary
		{
			get
			{
				return this.cosNumberFormat;
			}
		}

		/// <summary>
		/// Gets or sets the measure unit.
		/// </summary>
		public string MeasureUnit
		{
			get
			{
				// Returns null when /U is absent, while the setter refuses null, so the unit can
				// be read as missing but never cleared.
				return this.cosNumberFormat.GetStringValue("/U", null);
			}

			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("MeasureUnit");
				}

				this.cosNumberFormat[PdfNames.U] = new PdfCosString(value);
			}
		}

		/// <summary>
		/// Gets or sets conversion factor between units.
		/// </summary>
		public double ConversionFactor
		{
			get
			{
				// An absent /C reads as 0.0, which multiplies any converted value to zero.
				return this.cosNumberFormat.GetNumberValue("/C", 0.0);
			}

			set
			{
				this.cosNumberFormat[PdfNames.C] = new PdfCosNumber(value);
			}
		}

		/// <summary>
		/// Gets or sets the rounding method used in displaying a converted fractional number.
		/// </summary>
		public PdfFractionDisplay FractionDisplay
		{
			get
			{
				PdfFractionDisplay displayType = PdfFractionDisplay.Decimal;
				// The stored /F name defaults to /D, and any unrecognised name also reads as
				// Decimal.
				switch (this.cosNumberFormat.GetStringValue("/F", "/D"))
				{
					case "/F":
						displayType = PdfFractionDisplay.Fraction;
						break;

					case "/R":
						displayType = PdfFractionDisplay.Round;
						break;

					case "/T":
						displayType = PdfFractionDisplay.Truncate;
						break;
				}

				return displayType;
			}

			set
			{
				switch (value)
				{
					case PdfFractionDisplay.Decimal:
						this.cosNumberFormat[PdfNames.F] = PdfNames.D;
						break;

					case PdfFractionDisplay.Fraction:
						this.cosNumberFormat[PdfNames.F] = PdfNames.F;
						break;

					case PdfFractionDisplay.Round:
						this.cosNumberFormat[PdfNames.F] = PdfNames.R;
						break;

					case PdfFractionDisplay.Truncate:
						this.cosNumberFormat[PdfNames.F] = PdfNames.T;
						break;
				}
			}
		}

		/// <summary>
		/// Gets or sets the accuracy of displayed, converted and decimal values if the fraction display is set
		/// to round or Truncate.
		/// </summary>
		public int Precision
		{
			get
			{
				// Precision and Denominator share the /D key, so setting one overwrites the other;
				// -1 means the key is absent.
				return this.cosNumberFormat.GetIntValue("/D", -1);
			}

			set
			{
				// Only multiples of ten are accepted, e.g. 100 is allowed and 15 throws; zero also
				// passes.
				if (value % 10 != 0)
				{
					throw new ArgumentOutOfRangeException("Precision");
				}

				this.cosNumberFormat[PdfNames.D] = new PdfCosNumber(value);
			}
		}

		/// <summary>
		/// Gets or sets whether the fraction display is set to fraction and whether the denominator 
		/// is an integer value or specified as 0.
		/// </summary>
		public int Denominator
		{
			get
			{
				return this.cosNumberFormat.GetIntValue("/D", -1);
			}

			set
			{
				// Zero is rejected here although Precision accepts it for the same key.
				if (value == 0)
				{
					throw new ArgumentOutOfRangeException("Denominator");
				}

				this.cosNumberFormat[PdfNames.D] = new PdfCosNumber(value);
			}
		}
		
		/// <summary>
		/// Gets or sets whether a displayed fractional number is to be reduced to its lowest terms.
		/// </summary>
		public bool ReduceFraction
		{
			get
			{
				return this.cosNumberFormat.GetBoolValue("/FD", false);
			}

			set
			{
				this.cosNumberFormat[PdfNames.FD] = value ? PdfCosBoolean.True : PdfCosBoolean.False;
			}
		}

		/// <summary>
		/// Gets or sets a character used as the thousands separator.
		/// </summary>
		public string ThousandsSeparator
		{
			get
			{
				return this.cosNumberFormat.GetStringValue("/RT", null);
			}

			set
			{
				if (value != null)
				{
					this.cosNumberFormat[PdfNames.RT] = new PdfCosString(value);
				}
				else
				{
					this.cosNumberFormat[PdfNames.RT] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets a character used as the decimal separator.
		/// </summary>
		public string DecimalSeparator
		{
			get
			{
				return this.cosNumberFormat.GetStringValue("/RD", null);
			}

			set
			{
				if (value != null)
				{
					this.cosNumberFormat[PdfNames.RD] = new PdfCosString(value);
				}
				else
				{
					this.cosNumberFormat[PdfNames.RD] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets a string used as a prefix to a displayed value.
		/// </summary>
		public string Prefix
		{
			get
			{
				return this.cosNumberFormat.GetStringValue("/PS", null);
			}

			set
			{
				if (value != null)
				{
					this.cosNumberFormat[PdfNames.PS] = new PdfCosString(value);
				}
				else
				{
					this.cosNumberFormat[PdfNames.PS] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets a string used as a suffix to a displayed value.
		/// </summary>
		public string Suffix
		{
			get
			{
				return this.cosNumberFormat.GetStringValue("/SS", null);
			}

			set
			{
				if (value != null)
				{
					this.cosNumberFormat[PdfNames.SS] = new PdfCosString(value);
				}
				else
				{
					this.cosNumberFormat[PdfNames.SS] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets whether to display the displayUnit immediately to the left of the displayed converted value
		/// or to the right.
		/// </summary>
		public bool DisplayMeasureUnitAsPrefix
		{
			get
			{
				// The setter writes the names /P or /S; an absent /O reads as /S.
				return this.cosNumberFormat.GetStringValue("/O", "/S") == "/P";
			}

			set
			{
				this.cosNumberFormat[PdfNames.O] = value ? PdfNames.P : PdfNames.S;
			}
		}

		#region Fields
		
		private PdfCosDictionary cosNumberFormat;

		#endregion Fields
	}
}
