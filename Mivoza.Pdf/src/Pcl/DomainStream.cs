/*
 * Internal interface with two read-only int properties, parameterless methods returning byte,
 * short, int, long or double, and void methods taking int, long, double, byte, or a byte array
 * with two ints.
 */
namespace Mivoza.Pdf.Pcl
{
	internal interface DomainStream
	{
		int FormatFile { get; }
		int PublishSymbol { get; }
		byte HideSymbol();
		byte ToggleDirectory();
		short SplitAssistant();
		int ReducePage();
		int IncreaseEmulator();
		long RemoveContext();
		long AllocateConfig();
		double ProcessPciture();
		double CloseQueue();
		int AllocateContext(int optionsMap);
		void ResolveActivator(int optionsMap);
		void GeneratePartition(int optionsMap);
		void InsertBitmap(int optionsMap);
		void DisposeActivity(long optionsMap);
		void UnregisterBuilder(double optionsMap);
		void ToggleEditor(double optionsMap);
		int CleanToolbar();
		void UpdateActivity(int optionsMap);
		void ConnectDrive();
		void DisableAction();
		byte CleanWindow();
		void GenerateReference(byte[] optionsMap, int currentWrapper, int namesMap);
		void PrintSolution(byte optionsMap);
	}
}
