namespace Mivoza.Pdf.Pcl
{
	/// <summary>
	/// captionDisposed is set to 21, which is also timerID's value. A switch cannot list both, and
	/// ToString may return either name.
	/// </summary>
	internal enum PclFontId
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
		idID,
		childSyncObject,
		previousUri,
		lastName,
		versionCache,
		nextKeywords,
		lineCollection,
		childContainer,
		captionDisposed = 21
	}
}
