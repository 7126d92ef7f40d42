namespace Mivoza.Pdf.Pcl
{
	/// <summary>
	/// Values are explicit and not ascending (0x1000 precedes 0x100), so member order carries no
	/// meaning.
	/// </summary>
	internal enum AssemblyDesigner : int
	{
		optionsMap = 0x00000009,
		currentWrapper = 0x0000000C,
		namesMap = 0x00001000,
		rootName = 0x00000100,
		nameInitialized = 0x00000101,
		childCategory = 0x00000102,
		valuesHeader = 0x00001001,
	}

	/// <summary>
	/// Values are explicit and sparse, with gaps such as 0x10B to 0x10C, and keywordsCache lies far
	/// beyond the rest. Members cannot be renumbered, and a new member needs its own explicit
	/// value.
	/// </summary>
	internal enum TiffTag : int
	{
		optionsMap = 0x000000FE,
		currentWrapper = 0x000000FF,
		namesMap = 0x00000100,
		rootName = 0x00000101,
		nameInitialized = 0x00000102,
		childCategory = 0x00000103,
		valuesHeader = 0x00000106,
		reasonHeader = 0x00000107,
		rootOptions = 0x00000108,
		currentName = 0x00000109,
		syncObjectEnabled = 0x0000010A,
		versionToken = 0x0000010D,
		log = 0x0000010E,
		captionHeader = 0x0000010F,
		dataCollection = 0x00000110,
		logLength = 0x00000111,
		currentVersion = 0x00000112,
		captionPosition = 0x00000115,
		nextNames = 0x00000116,
		containerHeader = 0x00000117,
		generatorInstance = 0x00000118,
		timerID = 0x00000119,
		outputHeader = 0x0000011A,
		idID = 0x0000011B,
		childSyncObject = 0x0000011C,
		previousUri = 0x0000011D,
		lastName = 0x0000011E,
		versionCache = 0x0000011F,
		nextKeywords = 0x00000120,
		lineCollection = 0x00000121,
		childContainer = 0x00000122,
		captionDisposed = 0x00000123,
		categoryID = 0x00000124,
		cancelCollection = 0x00000125,
		categoryPosition = 0x00000128,
		parentSession = 0x00000129,
		idInstance = 0x0000012D,
		parentCancel = 0x00000131,
		uriEnabled = 0x00000132,
		outputCount = 0x0000013B,
		lockPosition = 0x0000013C,
		childCancel = 0x0000013D,
		generatorList = 0x0000013E,
		categoryHeader = 0x0000013F,
		sessionCount = 0x00000140,
		activeMessage = 0x00000141,
		nextOptions = 0x00000142,
		outputPosition = 0x00000143,
		logList = 0x00000144,
		variableEnabled = 0x00000145,
		cancelMap = 0x0000014C,
		urlID = 0x0000014D,
		currentLog = 0x0000014E,
		addressHandle = 0x00000150,
		activeOptions = 0x00000151,
		childUserData = 0x00000152,
		currentOptions = 0x00000153,
		wrapperCount = 0x00000154,
		namePosition = 0x00000155,
		idAvailable = 0x00000156,
		firstQuery = 0x00000200,
		managerEnabled = 0x00000201,
		colorToken = 0x00000202,
		node = 0x00000203,
		queryPosition = 0x00000205,
		userDataID = 0x00000206,
		lockID = 0x00000207,
		firstData = 0x00000208,
		nextMessage = 0x00000209,
		optionsEnabled = 0x00000211,
		queryLength = 0x00000212,
		messageHeader = 0x00000213,
		activeHandler = 0x00000214,
		keywordsCache = 0x00008298,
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
