/*
 * Holds one TIFF directory entry as four plain settable fields with no validation: the tag, the
 * field type, the value count, and a 32-bit word that holds either the value itself or an offset
 * to it.
 */
namespace Mivoza.Pdf.Pcl
{
	internal class TiffDirectoryEntry
	{
		private TiffTag tag;
		private TiffFieldType fieldType;
		private uint valueOrOffset;
		private int count;

		internal TiffDirectoryEntry()
		{
		}

		internal TiffTag Tag
		{
			get
			{
				return this.tag;
			}
			set
			{
				this.tag = value;
			}
		}

		internal TiffFieldType FieldType
		{
			get
			{
				return this.fieldType;
			}
			set
			{
				this.fieldType = value;
			}
		}

		internal uint ValueOrOffset
		{
			get
			{
				return this.valueOrOffset;
			}
			set
			{
				this.valueOrOffset = value;
			}
		}

		internal int Count
		{
			get
			{
				return this.count;
			}
			set
			{
				this.count = value;
			}
		}
	}
}
