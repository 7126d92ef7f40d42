/*
 * Base type for PDF actions, each backed by a COS dictionary that property writes go to directly.
 * The constructor normalises the /Next entry so that a lone follow-up action dictionary becomes a
 * one-element array. It then wraps that array in a PdfActionCollection, which builds the child
 * actions through CreateAction. CreateAction picks the concrete subclass from the /S name and
 * returns null for a null dictionary or an unrecognised subtype.
 */
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Actions
{
	/// <summary>
	/// Represents PDF action.
	/// </summary>
	public abstract class PdfAction
	{
		/// <summary>
		/// Creates a new instance of <see cref="PdfAction"/> class.
		/// </summary>
		protected PdfAction()
			: this(new PdfCosDictionary())
		{
		}

		/// <summary>
		/// Creates a new instance of <see cref="PdfAction"/> class.
		/// </summary>
		/// <param name="cosAction">A COS dictionary detailing the action.</param>
		protected PdfAction(PdfCosDictionary cosAction)
		{
			this.cosDictionary = cosAction;
            // /Next may hold either an array of actions or a single action dictionary, so the
            // array form is tried first.
            PdfCosArray nextArray = cosAction[PdfNames.Next] as PdfCosArray;
            if (nextArray == null)
            {
                PdfCosDictionary nextDict = cosAction[PdfNames.Next] as PdfCosDictionary;
                if (nextDict != null)
                {
                    // Rewriting the single dictionary as an array inside the COS dictionary means
                    // later edits made through Actions land in this dictionary's /Next entry.
                    nextArray = new PdfCosArray();
                    nextArray.Add(nextDict);
                    cosAction[PdfNames.Next] = nextArray;
                }
            }
            // With no usable /Next entry, Actions stays null rather than becoming an empty
            // collection.
            if (nextArray != null)
            {
                actions = new PdfActionCollection(nextArray);
            }
		}

		/// <summary>
		/// Gets a COS dictionary detailing the action.
		/// </summary>
		public PdfCosDictionary CosAction
		{
			get { return this.cosDictionary; }
		}

		/// <summary>
		/// Gets or sets action collection.
		/// </summary>
		public PdfActionCollection Actions {
			get { return actions; }
            set 
            {
                actions = value;
                if (value != null)
                {
                    // The collection's own array is stored, so later Add or Remove calls on that
                    // collection also change /Next.
                    cosDictionary[PdfNames.Next] = value.CosArray;
                }
                else
                {
                    // Clearing the collection reference also clears /Next in the dictionary.
                    cosDictionary[PdfNames.Next] = null;
                }
            }
		}

        /// <summary>
        /// Creates new instance of <see cref="PdfAction"/> class.
        /// </summary>
        /// <param name="cosAction">COS dictionary detailing the action.</param>
        /// <returns>Instance of <see cref="PdfAction"/> class.</returns>
        public static PdfAction CreateAction(PdfCosDictionary cosAction)
        {
            PdfAction action = null;
            if (cosAction != null)
            {
                // The subtype is compared as a name string with its leading slash, for example
                // "/GoTo". A missing /S yields "" and matches no branch.
                string subType = cosAction.GetStringValue("/S", "");
                if (subType == "/GoTo")
                {
                    action = new PdfGoToAction(cosAction);
                }
                else if (subType == "/GoToR")
                {
                    action = new PdfRemoteGoToAction(cosAction);
                }
                else if (subType == "/Launch")
                {
                    action = new PdfLaunchAction(cosAction);
                }
                else if (subType == "/URI")
                {
                    action = new PdfUriAction(cosAction);
                }
                else if (subType == "/JavaScript")
                {
                    action = new PdfJavaScriptAction(cosAction);
                }
                else if (subType == "/SubmitForm")
                {
                    action = new PdfSubmitFormAction(cosAction);
                }
                else if (subType == "/ResetForm")
                {
                    action = new PdfResetFormAction(cosAction);
                }
                else if (subType == "/Hide")
                {
                    action = new PdfHideAction(cosAction);
                }
                else if (subType == "/Named")
                {
                    action = new PdfNamedAction(cosAction);
                }
                else if (subType == "/GoTo3DView")
                {
                    action = new PdfGoTo3DViewAction(cosAction);
                }
            }
            // Null here means either no dictionary or an /S value not listed above, such as
            // /Rendition. PdfActionCollection keeps such a null as an item.
            return action;
        }

        private readonly PdfCosDictionary cosDictionary;

		PdfActionCollection actions;
	}
}
