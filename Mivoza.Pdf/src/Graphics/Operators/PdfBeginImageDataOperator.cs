/*
 * Serialises an inline image: Write emits the BI keyword, then each entry of the image dictionary
 * as key text, a space and the value on its own line, then ID, the raw image bytes and EI. A value
 * that is a PdfCosDictionaryContainer is written as a reference made from its ObjectNumber and "0
 * R". Any other value writes itself through WriteTo with a SaveContext that uses
 * PdfNoSecurityHandler.
 */
using Mivoza.Pdf.Pcl;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics.Operators
{
	public class PdfBeginImageDataOperator : PdfContentStreamOperator
	{
		public PdfBeginImageDataOperator()
			: base(PdfContentStreamOperatorType.BeginImageData)
		{
		}

		public PdfBeginImageDataOperator(PdfCosDictionary imageDictionary, byte[] imageData)
			: base(PdfContentStreamOperatorType.BeginImageData)
		{
			_imageDictionary = imageDictionary;
			_imageData = imageData;
		}

		private PdfCosDictionary _imageDictionary;
		private byte[] _imageData;

		public PdfCosDictionary ImageDictionary
		{
			get
			{
				return _imageDictionary;
			}
			set
			{
				if (value == null)
				{
					throw new System.ArgumentNullException("ImageDictionary");
				}
				_imageDictionary = value;
			}
		}

		public byte[] ImageData
		{
			get
			{
				return _imageData;
			}
			set
			{
				_imageData = value;
			}
		}

		internal override void Write(System.IO.Stream stream)
		{
			// The parameterless constructor, or a null argument, leaves the dictionary null, and
			// then Write emits nothing at all, not even BI.
			if (_imageDictionary != null)
			{
				PdfTokenWriter.WriteText(stream, "BI\n");

				SaveContext writer = new SaveContext(0, stream, new PdfNoSecurityHandler(), false);

				foreach (System.Collections.Generic.KeyValuePair<PdfCosName, PdfCosObject> kvp in _imageDictionary.Entries)
				{
					PdfTokenWriter.WriteText(stream, kvp.Key.Value);

					stream.WriteByte(0x20);

					PdfCosDictionaryContainer dictionaryContainer = kvp.Value as PdfCosDictionaryContainer;

					if (dictionaryContainer != null)
					{
						PdfTokenWriter.WriteIntegers(stream, new long[] { dictionaryContainer.ObjectNumber });

						PdfTokenWriter.WriteText(stream, "0 R");
					}
					else
					{
						kvp.Value.WriteTo(writer, 0L);
					}

					stream.WriteByte(0x0A);
				}

				PdfTokenWriter.WriteText(stream, "ID\n");

				stream.Write(_imageData, 0, _imageData.Length);

				//make sure EI is on new line
				stream.WriteByte(0x0A);

				PdfTokenWriter.WriteText(stream, "EI\n");
			}
		}
	}
}
