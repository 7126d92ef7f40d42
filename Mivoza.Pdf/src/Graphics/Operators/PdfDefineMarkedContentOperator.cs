/*
 * Holds the tag for the define-marked-content operator. Write puts the tag's Value text and a
 * space ahead of the base-class output. A null tag can only come from a constructor, because the
 * setter rejects null, and Write then emits the operator without the tag operand.
 */
using Mivoza.Pdf.Pcl;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics.Operators
{
	public class PdfDefineMarkedContentOperator : PdfContentStreamOperator
	{
		public PdfDefineMarkedContentOperator()
			: base(PdfContentStreamOperatorType.DefineMarkedContent)
		{
		}

		public PdfDefineMarkedContentOperator(PdfCosName tag)
			: base(PdfContentStreamOperatorType.DefineMarkedContent)
		{
			_tag = tag;
		}

		private PdfCosName _tag;

		public PdfCosName Tag
		{
			get
			{
				return _tag;
			}
			set
			{
				if (value == null)
				{
					throw new System.ArgumentNullException("Tag");
				}
				_tag = value;
			}
		}

		internal override void Write(System.IO.Stream stream)
		{
			if (_tag != null)
			{
				PdfTokenWriter.WriteText(stream, _tag.Value);

				stream.WriteByte(0x20);
			}

			base.Write(stream);
		}
	}
}
