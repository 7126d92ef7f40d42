/*
 * Evaluates a type 4 function: it clamps the inputs to Domain, runs the parsed instructions on an
 * operand stack from index zero, and clamps the values left on the stack to Range. Functions read
 * from a document are parsed as soon as they are constructed, while new ones start from an empty
 * stream marked as function type 4.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.PdfFunctions
{
	public partial class PdfPostScriptFunction : PdfFunction
	{
		/// <summary>
		/// This list is null until ParseProgram runs; the parsing and execution parts of the class
		/// both read and write it.
		/// </summary>
		private List<PdfPostScriptFunction.Instruction> instructions;

		internal PdfPostScriptFunction(PdfCosDictionary cosDictionary)
			: base(cosDictionary)
		{
			this.ParseProgram();
		}

		public PdfPostScriptFunction()
			: base(new PdfCosStream())
		{
			this.CosDictionary[PdfNames.FunctionType] = new PdfCosNumber(4.0);
		}

		public PdfPostScriptFunction(byte[] postScript)
			: this()
		{
			this.PostScript = postScript;
			this.CosDictionary[PdfNames.FunctionType] = new PdfCosNumber(4.0);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override double[] Calculate(double[] input)
		{
			PdfPostScriptFunction.OperandStack stack = new PdfPostScriptFunction.OperandStack();
			int inputCount = this.InputSize;
			int outputCount = this.OutputSize;
			double[] result = new double[outputCount];
			double[] domain = this.Domain;
			double[] range = this.Range;
			for (int j = 0; j < inputCount; j++)
			{
				// Each input is clamped to its domain pair; for example, a domain of 0 to 1 turns
				// 1.5 into 1 and -0.2 into 0.
				double value = (input[j] <= domain[2 * j + 1]) ? ((input[j] >= domain[2 * j]) ? input[j] : domain[2 * j]) : domain[2 * j + 1];
				stack.PushNumber(value);
			}
			this.Execute(stack, 0);
			// Outputs are popped last-first, so the value pushed last lands in the final slot
			// before it is clamped to its range.
			for (int j = outputCount - 1; j >= 0; j--)
			{
				double output = stack.PopNumber();
				result[j] = ((output <= range[2 * j + 1]) ? ((output >= range[2 * j]) ? output : range[2 * j]) : range[2 * j + 1]);
			}
			return result;
		}
	}
}
