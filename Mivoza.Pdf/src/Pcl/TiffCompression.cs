/*
 * TIFF compression codes; None is 1, so the default value 0 names no member.
 */
namespace Mivoza.Pdf.Pcl
{
	internal enum TiffCompression : int
	{
		None = 0x00000001,
		CcittRle = 0x00000002,
		CcittFax3 = 0x00000003,
		CcittFax4 = 0x00000004,
		Lzw = 0x00000005,
		OldJpeg = 0x00000006,
		Jpeg = 0x00000007,
		AdobeDeflate = 0x00000008,
		Deflate = 0x000080B2,
		PackBits = 0x8005,
	}
}
