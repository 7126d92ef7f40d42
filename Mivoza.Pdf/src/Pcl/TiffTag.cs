/*
 * Numeric constants for TIFF handling: LZW code parameters, TIFF tag numbers, and the two
 * directions of a Flate codec.
 */
namespace Mivoza.Pdf.Pcl
{
	internal enum LzwConstant : int
	{
		/// <summary>
		/// InitialCodeLength 9 and MaxCodeLength 12 are code bit widths; 2^12 = 4096 is TableSize,
		/// the number of codes a 12-bit width can address.
		/// </summary>
		InitialCodeLength = 0x00000009,
		MaxCodeLength = 0x0000000C,
		TableSize = 0x00001000,
		/// <summary>
		/// ClearCode 256 and EndOfInformation 257 sit just past the 256 single-byte codes 0 to 255,
		/// so FirstFreeCode is 258.
		/// </summary>
		ClearCode = 0x00000100,
		EndOfInformation = 0x00000101,
		FirstFreeCode = 0x00000102,
		/// <summary>
		/// 0x1001 is 4097, one more than TableSize.
		/// </summary>
		valuesHeader = 0x00001001,
	}

	/// <summary>
	/// Values are explicit and sparse, with gaps such as 0x10B to 0x10C, and Copyright lies far
	/// beyond the rest. Members cannot be renumbered, and a new member needs its own explicit
	/// value.
	/// </summary>
	internal enum TiffTag : int
	{
		/// <summary>
		/// Values are TIFF tag numbers, e.g. ImageWidth 0x100 = 256 and Compression 0x103 = 259.
		/// </summary>
		NewSubfileType = 0x000000FE,
		SubfileType = 0x000000FF,
		ImageWidth = 0x00000100,
		ImageLength = 0x00000101,
		BitsPerSample = 0x00000102,
		Compression = 0x00000103,
		PhotometricInterpretation = 0x00000106,
		Threshholding = 0x00000107,
		CellWidth = 0x00000108,
		CellLength = 0x00000109,
		FillOrder = 0x0000010A,
		DocumentName = 0x0000010D,
		ImageDescription = 0x0000010E,
		Make = 0x0000010F,
		Model = 0x00000110,
		StripOffsets = 0x00000111,
		Orientation = 0x00000112,
		SamplesPerPixel = 0x00000115,
		RowsPerStrip = 0x00000116,
		StripByteCounts = 0x00000117,
		MinSampleValue = 0x00000118,
		MaxSampleValue = 0x00000119,
		XResolution = 0x0000011A,
		YResolution = 0x0000011B,
		PlanarConfiguration = 0x0000011C,
		PageName = 0x0000011D,
		XPosition = 0x0000011E,
		YPosition = 0x0000011F,
		FreeOffsets = 0x00000120,
		FreeByteCounts = 0x00000121,
		GrayResponseUnit = 0x00000122,
		GrayResponseCurve = 0x00000123,
		T4Options = 0x00000124,
		T6Options = 0x00000125,
		ResolutionUnit = 0x00000128,
		PageNumber = 0x00000129,
		TransferFunction = 0x0000012D,
		Software = 0x00000131,
		DateTime = 0x00000132,
		Artist = 0x0000013B,
		HostComputer = 0x0000013C,
		Predictor = 0x0000013D,
		WhitePoint = 0x0000013E,
		PrimaryChromaticities = 0x0000013F,
		ColorMap = 0x00000140,
		HalftoneHints = 0x00000141,
		TileWidth = 0x00000142,
		TileLength = 0x00000143,
		TileOffsets = 0x00000144,
		TileByteCounts = 0x00000145,
		InkSet = 0x0000014C,
		InkNames = 0x0000014D,
		NumberOfInks = 0x0000014E,
		DotRange = 0x00000150,
		TargetPrinter = 0x00000151,
		ExtraSamples = 0x00000152,
		SampleFormat = 0x00000153,
		SMinSampleValue = 0x00000154,
		SMaxSampleValue = 0x00000155,
		TransferRange = 0x00000156,
		JpegProc = 0x00000200,
		JpegInterchangeFormat = 0x00000201,
		JpegInterchangeFormatLength = 0x00000202,
		JpegRestartInterval = 0x00000203,
		JpegLosslessPredictors = 0x00000205,
		JpegPointTransforms = 0x00000206,
		JpegQTables = 0x00000207,
		JpegDcTables = 0x00000208,
		JpegAcTables = 0x00000209,
		YCbCrCoefficients = 0x00000211,
		YCbCrSubSampling = 0x00000212,
		YCbCrPositioning = 0x00000213,
		ReferenceBlackWhite = 0x00000214,
		/// <summary>
		/// 0x8298 = 33432, the only value above ReferenceBlackWhite's 0x214 = 532.
		/// </summary>
		Copyright = 0x00008298,
	}

	/// <summary>
	/// Implicit values: Compress is 0 and Decompress is 1.
	/// </summary>
	internal enum FlateCodecMode : int
	{
		Compress,
		Decompress,
	}

}
