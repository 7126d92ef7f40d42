using System.IO;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Pcl;


namespace Mivoza.Pdf.Graphics.Operators
{
	/// <summary>
	/// Represents 'SCN' set color operator for pattern color space. This operator is used in PDF content streams.
	/// If pattern has color components then they have to be initialized that way.
	/// If pattern does not have color components then use name property only.
	/// </summary>
	public class PdfSetStrokeColorNOperator : PdfContentStreamOperator
	{
		#region Private fields
		private double[] components;
		private PdfCosName patternName;
		#endregion

		#region Operator
		/// <summary>
		/// Constructor.
		/// </summary>
		public PdfSetStrokeColorNOperator() : base(PdfContentStreamOperatorType.SetStrokeColorN)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="colorComponents">Array of color components for pattern color space if pattern has color components, otherwise use null.</param>
		/// <param name="patternID">Resource ID of the pattern. Resource ID is the name with which this pattern shall be referenced in the Pattern subdictionary. Use null for shading pattern.</param>
		public PdfSetStrokeColorNOperator(double[] colorComponents, PdfCosName patternID) : base(PdfContentStreamOperatorType.SetStrokeColorN)
		{
			// Both arguments may be null; the properties do not check either one.
			components	= colorComponents;
			patternName		= patternID;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Array of color components for pattern color space if pattern has color components, otherwise null.
		/// </summary>
		public double[] ColorComponents
		{
			get
			{
				return components;
			}
			set
			{
				components = value;
			}
		}

		/// <summary>
		/// Resource ID of the pattern. Resource ID is the name with which this pattern is referenced in the Pattern subdictionary.
		/// This value is null for shading pattern.
		/// </summary>
		public PdfCosName PatternID
		{
			get
			{
				return patternName;
			}
			set
			{
				patternName = value;
			}
		}
		#endregion

		#region Methods
		internal override void Write(Stream stream)
		{
			// Components come first, then the pattern name, then the keyword. Either part may be
			// absent.
			if (components != null)
			{
				// The array is written as loose operands without brackets.
				PdfTokenWriter.WriteNumbers(stream, components);
			}

			// Null means no name operand, for example when only components are given.
			if (patternName != null)
			{
				PdfTokenWriter.WriteText(stream, patternName.Value);
				stream.WriteByte((byte)' ');
			}

			// The keyword is always written, even when both parts are null, which gives a bare
			// 'SCN'.
			base.Write(stream);
		}
		#endregion
	}
}
