using System;
using Mivoza.Pdf.Actions;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Pcl;
using Mivoza.Pdf.Annotations;

namespace Mivoza.Pdf.Pcl
{
    /// <summary>
    /// Represents a rendition action.
    /// </summary>
    internal class RenditionAction : PdfAction
    {
        protected MediaRendition rendition;

        /// <summary>
        /// Class constructor.
        /// </summary>
        internal RenditionAction()
            : this(new PdfCosDictionaryContainer())

        {
            CosAction[PdfNames.Type] = PdfNames.Action;
            CosAction[PdfNames.S] = PdfNames.Rendition;

            // Setting Rendition also writes /R.
            Rendition = new MediaRendition();
            Operation = 0;
            // Clears /Next, which the base constructor leaves untouched for a new dictionary.
            CosAction[PdfNames.Next] = null;
        }

        internal RenditionAction(PdfCosDictionary cosAction)
            : base(cosAction)
        {
           // Rendition stays null when /R is missing or is not this container type.
           PdfCosDictionaryContainer renditionDictionary = cosAction[PdfNames.R] as PdfCosDictionaryContainer;
            if (renditionDictionary != null)
            {
                rendition = new MediaRendition(renditionDictionary);
            }
        }

        /// <summary>
        /// Gets or sets the rendition.
        /// </summary>
        internal MediaRendition Rendition
        {
            get { return this.rendition; }
            set
            {
                this.rendition = value;
                if (rendition != null)
                { CosAction[PdfNames.R] = rendition.CosContainer; }
                else
                {
                    CosAction[PdfNames.R] = null;
                }
            }

        }

        /// <summary>
        /// Sets the screen annotation.
        /// </summary>
        internal PdfScreenAnnotation ScreenAnnotation
        {
            set
            {
                // A null value would throw here, because AnnotationDictionary is read without a check.
                CosAction[PdfNames.AN] = value.AnnotationDictionary;
            }
        }

        /// <summary>
        /// Gets or sets the operation to perform when the action is triggered. Default value: 0
        /// </summary>
        internal int Operation
        {
            get
            {
                return this.CosAction.GetIntValue("/OP", 0);
            }
            set
            {
                this.CosAction[PdfNames.OP] = new PdfCosNumber(value);
            }
        }

    }
}
