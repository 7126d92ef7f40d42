/*
 * Internal interface of twelve read-only int properties and of methods that mostly take and return
 * ints, with a few taking or returning IconToken or ActivityStack values.
 */
namespace Mivoza.Pdf.Pcl
{
	internal interface ActivatorQueue
	{
		int ProcessCondition { get; }
		int UnregisterSolution { get; }
		int PrintPage { get; }
		int FindClient { get; }
		int AddAction { get; }
		int DisposeTreeNode { get; }
		int ExtractTemplate { get; }
		int ViewVector { get; }
		int RemoveSelection { get; }
		int PrintComponent { get; }
		int DisconnectDockingPane { get; }
		int GenerateDrive { get; }
		int ShowSelection(int optionsMap);
		int JoinDatabase(int optionsMap);
		int ResolveEmulator(int optionsMap, int currentWrapper);
		int SplitResource(int optionsMap, int currentWrapper);
		int SplitDevice(int optionsMap);
		int SaveTextFile(int optionsMap);
		int CheckCondition(int optionsMap);
		void DisconnectCondition(int optionsMap, int currentWrapper);
		void NavigateContext();
		int ShowOptions(int optionsMap);
		int GenerateOutline(int optionsMap);
		/// <summary>
		/// FreeToolbar is overloaded: this form maps an IconToken to an IconToken, the next one
		/// takes nothing and returns an int, and an implementer must provide both.
		/// </summary>
		IconToken FreeToolbar(IconToken optionsMap);
		int FreeToolbar();
		int JoinActivator(int optionsMap);
		ActivityStack ListServer(ActivityStack optionsMap, int currentWrapper);
		ActivityStack NavigateSolution(ActivityStack optionsMap, int currentWrapper);
		IconToken SaveDisk(IconToken optionsMap);
	}
}
