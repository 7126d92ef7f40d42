namespace Mivoza.Pdf.Annotations
{
	/// <summary>
	/// Provides a set of predefined Rubber Stamp Annotation names.
	/// </summary>
	public class PdfRubberStampAnnotationName
	{
		/// <summary>
		/// The annotation named "Approved"
		/// </summary>
		public const string Approved = "Approved";

		/// <summary>
		/// The annotation named "AsIs"
		/// </summary>
		public const string AsIs = "AsIs";

		/// <summary>
		/// The annotation named "Confidential"
		/// </summary>
		public const string Confidential = "Confidential";

		/// <summary>
		/// The annotation named "Departmental"
		/// </summary>
		public const string Departmental = "Departmental";

		/// <summary>
		/// The annotation named "Draft"
		/// </summary>
		public const string Draft = "Draft";

		/// <summary>
		/// The annotation named "Experimental"
		/// </summary>
		public const string Experimental = "Experimental";

		/// <summary>
		/// The annotation named "Expired"
		/// </summary>
		public const string Expired = "Expired";

		/// <summary>
		/// The annotation named "Final"
		/// </summary>
		public const string Final = "Final";

		/// <summary>
		/// The annotation named "ForComment"
		/// </summary>
		public const string ForComment = "ForComment";

		/// <summary>
		/// The annotation named "ForPublicRelease"
		/// </summary>
		public const string ForPublicRelease = "ForPublicRelease";

		/// <summary>
		/// The annotation named "NotApproved"
		/// </summary>
		public const string NotApproved = "NotApproved";

		/// <summary>
		/// The annotation named "NotForPublicRelease"
		/// </summary>
		public const string NotForPublicRelease = "NotForPublicRelease";

		/// <summary>
		/// The annotation named "Sold"
		/// </summary>
		public const string Sold = "Sold";

		/// <summary>
		/// The annotation named "TopSecret"
		/// </summary>
		public const string TopSecret = "TopSecret";

		/// <summary>
		/// The private constructor stops instances being made; the class only holds name constants.
		/// </summary>
		private PdfRubberStampAnnotationName()
		{
		}

		/// <summary>
		/// Names match exactly and case-sensitively, so "draft" is treated as a custom name.
		/// </summary>
		internal static bool IsPredefinedName(string name)
		{
			// This must list the same names as the constants above, since a name it leaves out is
			// handled as custom and gets no drawn appearance.
			return name == Approved || name == AsIs || name == Confidential || name == Departmental || name == Draft || name == Experimental || name == Expired || name == Final || name == ForComment || name == ForPublicRelease || name == NotApproved || name == NotForPublicRelease || name == Sold || name == TopSecret;
		}
	}
}
