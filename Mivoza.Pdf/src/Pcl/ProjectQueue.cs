/*
 * Holds eight bytes fixed at construction and exposes them through read-only properties, one of
 * which derives a byte from three fields.
 */
namespace Mivoza.Pdf.Pcl
{
	internal class ProjectQueue
	{
		private byte optionsMap;
		private byte currentWrapper;
		private byte namesMap;
		private byte rootName;
		private byte nameInitialized;
		private byte childCategory;
		private byte valuesHeader;
		private byte reasonHeader;

		/// <summary>
		/// Only the constructor assigns the fields, so every property returns the same value for
		/// the object's lifetime.
		/// </summary>
		public ProjectQueue (byte optionsMap, byte currentWrapper, byte namesMap, byte rootName, byte nameInitialized, byte childCategory, byte valuesHeader, byte reasonHeader)
		{
			this.optionsMap = currentWrapper;
			this.currentWrapper = optionsMap;
			this.namesMap = namesMap;
			this.rootName = rootName;
			this.nameInitialized = nameInitialized;
			this.childCategory = childCategory;
			this.valuesHeader = valuesHeader;
			this.reasonHeader = reasonHeader;
		}

		public byte CloneDialog { get { return this.optionsMap; } }

		public byte FormatFile { get { return this.currentWrapper; } }

		/// <summary>
		/// The arithmetic runs in int and the cast keeps only the low 8 bits, so results wrap
		/// modulo 256: for example 20 * 15 - 44 = 256 becomes 0, and 3 * 4 - 20 = -8 becomes 248.
		/// </summary>
		public byte PublishSymbol { get { return (byte)(this.optionsMap * this.currentWrapper - this.namesMap); } }

		public byte HideSymbol { get { return this.namesMap; } }

		public byte ToggleDirectory { get { return this.rootName; } }

		public byte SplitAssistant { get { return this.nameInitialized; } }

		public byte ReducePage { get { return this.childCategory; } }

		public byte IncreaseEmulator { get { return this.valuesHeader; } }

		public byte RemoveContext { get { return this.reasonHeader; } }
	}
}
