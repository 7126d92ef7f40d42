using System;
using System.IO;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Pcl;


namespace Mivoza.Pdf.Graphics.Operators
{
	/// <summary>
	/// Represents 'gs' graphics state operator. This operator is used in PDF content streams.
	/// </summary>
	public class PdfSetGraphicsStateOperator : PdfContentStreamOperator
	{
		#region Private fields
		/// <summary>
		/// Stays null after the parameterless constructor; the setter refuses null, so null can
		/// only arrive through that constructor or the other one.
		/// </summary>
		private PdfCosName stateName;
		#endregion

		#region Operator
		/// <summary>
		/// Constructor.
		/// </summary>
		public PdfSetGraphicsStateOperator() : base(PdfContentStreamOperatorType.SetGraphicsState)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="graphicsStateID">Graphics state resource ID. ID is used as a key in graphics state resource dictionary within content stream.</param>
		public PdfSetGraphicsStateOperator(PdfCosName graphicsStateID) : base(PdfContentStreamOperatorType.SetGraphicsState)
		{
			// No null check here, unlike the property setter, so a null ID can be stored through
			// this constructor.
			stateName	= graphicsStateID;
		}
		#endregion

		#region Properties
		/// <summary>
		/// The ID of the gtaphics state.
		/// </summary>
		public PdfCosName GraphicsStateID
		{
			get
			{
				return stateName;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("GraphicsStateID");
				}
				stateName = value;
			}
		}
		#endregion

		#region Methods
		internal override void Write(Stream stream)
		{
			// With no name the whole instruction is skipped, so a bare 'gs' without an operand is
			// never written.
			if (stateName != null)
			{
				PdfTokenWriter.WriteText(stream, stateName.Value);
				// Separates the name operand from the operator keyword that the base class writes
				// next.
				stream.WriteByte((byte)' ');
				base.Write(stream);
			}
		}
		#endregion
	}
}
