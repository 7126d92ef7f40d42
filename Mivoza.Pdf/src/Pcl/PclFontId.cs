namespace Mivoza.Pdf.Pcl
{
	/// <summary>
	/// captionDisposed is set to 21, which is also MonotypeHeiMediumBold's value. A switch cannot list both, and
	/// ToString may return either name.
	/// </summary>
	internal enum PclFontId
	{
		HeiseiKakuGothicW5,
		HeiseiKakuGothicW5Bold,
		HeiseiKakuGothicW5Italic,
		HeiseiKakuGothicW5BoldItalic,
		HeiseiMinchoW3,
		HeiseiMinchoW3Bold,
		HeiseiMinchoW3Italic,
		HeiseiMinchoW3BoldItalic,
		KozMinProVIRegular,
		KozMinProVIRegularBold,
		KozMinProVIRegularItalic,
		KozMinProVIRegularBoldItalic,
		HanyangSystemsGothicMedium,
		HanyangSystemsGothicMediumBold,
		HanyangSystemsGothicMediumItalic,
		HanyangSystemsGothicMediumBoldItalic,
		HanyangSystemsShinMyeongJoMedium,
		HanyangSystemsShinMyeongJoMediumBold,
		HanyangSystemsShinMyeongJoMediumItalic,
		HanyangSystemsShinMyeongJoMediumBoldItalic,
		MonotypeHeiMedium,
		MonotypeHeiMediumBold,
		MonotypeHeiMediumItalic,
		MonotypeHeiMediumBoldItalic,
		MonotypeSungLight,
		MonotypeSungLightBold,
		MonotypeSungLightItalic,
		MonotypeSungLightBoldItalic,
		SinoTypeSongLight,
		SinoTypeSongLightBold,
		SinoTypeSongLightItalic,
		captionDisposed = 21
	}
}
