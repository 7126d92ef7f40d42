/*
 * Holds the tag for a begin-marked-content operator. Write puts the tag's Value text and a space
 * ahead of the base-class output. The tag can be null only through the parameterless constructor
 * or a null constructor argument, because the Tag setter rejects null; in that case the operand is
 * dropped.
 */
using Mivoza.Pdf.Pcl;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics.Operators
{
	public class PdfBeginMarkedContentOperator : PdfContentStreamOperator
	{
		public PdfBeginMarkedContentOperator()
			: base(PdfContentStreamOperatorType.BeginMarkedContent)
		{
		}

		public PdfBeginMarkedContentOperator(PdfCosName tag)
			: base(PdfContentStreamOperatorType.BeginMarkedContent)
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
