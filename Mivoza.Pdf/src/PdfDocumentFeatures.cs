/*
 * Holds ten on/off flags, each stored in a private field behind a plain get/set property with no
 * checks or side effects. The public constructor gives a default set with only pages enabled. The
 * internal constructor switches every flag on or off together. Threads and structure are internal
 * properties, so only code in the same assembly can read or change them.
 */
namespace Mivoza.Pdf
{
	/// <summary>
	/// documentation
	/// </summary>
	public class PdfDocumentFeatures
	{
		/// <summary>
		/// Each field backs exactly one property; bool fields start as false, so any flag a
		/// constructor leaves unset reads false.
		/// </summary>
		private bool _enablePages;
		private bool _enablePageGraphics;
		private bool _enablePageAnnotations;
		private bool _enableDocumentOutline;
		private bool _enableDocumentFormFields;
		private bool _enableDocumentJavaScriptFragments;
		private bool _enableDocumentFileAttachments;
		private bool _enableDocumentNamedDestinations;
		private bool _enableDocumentThreads;
		private bool _enableDocumentStructure;

		/// <summary>
		/// documentation
		/// </summary>
		public PdfDocumentFeatures()
		{
			// Threads and structure are set to false, which matches their default, so after this
			// constructor EnablePages is the only flag that reads true.
			EnableDocumentThreads = false;
			EnableDocumentStructure = false;
			EnablePages = true;
		}
        
		/// <summary>
		/// Every one of the ten flags is set to mode: passing true turns all of them on, and
		/// passing false turns all of them off, including EnablePages, which the public constructor
		/// leaves on.
		/// </summary>
		internal PdfDocumentFeatures(bool mode)
		{
			EnableDocumentFileAttachments = mode;
			EnableDocumentFormFields = mode;
			EnableDocumentJavaScriptFragments = mode;
			EnableDocumentNamedDestinations = mode;
			EnableDocumentOutline = mode;
			EnableDocumentStructure = mode;
			EnableDocumentThreads = mode;
			EnablePageAnnotations = mode;
			EnablePageGraphics = mode;
			EnablePages = mode;
		}

		/// <summary>
		/// documentation
		/// </summary>
		public bool EnablePages 
		{ 
			get {return _enablePages;}
			set {_enablePages = value;}
		}

		/// <summary>
		/// documentation
		/// </summary>
		public bool EnablePageGraphics
		{
			get {return _enablePageGraphics;}
			set {_enablePageGraphics = value;}
		}

		/// <summary>
		/// documentation
		/// </summary>
		public bool EnablePageAnnotations 
		{ 
			get {return _enablePageAnnotations;}
			set {_enablePageAnnotations = value;}
		}

		/// <summary>
		/// documentation
		/// </summary>
		public bool EnableDocumentOutline 
		{ 
			get {return _enableDocumentOutline;}
			set {_enableDocumentOutline = value;}
		}

		/// <summary>
		/// documentation
		/// </summary>
		public bool EnableDocumentFormFields 
		{ 
			get {return _enableDocumentFormFields;}
			set {_enableDocumentFormFields = value;}
		}

		/// <summary>
		/// documentation
		/// </summary>
		public bool EnableDocumentJavaScriptFragments 
		{ 
			get {return _enableDocumentJavaScriptFragments;}
			set {_enableDocumentJavaScriptFragments = value;}
		}

		/// <summary>
		/// documentation
		/// </summary>
		public bool EnableDocumentFileAttachments 
		{ 
			get {return _enableDocumentFileAttachments;}
			set {_enableDocumentFileAttachments = value;}
		}

		/// <summary>
		/// documentation
		/// </summary>
		public bool EnableDocumentNamedDestinations 
		{ 
			get {return _enableDocumentNamedDestinations;}
			set {_enableDocumentNamedDestinations = value;}
		}

		/// <summary>
		/// EnableDocumentThreads and EnableDocumentStructure are set independently, and the constructor with a mode
		/// argument can make both true at once.
		/// </summary>
		internal bool EnableDocumentThreads
		{
			get {return _enableDocumentThreads;}
			set {_enableDocumentThreads = value;}
		}

		/// <summary>
		/// Outside the assembly this flag keeps whatever value a constructor gave it, so an
		/// instance from the public constructor keeps it false.
		/// </summary>
		internal bool EnableDocumentStructure
		{
			get {return _enableDocumentStructure;}
			set {_enableDocumentStructure = value;}
		}

	}
}
