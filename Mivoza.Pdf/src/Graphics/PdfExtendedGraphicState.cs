using System;

using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// Represents an extended graphic state.
	/// </summary>
	public class PdfExtendedGraphicState
	{
		PdfCosDictionaryContainer options;

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the PdfExtendedGraphicState class.
		/// </summary>
		public PdfExtendedGraphicState()
			: this(new PdfCosDictionaryContainer())
		{
			// Only the public constructor writes /Type; a dictionary passed to the internal
			// constructor is used as given, without adding it.
			options[PdfNames.Type] = PdfNames.ExtGState;
		}

		internal PdfExtendedGraphicState(PdfCosDictionaryContainer options)
		{
			this.options = options;
		}

		#endregion Constructors

		#region Properties

		internal PdfCosDictionaryContainer Options
		{
			get
			{
				return options;
			}
			set
			{
				options = value;
			}
		}

		/// <summary>
		/// Gets the inner PDF dictionary that contains options.
		/// </summary>
		public PdfCosDictionary CosDictionary
		{
			get
			{
				return options;
			}
		}

		/// <summary>
		/// Gets or sets a flag specifying stroke overprinting.
		/// </summary>
		public bool StrokeOverprint
		{
			get
			{
				// Stroke and fill overprint use separate keys that differ only in case, /OP here
				// and /op for fill; both read as false when absent.
				return options.GetKeyValueAsBool("/OP", false);
			}

			set
			{
				options[PdfNames.OP] = new PdfCosBoolean(value);
			}
		}

		/// <summary>
		/// Gets or sets a flag specifying fill overprinting.
		/// </summary>
		public bool FillOverprint
		{
			get
			{
				return options.GetKeyValueAsBool("/op", false);
			}

			set
			{
				options[PdfNames.op] = new PdfCosBoolean(value);
			}
		}

		/// <summary>
		/// Gets or sets a number controlling overprint for process colour spaces.
		/// </summary>
		public int OverprintMode
		{
			get
			{
				return options.GetKeyValueAsInt("/OPM", 0);
			}

			set
			{
				options[PdfNames.OPM] = new PdfCosNumber(value);
			}
		}

		/// <summary>
		/// Gets or sets the blend mode.
		/// </summary>
		public PdfBlendMode BlendMode
		{
			get
			{
				PdfBlendMode result = PdfBlendMode.None;

				// A missing entry and any name not listed below both read back as None, so an
				// unrecognised blend mode is not preserved through this getter.
				string blendMode = options.GetKeyValueAsString("/BM", "/None");

				if (blendMode == "/Normal")
				{
					result = PdfBlendMode.Normal;
				}
				else if (blendMode == "/Multiply")
				{
					result = PdfBlendMode.Multiply;
				}
				else if (blendMode == "/Screen")
				{
					result = PdfBlendMode.Screen;
				}
				else if (blendMode == "/Overlay")
				{
					result = PdfBlendMode.Overlay;
				}
				else if (blendMode == "/Darken")
				{
					result = PdfBlendMode.Darken;
				}
				else if (blendMode == "/Lighten")
				{
					result = PdfBlendMode.Lighten;
				}
				else if (blendMode == "/ColorBurn")
				{
					result = PdfBlendMode.ColorBurn;
				}
				else if (blendMode == "/ColorDodge")
				{
					result = PdfBlendMode.ColorDodge;
				}
				else if (blendMode == "/HardLight")
				{
					result = PdfBlendMode.HardLight;
				}
				else if (blendMode == "/SoftLight")
				{
					result = PdfBlendMode.SoftLight;
				}
				else if (blendMode == "/Difference")
				{
					result = PdfBlendMode.Difference;
				}
				else if (blendMode == "/Exclusion")
				{
					result = PdfBlendMode.Exclusion;
				}
				else if (blendMode == "/Hue")
				{
					result = PdfBlendMode.Hue;
				}
				else if (blendMode == "/Saturation")
				{
					result = PdfBlendMode.Saturation;
				}
				else if (blendMode == "/Color")
				{
					result = PdfBlendMode.Color;
				}
				else if (blendMode == "/Luminosity")
				{
					result = PdfBlendMode.Luminosity;
				}

				return result;
			}

			set
			{
				// None is not written to the dictionary; assigning null here drops /BM, so reading
				// it back falls to the "/None" default and returns None again.
				if (value == PdfBlendMode.None)
				{
					options[PdfNames.BM] = null;
				}
				else
				{
					// The enum member name becomes the PDF name, so each member other than None
					// must be spelled exactly like the name the getter matches, e.g. ColorBurn
					// gives "/ColorBurn".
					options[PdfNames.BM] = new PdfCosName("/" + value.ToString());
				}
			}
		}

		/// <summary>
		/// Gets or sets alpha value for stroke operations.
		/// </summary>
		/// <remarks>Specify -1 to disable parameter.</remarks>
		public double StrokeAlpha
		{
			get
			{
				return options.GetKeyValueAsNumber("/CA", 1);
			}

			set
			{
				// Only exactly -1 removes /CA; other negatives such as -0.5 are clamped to 0 and
				// stored, and a removed entry reads back as 1.
				if (value == -1)
				{
					options[PdfNames.CA] = null;
				}
				else
				{
					// Out-of-range values are clamped rather than rejected, e.g. 1.7 is stored as
					// 1.0 and -3 as 0.0.
					if (value < 0.0)
					{
						value = 0.0;
					}

					if (value > 1.0)
					{
						value = 1.0;
					}

					options[PdfNames.CA] = new PdfCosNumber(value);
				}
			}
		}

		/// <summary>
		/// Gets or sets alpha value for fill operations.
		/// </summary>
		/// <remarks>Specify -1 to disable parameter.</remarks>
		public double FillAlpha
		{
			get
			{
				return options.GetKeyValueAsNumber("/ca", 1);
			}

			set
			{
				// Only exactly -1 removes /ca and makes the getter return 1; any other value is
				// clamped into 0..1 before being stored.
				if (value == -1)
				{
					options[PdfNames.ca] = null;
				}
				else
				{
					if (value < 0.0)
					{
						value = 0.0;
					}

					if (value > 1.0)
					{
						value = 1.0;
					}

					options[PdfNames.ca] = new PdfCosNumber(value);
				}
			}
		}

		#endregion Properties
	}
}
