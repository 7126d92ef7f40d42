/*
 * Exposes the raw bytes of the function's PostScript stream and holds the table of operator names
 * that the interpreter indexes into.
 */
using System;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.PdfFunctions
{
	public partial class PdfPostScriptFunction : PdfFunction
	{
		public byte[] PostScript
		{
			get
			{
				return (this.CosDictionary as PdfCosStream).Stream;
			}
			set
			{
				// A null value is rejected with ArgumentNullException before the stream is
				// touched.
				if (value == null)
				{
					throw new ArgumentNullException("Stream", "Stream cannot be null.");
				}
				(this.CosDictionary as PdfCosStream).Stream = value;
			}
		}

		/// <summary>
		/// An operator's position in this array is the index stored in its instruction, and it must
		/// match that operator's code in the execution lookup table.
		/// </summary>
		private static string[] operatorNames = new string[]
		{
			"abs",
			"add",
			"and",
			"atan",
			"bitshift",
			"ceiling",
			"copy",
			"cos",
			"cvi",
			"cvr",
			"div",
			"dup",
			"eq",
			"exch",
			"exp",
			"false",
			"floor",
			"ge",
			"gt",
			"idiv",
			"index",
			"le",
			"ln",
			"log",
			"lt",
			"mod",
			"mul",
			"ne",
			"neg",
			"not",
			"or",
			"pop",
			"roll",
			"round",
			"sin",
			"sqrt",
			"sub",
			"true",
			"truncate",
			"xor",
			"if",
			"ifelse",
			"return"
		};
	}
}
