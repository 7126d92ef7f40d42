/*
 * Holds only int constants, so the struct carries no instance state and each const value is
 * compiled into the code that reads it. Several values repeat: valuesHeader, syncObjectEnabled and
 * currentVersion are all 0, and currentName and captionPosition are both 1, so a switch over these
 * constants cannot list two equal ones. The large values are all distinct from one another.
 */
namespace Mivoza.Pdf.Pcl
{
	internal struct PartitionConverter
	{
		internal const int optionsMap = 1651532643;
		internal const int currentWrapper = 1919251299;
		internal const int namesMap = 1667523942;
		internal const int rootName = 1668246642;
		internal const int nameInitialized = 1668112752;
		internal const int childCategory = 1785737827;
		internal const int valuesHeader = 0;
		internal const int reasonHeader = 17;
		internal const int rootOptions = 16;
		internal const int currentName = 1;
		internal const int syncObjectEnabled = 0;
		internal const int versionToken = 1919251300;
		internal const int log = 1718909296;
		internal const int captionHeader = 1785737760;
		internal const int dataCollection = 1768449138;
		internal const int logLength = 7;
		internal const int currentVersion = 0;
		internal const int captionPosition = 1;
		internal const int nextNames = 256;
		internal const int containerHeader = 1685074537;
		internal const int generatorInstance = 1785737832;
		internal const int timerID = 1783636000;
		internal const int outputHeader = 1885564018;
		internal const int idID = 1920099697;
		internal const int childSyncObject = 1919251232;
		internal const int previousUri = 1970433056;
		internal const int lastName = 1970628964;
		internal const int versionCache = 1969843814;
		internal const int nextKeywords = 1969451892;
		internal const int lineCollection = 2020437024;
	}
}
