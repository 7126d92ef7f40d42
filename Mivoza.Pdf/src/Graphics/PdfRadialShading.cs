/*
 * Models a type 3 shading whose gradient runs between a start circle and an end circle, keeping
 * typed properties in step with the COS dictionary inherited from PdfShading. Circle centers and
 * radii share one six-number /Coords array, read and written slot by slot. /Domain and /Extend are
 * handled the same way as for the axial shading. Function, StartColor and EndColor are cached in
 * fields. The color setters push their component values into the C0 and C1 of an exponential
 * function, so Function must be set first. The internal constructor rebuilds the function and,
 * where it can, both colors from a parsed dictionary.
 */
using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.PdfFunctions;

namespace Mivoza.Pdf.Graphics
{
	public class PdfRadialShading : PdfShading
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
				// the same function as the field.
				base.CosDictionary[PdfNames.Function] = function.CosDictionary;
			}
		}

		public PdfPoint StartCircleCenter
		{
			get
			{
				PdfPoint result = null;
				// /Coords is laid out as x0 y0 r0 x1 y1 r1, and the start center is slots 0 and 1.
				// Null is returned when the entry is absent.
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
					throw new ArgumentNullException("StartCircleCenter cannot be null.");
				}
				// Overwrites slots 0 and 1 only, leaving both radii and the end center as they
				// were.
				PdfCosArray obj = base.CosDictionary[PdfNames.Coords] as PdfCosArray;
				obj[0] = new PdfCosNumber(value.X);
				obj[1] = new PdfCosNumber(value.Y);
			}
		}

		public double StartCircleRadius
		{
			get
			{
				double result = 0.0;
				// Returns 0 when /Coords is missing, so a missing entry and a zero radius read
				// alike.
				PdfCosArray pdfCosArray = base.CosDictionary[PdfNames.Coords] as PdfCosArray;
				if (pdfCosArray != null)
				{
					double[] array = pdfCosArray.ToDoubleArray();
					result = array[2];
				}
				return result;
			}
			set
			{
				// Negative radii are clamped rather than rejected: setting -3 stores 0 in slot 2.
				if (value < 0.0)
				{
					value = 0.0;
				}
				PdfCosArray obj = base.CosDictionary[PdfNames.Coords] as PdfCosArray;
				obj[2] = new PdfCosNumber(value);
			}
		}

		public PdfPoint EndCircleCenter
		{
			get
			{
				PdfPoint result = null;
				PdfCosArray pdfCosArray = base.CosDictionary[PdfNames.Coords] as PdfCosArray;
				if (pdfCosArray != null)
				{
					double[] array = pdfCosArray.ToDoubleArray();
					// The end center sits after the start radius, in slots 3 and 4.
					result = new PdfPoint(array[3], array[4]);
				}
				return result;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("EndCircleCenter cannot be null.");
				}
				PdfCosArray obj = base.CosDictionary[PdfNames.Coords] as PdfCosArray;
				obj[3] = new PdfCosNumber(value.X);
				obj[4] = new PdfCosNumber(value.Y);
			}
		}

		public double EndCircleRadius
		{
			get
			{
				double result = 0.0;
				PdfCosArray pdfCosArray = base.CosDictionary[PdfNames.Coords] as PdfCosArray;
				if (pdfCosArray != null)
				{
					double[] array = pdfCosArray.ToDoubleArray();
					// The end radius is the last slot, 5; a missing /Coords reads as 0.
					result = array[5];
				}
				return result;
			}
			set
			{
				// As with the start radius, a negative value such as -0.5 is stored as 0.
				if (value < 0.0)
				{
					value = 0.0;
				}
				PdfCosArray obj = base.CosDictionary[PdfNames.Coords] as PdfCosArray;
				obj[5] = new PdfCosNumber(value);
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
				if (value != null)
				{
					if (value.Length != 2)
					{
						throw new ArgumentOutOfRangeException("Domain", "Domain array must have 2 elements.");
					}
					// Both bounds are clamped to [0, 1] in the passed array itself, so the caller
					// sees the change; {0.2, 1.5} is kept as {0.2, 1}.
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
					// Null assigns null to the /Domain entry.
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
				// The color and the color space are set before the function type is checked, so
				// both stay changed if the ArgumentException is thrown.
				startColor = value;
				// The most recently set color decides the shading's color space.
				base.ColorSpace = startColor.ColorSpace;
				PdfExponentialFunction pdfExponentialFunction = Function as PdfExponentialFunction;
				if (pdfExponentialFunction == null)
				{
					throw new ArgumentException("StartColor can be set only when the shading function is a PdfExponentialFunction object.");
				}
				// Start components go to C0; EndColor writes C1 the same way.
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
				// A flag reads true only when /Extend has at least two entries and the flag's slot
				// holds a boolean true.
				PdfCosArray pdfCosArray = base.CosDictionary[PdfNames.Extend] as PdfCosArray;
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
				// padded to two, so writing one flag never drops the other.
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

		public PdfRadialShading()
		{
			// ShadingType 3 lets CreateFromCosDictionary map the dictionary back to this class.
			base.CosDictionary[PdfNames.ShadingType] = new PdfCosNumber(3.0);
			// The exponential function (exponent 1, domain [0, 1]) must be in place before the
			// colors, because the color setters throw for any other function type.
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
			// Six zeros give both circles center (0, 0) and radius 0 until set; the coordinate
			// setters index into this array.
			base.CosDictionary[PdfNames.Coords] = new PdfCosArray(new double[6]);
		}

		internal PdfRadialShading(PdfCosDictionaryContainer cosDictionary)
			: base(cosDictionary)
		{
			// The function is rebuilt only when /Function is a dictionary.
			PdfCosDictionary pdfCosDictionary = cosDictionary[PdfNames.Function] as PdfCosDictionary;
			if (pdfCosDictionary != null)
			{
				function = PdfFunction.CreateFromCosFunction(pdfCosDictionary);
			}
			// Colors come back from C0 and C1 only with a parsed color space and an exponential
			// function; otherwise StartColor and EndColor stay null.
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
