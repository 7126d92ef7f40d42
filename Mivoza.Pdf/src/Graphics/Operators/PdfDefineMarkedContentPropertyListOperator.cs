/*
 * Holds a tag and a property list for the define-marked-content operator that takes properties.
 * Write emits the tag text and a space, then the properties object, written through WriteTo with a
 * new SaveContext and PdfNoSecurityHandler, and another space. The base-class output comes last.
 * Either operand is omitted when it is null.
 */
using Mivoza.Pdf.Pcl;
using System;
using System.Collections.Generic;
using System.IO;

using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics.Operators
{
	public class PdfDefineMarkedContentPropertyListOperator : PdfContentStreamOperator
	{
		public PdfDefineMarkedContentPropertyListOperator()
			: base(PdfContentStreamOperatorType.DefineMarkedContentPropertyList)
		{
		}

		public PdfDefineMarkedContentPropertyListOperator(PdfCosName tag, PdfCosObject properties)
			: base(PdfContentStreamOperatorType.DefineMarkedContentPropertyList)
		{
			_tag = tag;

			_properties = properties;
		}

		private PdfCosName _tag;

		private PdfCosObject _properties;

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
					throw new ArgumentNullException("Tag");
				}
				_tag = value;
			}
		}

		public PdfCosObject Properties
		{
			get
			{
				return _properties;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("Properties");
				}

				// Any COS type other than a name or a dictionary throws
				// ArgumentOutOfRangeException. Values passed to the constructor bypass this check.
				if ((value.Type != PdfCosObjectType.Name) && (value.Type != PdfCosObjectType.Dictionary))
				{
					throw new ArgumentOutOfRangeException("Properties", "Properties must be either a COS name or a COS dictionary.");
				}

				_properties = value;
			}
		}

		internal override void Write(System.IO.Stream stream)
		{
			if (_tag != null)
			{
				PdfTokenWriter.WriteText(stream, _tag.Value);

				stream.WriteByte(0x20);
			}

			if (_properties != null)
			{
				SaveContext writer = new SaveContext(0, stream, new PdfNoSecurityHandler(), false);

				_properties.WriteTo(writer, 0L);

				stream.WriteByte(0x20);
			}

			base.Write(stream);
		}
	}
}
