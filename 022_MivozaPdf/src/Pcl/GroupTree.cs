namespace Mivoza.Pdf.Pcl
{
	/// <summary>
	/// Numbering starts at 2, so default(GroupTree), which is 0, is no member.
	/// </summary>
	internal enum GroupTree : int
	{
		optionsMap = 2,
		currentWrapper = 3,
		namesMap = 4,
		rootName = 5,
	}
}
