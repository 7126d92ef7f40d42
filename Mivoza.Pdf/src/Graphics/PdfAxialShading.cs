/*
 * Models a type 2 shading whose gradient runs along the axis between two points, keeping typed
 * properties in step with the COS dictionary inherited from PdfShading. The point, domain and
 * extend properties read and write the /Coords, /Domain and /Extend entries directly on each
 * access. Function and the two colors are also cached in fields. StartColor and EndColor push
 * their component values into the C0 and C1 of the shading function, so they need Function to be a
 * PdfExponentialFunction and must be set after it. The internal constructor rebuilds the function
 * and, when possible, both colors from a parsed dictionary.
 */
using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.PdfFunctions;

namespace Mivoza.Pdf.Graphics
{
	public class PdfAxialShading : PdfShading
	{
		private PdfFunction function;

		private PdfColor startColor;

		private PdfColor endColor;

		public PdfFunction Function
		{
			get
			{
				return function;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("Function", "Function cannot be null.");
				}
				function = value;
				// Stores the function's dictionary under /Function so the written shading names
				// the same function as the cached field.
				base.CosDictionary[PdfNames.Function] = function.CosDictionary;
			}
		}

		public PdfPoint StartPoint
		{
			get
			{
				PdfPoint result = null;
				// /Coords is laid out as x0 y0 x1 y1, and the start point is its first pair.
				// Returns null when the entry is absent or is not an array.
				PdfCosArray pdfCosArray = base.CosDictionary[PdfNames.Coords] as PdfCosArray;
				if (pdfCosArray != null)
				{
					double[] array = pdfCosArray.ToDoubleArray();
					result = new PdfPoint(array[0], array[1]);
				}
				return result;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("StartPoint cannot be null.");
				}
				// Only slots 0 and 1 of the existing /Coords array are replaced; the end point in
				// slots 2 and 3 keeps its value.
				PdfCosArray obj = base.CosDictionary[PdfNames.Coords] as PdfCosArray;
				obj[0] = new PdfCosNumber(value.X);
				obj[1] = new PdfCosNumber(value.Y);
			}
		}

		public PdfPoint EndPoint
		{
			get
			{
				PdfPoint result = null;
				PdfCosArray pdfCosArray = base.CosDictionary[PdfNames.Coords] as PdfCosArray;
				if (pdfCosArray != null)
				{
					double[] array = pdfCosArray.ToDoubleArray();
					result = new PdfPoint(array[2], array[3]);
				}
				return result;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("EndPoint cannot be null.");
				}
				// Writes slots 2 and 3 of /Coords and leaves the start point untouched.
				PdfCosArray obj = base.CosDictionary[PdfNames.Coords] as PdfCosArray;
				obj[2] = new PdfCosNumber(value.X);
				obj[3] = new PdfCosNumber(value.Y);
			}
		}

		public double[] Domain
		{
			get
			{
				double[] result = null;
				PdfCosArray pdfCosArray = base.CosDictionary[PdfNames.Domain] as PdfCosArray;
				if (pdfCosArray != null)
				{
					result = pdfCosArray.ToDoubleArray();
				}
				return result;
			}
			set
			{
				// A null value assigns null to the /Domain entry instead of storing an array.
				if (value != null)
				{
					if (value.Length != 2)
					{
						throw new ArgumentOutOfRangeException("Domain", "Domain array must have 2 elements.");
					}
					// Each bound is clamped to [0, 1] inside the caller's array itself, so the
					// passed array changes too; {-0.5, 2} is stored, and left, as {0, 1}. The two
					// bounds are clamped separately and their order is not compared.
					if (value[0] < 0.0)
					{
						value[0] = 0.0;
					}
					if (value[0] > 1.0)
					{
						value[0] = 1.0;
					}
					if (value[1] < 0.0)
					{
						value[1] = 0.0;
					}
					if (value[1] > 1.0)
					{
						value[1] = 1.0;
					}
					base.CosDictionary[PdfNames.Domain] = new PdfCosArray(value);
				}
				else
				{
					base.CosDictionary[PdfNames.Domain] = null;
				}
			}
		}

		public PdfColor StartColor
		{
			get
			{
				return startColor;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("StartColor", "StartColor cannot be null.");
				}
				// The color and the color space are assigned before the function type is tested,
				// so they stay changed when the ArgumentException is thrown.
				startColor = value;
				// Whichever of StartColor and EndColor is set last decides the shading's color
				// space.
				base.ColorSpace = startColor.ColorSpace;
				PdfExponentialFunction pdfExponentialFunction = Function as PdfExponentialFunction;
				if (pdfExponentialFunction == null)
				{
					throw new ArgumentException("StartColor can be set only when the shading function is a PdfExponentialFunction object.");
				}
				// The start components become C0 of the exponential function; EndColor fills C1
				// the same way.
				pdfExponentialFunction.C0 = startColor.ComponentValues;
			}
		}

		public PdfColor EndColor
		{
			get
			{
				return endColor;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("EndColor", "EndColor cannot be null.");
				}
				endColor = value;
				base.ColorSpace = endColor.ColorSpace;
				PdfExponentialFunction pdfExponentialFunction = Function as PdfExponentialFunction;
				if (pdfExponentialFunction == null)
				{
					throw new ArgumentException("EndColor can be set only when the shading function is a PdfExponentialFunction object.");
				}
				pdfExponentialFunction.C1 = endColor.ComponentValues;
			}
		}

		public bool ExtendStart
		{
			get
			{
				bool result = false;
				// Reads false unless /Extend is an array of at least two entries whose slot 0 is a
				// boolean, so a one-entry array also reads false.
				PdfCosArray pdfCosArray = base.CosDictionary.GetKeyValueAsArray("/Extend", null);
				if (pdfCosArray != null && pdfCosArray.Length >= 2)
				{
					PdfCosBoolean pdfCosBoolean = pdfCosArray[0] as PdfCosBoolean;
					if (pdfCosBoolean != null)
					{
						result = pdfCosBoolean.Value;
					}
				}
				return result;
			}
			set
			{
				PdfCosArray pdfCosArray = base.CosDictionary[PdfNames.Extend] as PdfCosArray;
				// A missing /Extend is created as two false entries and a one-entry array is
				// padded to two, so the other end's flag is kept or reads false; only slot 0 is
				// then written.
				if (pdfCosArray == null)
				{
					pdfCosArray = new PdfCosArray();
					pdfCosArray.Add(new PdfCosBoolean(value: false));
					pdfCosArray.Add(new PdfCosBoolean(value: false));
					base.CosDictionary[PdfNames.Extend] = pdfCosArray;
				}
				if (pdfCosArray.Length == 1)
				{
					pdfCosArray.Add(new PdfCosBoolean(value: false));
				}
				if (pdfCosArray != null)
				{
					pdfCosArray[0] = new PdfCosBoolean(value);
				}
			}
		}

		public bool ExtendEnd
		{
			get
			{
				bool result = false;
				// Same rule as ExtendStart, read from slot 1.
				PdfCosArray pdfCosArray = base.CosDictionary[PdfNames.Extend] as PdfCosArray;
				if (pdfCosArray != null && pdfCosArray.Length >= 2)
				{
					PdfCosBoolean pdfCosBoolean = pdfCosArray[1] as PdfCosBoolean;
					if (pdfCosBoolean != null)
					{
						result = pdfCosBoolean.Value;
					}
				}
				return result;
			}
			set
			{
				PdfCosArray pdfCosArray = base.CosDictionary[PdfNames.Extend] as PdfCosArray;
				if (pdfCosArray == null)
				{
					pdfCosArray = new PdfCosArray();
					pdfCosArray.Add(new PdfCosBoolean(value: false));
					pdfCosArray.Add(new PdfCosBoolean(value: false));
					base.CosDictionary[PdfNames.Extend] = pdfCosArray;
				}
				if (pdfCosArray.Length == 1)
				{
					pdfCosArray.Add(new PdfCosBoolean(value: false));
				}
				if (pdfCosArray != null)
				{
					pdfCosArray[1] = new PdfCosBoolean(value);
				}
			}
		}

		public PdfAxialShading()
		{
			// ShadingType 2 lets CreateFromCosDictionary map this dictionary back to
			// PdfAxialShading.
			base.CosDictionary[PdfNames.ShadingType] = new PdfCosNumber(2.0);
			// A linear exponential function (exponent 1) over [0, 1] is installed before the
			// colors, because the color setters throw unless Function is a PdfExponentialFunction.
			PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction();
			pdfExponentialFunction.Domain = new double[2]
			{
				0.0,
				1.0
			};
			pdfExponentialFunction.Exponent = 1.0;
			Function = pdfExponentialFunction;
			StartColor = new PdfRgbColor(0, 0, 0);
			EndColor = new PdfRgbColor(1, 1, 1);
			// /Coords starts as four zeros, so both points read (0, 0) until set; the point
			// setters index into this array.
			base.CosDictionary[PdfNames.Coords] = new PdfCosArray(new double[4]);
		}

		internal PdfAxialShading(PdfCosDictionaryContainer cosDictionary)
			: base(cosDictionary)
		{
			// The function is rebuilt only when /Function is a dictionary; otherwise the field
			// stays null.
			PdfCosDictionary pdfCosDictionary = cosDictionary[PdfNames.Function] as PdfCosDictionary;
			if (pdfCosDictionary != null)
			{
				function = PdfFunction.CreateFromCosFunction(pdfCosDictionary);
			}
			// Colors are recovered from C0 and C1 only when the base constructor parsed a color
			// space and the function is exponential; in other cases StartColor and EndColor return
			// null.
			if (base.ColorSpace != null && function != null)
			{
				PdfExponentialFunction pdfExponentialFunction = function as PdfExponentialFunction;
				if (pdfExponentialFunction != null)
				{
					startColor = base.ColorSpace.GetColor(pdfExponentialFunction.C0);
					endColor = base.ColorSpace.GetColor(pdfExponentialFunction.C1);
				}
			}
		}
	}
}
