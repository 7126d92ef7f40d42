/*
 * Models the shading-fill operator that paints a named shading. The name is written to the stream
 * ahead of the operator's own output, and the matching shading object is built from an attached
 * dictionary only when it is first asked for.
 */
using System;
using System.IO;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Pcl;


namespace Mivoza.Pdf.Graphics.Operators
{
	/// <summary>
	/// Represents 'sh' set shading operator.
	/// </summary>
	public class PdfSetShadingOperator : PdfContentStreamOperator
	{
		#region Private fields
		/// <summary>
		/// Source for the lazily built Shading; both public constructors leave it null, so Shading
		/// then stays null.
		/// </summary>
		private PdfCosDictionaryContainer shadingDictionary;
		private PdfCosName shadingName;
		private PdfShading shading;
		#endregion

		#region Operator
		/// <summary>
		/// Constructor.
		/// </summary>
		public PdfSetShadingOperator() : base(PdfContentStreamOperatorType.SetShading)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="shadingID">Shading ID.</param>
		public PdfSetShadingOperator(PdfCosName shadingID) : this(shadingID, null)
		{
		}

		internal PdfSetShadingOperator(PdfCosName name, PdfCosDictionaryContainer dictionary) : base(PdfContentStreamOperatorType.SetShading)
		{
			shadingName	= name;
			shadingDictionary = dictionary;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the ID of the shading.
		/// </summary>
		public PdfCosName ShadingID
		{
			get
			{
				return shadingName;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("ShadingID");
				}
				shadingName = value;
			}
		}

		/// <summary>
		/// Gets the shading.
		/// </summary>
		public PdfShading Shading
		{
			get
			{
				if (shading == null && shadingDictionary != null)
				{
					// Built once and cached in the field, so later reads return the same instance
					// and never consult the dictionary again.
					shading = PdfShading.CreateFromCosDictionary(shadingDictionary);
				}
				return shading;
			}
		}
		#endregion

		#region Methods
		internal override void Write(Stream stream)
		{
			// With no name set, nothing at all is written, not even the operator itself.
			if (shadingName != null)
			{
				PdfTokenWriter.WriteText(stream, shadingName.Value);
				stream.WriteByte((byte)' ');
				base.Write(stream);
			}
		}
		#endregion
	}
}
