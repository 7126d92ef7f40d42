/*
 * Internal struct holding only const fields, so callers use it through its type name and an
 * instance carries no data; every negative value is typed short, and the int constants are zero or
 * positive.
 */
namespace Mivoza.Pdf.Pcl
{
	internal struct ContextAttribute
	{
		/// <summary>
		/// Constants are substituted at each use when compiled, so a changed value reaches only
		/// code rebuilt against it.
		/// </summary>
		internal const short optionsMap = -173;
		internal const short currentWrapper = -174;
		internal const short namesMap = -156;
		internal const short rootName = -157;
		internal const short nameInitialized = -39;
		internal const short childCategory = -110;
		/// <summary>
		/// valuesHeader and reasonHeader both equal 2 but differ in type, short versus int.
		/// </summary>
		internal const short valuesHeader = 2;
		internal const int reasonHeader = 2;
		internal const int rootOptions = 1;
		internal const int currentName = 38;
		/// <summary>
		/// syncObjectEnabled, versionToken and captionPosition all equal 0xFFFF = 65535, above the
		/// short maximum of 32767, which is why they are int.
		/// </summary>
		internal const int syncObjectEnabled = 0xFFFF;
		internal const int versionToken = 0xFFFF;
		internal const short log = -169;
		internal const short captionHeader = -168;
		internal const short dataCollection = -161;
		internal const short logLength = -160;
		internal const short currentVersion = -159;
		internal const int captionPosition = 0xFFFF;
		internal const short nextNames = -163;
		internal const short containerHeader = -164;
		internal const short generatorInstance = 1;
		internal const short timerID = -162;
		internal const int outputHeader = 0;
		internal const int idID = 1;
		internal const int childSyncObject = 2;
		internal const int previousUri = 8;
		internal const int lastName = 1;
		internal const int versionCache = 4;
		internal const int nextKeywords = 2;
		internal const int lineCollection = 16;
		internal const short childContainer = -175;
		internal const short captionDisposed = -177;
		internal const short categoryID = -109;
		internal const short cancelCollection = -111;
		internal const short categoryPosition = 6;
		internal const short parentSession = -112;
		internal const int idInstance = 31;
		internal const int parentCancel = 3;
		internal const int uriEnabled = 7;
		internal const int outputCount = 5;
		internal const int lockPosition = 0;
		internal const int childCancel = 1;
		internal const int generatorList = 2;
		internal const int categoryHeader = 0;
		internal const int sessionCount = 7;
		internal const short activeMessage = -171;
	}
}
