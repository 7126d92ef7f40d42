/*
 * Internal interface of six read-only int properties and of methods that mostly take int
 * arguments; ClientContext extends it.
 */
namespace Mivoza.Pdf.Pcl
{
	internal interface Aspect
	{
		int SplitIcon { get; }
		int ViewToolbox { get; }
		int LoadMethod { get; }
		int AddMemory { get; }
		int UpdateProcess { get; }
		int EditConfig { get; }
		int ViewOutline(int optionsMap, int currentWrapper, int namesMap);
		int SearchFile(int optionsMap);
		int FreeTemplate(int optionsMap, int currentWrapper, int namesMap);
		int UnregisterPartition(int optionsMap, int currentWrapper);
		int CheckToolbar(int optionsMap, int currentWrapper);
		int ClearIcon(int optionsMap, int currentWrapper);
		int FormatIcon(int optionsMap);
		int ShowView(int optionsMap);
		int ChangeResource(int optionsMap);
		int BuildPath(int optionsMap);
		int ProcessQueue(int optionsMap);
		int ConnectNetwork(int optionsMap);
		int EditAspect(int optionsMap);
		int SaveTreeNode(int optionsMap, int currentWrapper);
		void FindToolbox(int optionsMap, int currentWrapper);
		void CopyEmulator();
		IconToken DisconnectMenuItem(IconToken optionsMap);
		IconToken PrintDeployment(IconToken optionsMap);
		/// <summary>
		/// Returns a ToolbarService; ClientContext redeclares this method with the same signature.
		/// </summary>
		ToolbarService AttachPackage(int optionsMap, int currentWrapper);
		/// <summary>
		/// Parameterless overload of DisconnectMenuItem returning int, next to the IconToken form
		/// above; both must be implemented.
		/// </summary>
		int DisconnectMenuItem();
	}
}
