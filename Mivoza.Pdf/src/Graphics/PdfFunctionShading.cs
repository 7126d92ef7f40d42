/*
 * Models a type 1 shading, whose colors come from a function over a domain of four numbers, backed
 * by the COS dictionary of PdfShading. Domain and Matrix are read from and written to the /Domain
 * and /Matrix entries on each access. Function is cached in a field and mirrored into /Function.
 */
using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.PdfFunctions;

namespace Mivoza.Pdf.Graphics
{
	public class PdfFunctionShading : PdfShading
	{
		private PdfFunction function;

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
				// Keeps the /Function entry naming the same function as the cached field.
				base.CosDictionary[PdfNames.Function] = function.CosDictionary;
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
					// The four numbers are clamped one by one to [0, 1] inside the caller's array;
					// {-1, 0.5, 0.2, 3} is stored as {0, 0.5, 0.2, 1}.
					if (value.Length != 4)
					{
						throw new ArgumentOutOfRangeException("Domain", "Domain array must have 4 elements.");
					}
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
					if (value[2] < 0.0)
					{
						value[2] = 0.0;
					}
					if (value[2] > 1.0)
					{
						value[2] = 1.0;
					}
					if (value[3] < 0.0)
					{
						value[3] = 0.0;
					}
					if (value[3] > 1.0)
					{
						value[3] = 1.0;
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

		public double[] Matrix
		{
			get
			{
				double[] result = null;
				PdfCosArray pdfCosArray = base.CosDictionary[PdfNames.Matrix] as PdfCosArray;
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
					// Only the length is checked; the six numbers are stored as given, with no
					// clamping.
					if (value.Length != 6)
					{
						throw new ArgumentOutOfRangeException("Matrix", "Matrix array must have 6 elements.");
					}
					base.CosDictionary[PdfNames.Matrix] = new PdfCosArray(value);
				}
				else
				{
					base.CosDictionary[PdfNames.Matrix] = null;
				}
			}
		}

		public PdfFunctionShading()
		{
			// No default function is created here, unlike the axial and radial shadings, so
			// Function stays null until it is assigned.
			base.CosDictionary[PdfNames.ShadingType] = new PdfCosNumber(1.0);
		}

		internal PdfFunctionShading(PdfCosDictionaryContainer cosDictionary)
			: base(cosDictionary)
		{
			// The function is rebuilt only when /Function is a dictionary.
			PdfCosDictionary pdfCosDictionary = cosDictionary[PdfNames.Function] as PdfCosDictionary;
			if (pdfCosDictionary != null)
			{
				function = PdfFunction.CreateFromCosFunction(pdfCosDictionary);
			}
		}
	}
}
