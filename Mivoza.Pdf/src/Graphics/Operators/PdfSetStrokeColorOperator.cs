using System;
using System.IO;
using Mivoza.Pdf.Pcl;


namespace Mivoza.Pdf.Graphics.Operators
{
	/// <summary>
	/// Represents 'SC' set color operator. This operator is used in PDF content streams.
	/// </summary>
	public class PdfSetStrokeColorOperator : PdfContentStreamOperator
	{
		#region Private fields
		private double[] components;
		#endregion

		#region Operator
		/// <summary>
		/// Constructor.
		/// </summary>
		public PdfSetStrokeColorOperator() : base(PdfContentStreamOperatorType.SetStrokeColor)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="colorComponents">The color component values.</param>
		public PdfSetStrokeColorOperator(double[] colorComponents) : base(PdfContentStreamOperatorType.SetStrokeColor)
		{
			// The constructor accepts null, although the setter refuses it.
			components = colorComponents;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the array of the color component values.
		/// </summary>
		public double[] ColorComponents
		{
			get
			{
				return components;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("ColorComponents");
				}
				components = value;
			}
		}
		#endregion

		#region Methods
		internal override void Write(Stream stream)
		{
			// Always called, even when the components are null; the array goes in as is.
			PdfTokenWriter.WriteNumbers(stream, components);
			// The keyword follows the component operands.
			base.Write(stream);
		}
		#endregion
	}
}
