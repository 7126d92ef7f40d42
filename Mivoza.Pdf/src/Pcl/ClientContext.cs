/*
 * Extends Aspect with two int properties and two methods returning ActivityStack.
 */
namespace Mivoza.Pdf.Pcl
{
	internal interface ClientContext : Aspect
	{
		int DisconnectAspect { get; }
		/// <summary>
		/// Same signature as in Aspect; one implicit implementation satisfies both declarations.
		/// </summary>
		ToolbarService AttachPackage(int optionsMap, int currentWrapper);
		int CheckStream { get; }
		ActivityStack DisconnectReference(int optionsMap, int currentWrapper, int namesMap, ToolbarService rootName, ActivityStack nameInitialized);
		ActivityStack RegisterGroup(int optionsMap, int currentWrapper, int namesMap, ToolbarService rootName, ActivityStack nameInitialized);
	}
}
