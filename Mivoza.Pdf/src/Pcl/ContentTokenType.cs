namespace Mivoza.Pdf.Pcl
{
	/// <summary>
	/// Values run 0 to 23 in the same order and names as the first 24 members of PclFontId, so
	/// casting between the two keeps the names lined up.
	/// </summary>
	internal enum ContentTokenType
	{
		optionsMap,
		currentWrapper,
		namesMap,
		rootName,
		nameInitialized,
		childCategory,
		valuesHeader,
		reasonHeader,
		rootOptions,
		currentName,
		syncObjectEnabled,
		versionToken,
		log,
		captionHeader,
		dataCollection,
		logLength,
		currentVersion,
		captionPosition,
		nextNames,
		containerHeader,
		generatorInstance,
		timerID,
		outputHeader,
		idID
	}
}
