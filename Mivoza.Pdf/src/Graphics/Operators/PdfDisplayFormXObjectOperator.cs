/*
 * Names a form XObject to draw and resolves it lazily from the resources. The FormXObject getter
 * walks from Resources to the XObject dictionary to the entry keyed by FormXObjectID in Context's
 * container. It wraps a stream found there in a PdfFormXObject and caches it. Write emits only the
 * ID and a space before the base-class output, and nothing when the ID is null.
 */
using Mivoza.Pdf.Pcl;
using System;

using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics.Operators
{
	public class PdfDisplayFormXObjectOperator : PdfContentStreamOperator
	{
		public PdfDisplayFormXObjectOperator()
			: base(PdfContentStreamOperatorType.DisplayXObject)
		{
		}

		public PdfDisplayFormXObjectOperator(PdfCosName formXObjectID)
			: base(PdfContentStreamOperatorType.DisplayXObject)
		{
			_formXObjectID = formXObjectID;
		}

		private PdfCosName _formXObjectID;

		private PdfFormXObject _formXObject;

		public PdfCosName FormXObjectID
		{
			get
			{
				return _formXObjectID;
			}
			set
			{
				if (value == null)
				{
					throw new System.ArgumentNullException("FormXObjectID");
				}
				_formXObjectID = value;
			}
		}

		public PdfFormXObject FormXObject
		{
			get
			{
				if (_formXObject == null)
				{
					// With nothing cached, this getter reads Context directly, so Context must be
					// set first. A missing level or a non-stream entry leaves the result null, and
					// the lookup runs again on the next get.
					PdfCosDictionary resourceDictionary = this.Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

					if (resourceDictionary != null)
					{
						PdfCosDictionary xObjectDictionary = resourceDictionary[PdfNames.XObject] as PdfCosDictionary;

						if (xObjectDictionary != null)
						{
							PdfCosStream xObjectStream = xObjectDictionary[_formXObjectID] as PdfCosStream;

							if(xObjectStream != null)
							{
								_formXObject = new PdfFormXObject(xObjectStream);
							}
						}
					}
				}
				return _formXObject;
			}
			set
			{
				if (value == null)
				{
					throw new System.ArgumentNullException("FormXObject");
				}
				_formXObject = value;
			}
		}


		internal override void Write(System.IO.Stream stream)
		{
			if (_formXObjectID != null)
			{
				PdfTokenWriter.WriteText(stream, _formXObjectID.Value);
				
				stream.WriteByte(0x20);
				
				base.Write(stream);
			}
		}
	}
}
