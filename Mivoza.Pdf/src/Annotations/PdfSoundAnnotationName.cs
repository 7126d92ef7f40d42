namespace Mivoza.Pdf.Annotations
{
	/// <summary>
	/// Represents the sound annotation names.
	/// </summary>
	public class PdfSoundAnnotationName
	{
		/// <summary>
		/// Represents the speaker sound annotation name.
		/// </summary>
		public const string Speaker = "Speaker";

		/// <summary>
		/// Represents the microphone sound annotation name.
		/// </summary>
		public const string Microphone = "Microphone";

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfSoundAnnotationName"/> class.
		/// </summary>
		public PdfSoundAnnotationName()
		{
		}

	    	/// <summary>
	    	/// Case-sensitive match against the two predefined names only.
	    	/// </summary>
	    	internal static bool IsPredefinedName(string name)
		{
			return (name == Speaker) ||
				(name == Microphone);
		}	
	}	
}
