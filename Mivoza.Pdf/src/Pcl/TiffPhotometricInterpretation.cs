namespace Mivoza.Pdf.Pcl
{
	/// <summary>
	/// CieLab is set to 8, so no member has the value 7.
	/// </summary>
	internal enum TiffPhotometricInterpretation
	{
		WhiteIsZero,
		BlackIsZero,
		Rgb,
		Palette,
		TransparencyMask,
		Separated,
		YCbCr,
		CieLab = 8
	}
}
