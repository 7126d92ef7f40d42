using System;
using System.ComponentModel;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// Provides the base class for pdf color spaces.
	/// </summary>
	public class PdfColorSpace
	{
		#region Protected Fields
		/// <summary>
		/// Last color value.
		/// </summary>
		protected byte[] workBuffer;
		/// <summary>
		/// Operator for setting the color in an appearance stream characterizing stroking operations along a path.
		/// </summary>
		protected string strokeOperator;
		/// <summary>
		/// Operator for setting the color in an appearance stream characterizing nonstroking operations.
		/// </summary>
		protected string fillOperator;
		private PdfCosObject cosObject;
		/// <summary>
		/// Color space name.
		/// </summary>
		protected string name;
		/// <summary>
		/// Color space type.
		/// </summary>
		protected PdfColorSpaceType type;
		#endregion Protected Fields

		#region Constructors

		internal PdfColorSpace(PdfCosObject cosObject)
		{
			this.cosObject = cosObject;
			this.type = PdfColorSpaceType.Unknown;
			// A new random name is made for each instance, so two spaces built from the same
			// description never share a name.
			this.name = "/CS_" + Guid.NewGuid().ToString("N").ToUpper();
			this.strokeOperator = "SC";
			this.fillOperator = "sc";
			// The buffer is reused by every conversion, so results must be read before the next
			// call; a shared instance cannot be converted from two threads at once.
			workBuffer = new byte[8];
		}

		#endregion Constructors

		#region Internal Properties
		/// <summary>
		/// Operator for setting the color in an appearance stream characterizing stroking operations along a path.
		/// </summary>
		internal string StrokeOperator
		{
			 get
            {
                return this.strokeOperator;
            }
		}
		/// <summary>
		/// Operator for setting the color in an appearance stream characterizing nonstroking operations.
		/// </summary>
		internal string FillOperator
		{
			 get
            {
                return this.fillOperator;
            }
		}
		/// <summary>
		/// Indicates underlying Cos object.
		/// </summary>
		internal PdfCosObject InternalCosObject
		{
			 get
            {
                return this.cosObject;
            }
			 set
			{
				this.cosObject = value;
			}
		}
		#endregion Internal Properties

		#region Public Properties

		/// <summary>
		/// Gets the underlying PdfObject.
		/// </summary>
		public PdfCosObject CosObject
		{
			 get
            {
                return this.cosObject;
            }
		}
		/// <summary>
		/// Gets and sets the color space name
		/// </summary>
		internal virtual string Name
		{
			 get
            {
                return this.name;
            }
			 set
			{
				this.name = value;
			}
		}
		/// <summary>
		/// Gets the type of color space.
		/// </summary>
		public PdfColorSpaceType Type
		{
			 get
            {
                return type;
            }
		}

		/// <summary>
		/// Gets number of color components in the color value.
		/// </summary>
		public virtual Int32 ColorComponentCount
		{
			 get
            {
                return 1;
            }
		}

		/// <summary>
		/// Gets the base color space type.
		/// </summary>
		internal virtual PdfColorSpaceType BaseColorSpaceType
		{
			 get
            {
                return PdfColorSpaceType.Gray;
            }
		}
		#endregion Public Properties

		/// <summary>
		/// Gets the name of the color space family as written in a file.
		/// </summary>
		internal virtual string FamilyName
		{
			get
			{
				return this.name;
			}
		}

		/// <summary>
		/// Gets the type of the color space for color splitting.
		/// </summary>
		internal virtual PdfColorSpaceType SplitColorSpaceType
		{
			get
			{
				return this.type;
			}
		}

		/// <summary>
		/// Gets the object that describes the color space in a file: its cos object, or its family
		/// name when it has none.
		/// </summary>
		internal virtual PdfCosObject FileObject
		{
			get
			{
				return this.cosObject != null ? this.cosObject : (PdfCosObject)this.FamilyName;
			}
		}

		/// <summary>
		/// Converts a color of this space into its base color space, copying the components by
		/// default.
		/// </summary>
		internal virtual void ConvertToBaseColor(double[] color, int colorOffset, double[] inColor, int inColorOffset)
		{
			Array.Copy(color, colorOffset, inColor, inColorOffset, this.ColorComponentCount);
		}

		/// <summary>
		/// Creates a color of this space from the components.
		/// </summary>
		internal virtual PdfColor GetColor(double[] components)
		{
			return this.CreateColor(components);
		}

		#region Public Methods
		/// <summary>
		/// Converts the specified color components to an RGB color.
		/// </summary>
		internal virtual PdfRgbColor ConvertToRgbColor(double[] components)
		{
			// The base conversion does nothing, so a subclass must fill at least the first three
			// bytes or the previous values are returned.
			ConvertToRgb(components, 0, workBuffer, 0);

			PdfRgbColor retval = new PdfRgbColor(workBuffer[0], workBuffer[1], workBuffer[2]);

			return retval;
		}

		/// <summary>
		/// Converts specified color to RGB color space using the algorithm defined for the color space.
		/// </summary>
		/// <param name="color">Input color.</param>
		/// <param name="colorOffset">Offset to the input color.</param>
		/// <param name="rgb">Output buffer.</param>
		/// <param name="rgbOffset">Offset to the output buffer.</param>
		/// <remarks>Output buffer should be from 0 to 255 as required by PDF specification.</remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset)
		{
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Init()
		{
		}
		/// <summary>
		/// The base class makes no colors; only subclasses that override this return one.
		/// </summary>
		internal virtual PdfColor CreateColor(double[] components)
		{
			return null;
		}
		#endregion Public Methods

		#region Public Static Methods

		/// <summary>
		/// Creates a color space instance using cos color space description.
		/// </summary>
		/// <param name="cosColorSpace">Cos color space description.</param>
		/// <returns>The color space, or null if the description is not recognized.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static PdfColorSpace CreateFromCosColorSpace(PdfCosObject cosColorSpace)
		{
			// Null is returned for unknown names, empty arrays and any other object type.
			PdfColorSpace retval = null;

			var name = cosColorSpace as PdfCosName;
			if (name != null)
			{
				// Abbreviated names are accepted next to the full device names.
				if (name.Value == "/DeviceRGB"
					|| name.Value == "/RGB")
				{
					retval = new PdfRgbColorSpace();
				}
				else if (name.Value == "/DeviceCMYK"
					|| name.Value == "/CMYK")
				{
					retval = new PdfCmykColorSpace();
				}
				else if (name.Value == "/DeviceGray"
					|| name.Value == "/G")
				{
					retval = new PdfGrayColorSpace();
				}
			}
			else
			{
				var cosArray = cosColorSpace as PdfCosArray;
				if (cosArray != null
					&& cosArray.Length > 0)
				{
					// The first array element names the family; the rest are given to that color
					// space's constructor.
					var colorSpaceType = cosArray.GetElementAsString(0);

					if (colorSpaceType == "/DeviceRGB")
					{
						retval = new PdfRgbColorSpace();
					}
					else if (colorSpaceType == "/DeviceCMYK")
					{
						retval = new PdfCmykColorSpace();
					}
					else if (colorSpaceType == "/DeviceGray")
					{
						retval = new PdfGrayColorSpace();
					}
					else if (colorSpaceType == "/ICCBased")
					{
						retval = new PdfIccColorSpace(cosArray);
					}
					else if (colorSpaceType == "/Indexed"
						|| colorSpaceType == "/I")
					{
						retval = new PdfIndexedColorSpace(cosArray);
					}
					else if (colorSpaceType == "/Separation")
					{
						retval = new PdfSeparationColorSpace(cosArray);
					}
					else if (colorSpaceType == "/Lab")
					{
						retval = new PdfLabColorSpace(cosArray);
					}
					else if (colorSpaceType == "/CalGray")
					{
						retval = new PdfCalGrayColorSpace(cosArray);
					}
					else if (colorSpaceType == "/CalRGB")
					{
						retval = new PdfCalRgbColorSpace(cosArray);
					}
					else if (colorSpaceType == "/DeviceN")
					{
						retval = new PdfDeviceNColorSpace(cosArray);
					}
					else if (colorSpaceType == "/Pattern")
					{
						// The rest of the pattern array is not passed on; the color space gets
						// null.
						retval = new PdfPatternColorSpace(null);
					}
					else
					{
						// Unknown families still return a generic color space of type Unknown
						// instead of null.
						retval = new PdfColorSpace(cosArray);
					}
				}
			}
			return retval;
		}
		#endregion Public Static Methods
	}
}
