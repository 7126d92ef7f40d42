/*
 * Models a PDF link annotation by keeping two cached objects, a destination and an action, in step
 * with the /Dest and /A entries of the annotation dictionary. The internal constructor reads both
 * from an existing dictionary. The setters write back to the dictionary and clear the other entry,
 * so a link carries one or the other. Highlight style, border color and border width are not
 * cached; they are read from and written to /H, /C and /Border on every access.
 */
using System;

using Mivoza.Pdf.Actions;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Destinations;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// Represents a link annotation: an area of the page that goes to a destination or runs an
    /// action when clicked.
    /// </summary>
    public class PdfLinkAnnotation : PdfAnnotation
    {
        /// <summary>
        /// Mirrors /Dest; null when the link has no destination or was given an action.
        /// </summary>
        private PdfDestination destination;

        private PdfAction action;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfLinkAnnotation"/> class.
        /// </summary>
        public PdfLinkAnnotation()
            : base()
        {
            this.AnnotationDictionary[PdfNames.Subtype] = PdfNames.Link;
            this.annotationType = PdfAnnotationType.Link;
        }

        internal PdfLinkAnnotation(PdfCosDictionary dictionary)
            : base(dictionary)
        {
            this.annotationType = PdfAnnotationType.Link;

            // An array destination is told apart by its first element: a number builds a
            // PdfPageNumberDestination, and any other first element builds a
            // PdfPageDirectDestination. An empty array is ignored and leaves no destination.
            PdfCosArray destArray = dictionary[PdfNames.Dest] as PdfCosArray;
            if (destArray != null && destArray.Length > 0)
            {
                if (destArray[0] is PdfCosNumber)
                {
                    this.destination = new PdfPageNumberDestination(destArray);
                }
                else
                {
                    this.destination = new PdfPageDirectDestination(destArray);
                }
            }
            else if (dictionary[PdfNames.Dest] is PdfCosString || dictionary[PdfNames.Dest] is PdfCosName)
            {
                PdfNamedDestination named = new PdfNamedDestination();
                named.NameObject = dictionary[PdfNames.Dest];
                this.destination = named;
            }

            // Read independently of /Dest, so a dictionary holding both keeps both cached.
            PdfCosDictionary actionDictionary = dictionary[PdfNames.A] as PdfCosDictionary;
            if (actionDictionary != null)
            {
                this.action = PdfAction.CreateAction(actionDictionary);
            }
        }

        /// <summary>
        /// Gets or sets the destination of the link. Setting it removes the action.
        /// </summary>
        public PdfDestination Destination
        {
            get
            {
                return this.destination;
            }
            set
            {
                this.destination = value;
                // Clearing the destination leaves any action in place.
                if (value == null)
                {
                    this.AnnotationDictionary[PdfNames.Dest] = null;
                    return;
                }
                PdfNamedDestination named = value as PdfNamedDestination;
                // Named destinations are stored as their name object, others as their destination
                // array.
                this.AnnotationDictionary[PdfNames.Dest] = named != null ? named.NameObject : value.DestinationArray;
                // Dropping the action keeps the dictionary from carrying both /Dest and /A.
                this.action = null;
                this.AnnotationDictionary[PdfNames.A] = null;
            }
        }

        /// <summary>
        /// Gets or sets the action run by the link. Setting it removes the destination.
        /// </summary>
        public PdfAction Action
        {
            get
            {
                return this.action;
            }
            set
            {
                this.action = value;
                // Null removes /A only; a non-null action also removes the destination below.
                this.AnnotationDictionary[PdfNames.A] = value == null ? null : value.CosAction;
                if (value != null)
                {
                    this.destination = null;
                    this.AnnotationDictionary[PdfNames.Dest] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets how the link is highlighted when clicked (/H).
        /// </summary>
        public PdfLinkAnnotationHighlightStyle HighlightStyle
        {
            get
            {
                // A missing /H reads as /I, and any unrecognized name also falls through to
                // Invert.
                switch (this.AnnotationDictionary.GetStringValue(PdfNames.H, "/I"))
                {
                    case "/N":
                        return PdfLinkAnnotationHighlightStyle.None;
                    case "/O":
                        return PdfLinkAnnotationHighlightStyle.Outline;
                    case "/P":
                        return PdfLinkAnnotationHighlightStyle.Push;
                    default:
                        return PdfLinkAnnotationHighlightStyle.Invert;
                }
            }
            set
            {
                string name;
                switch (value)
                {
                    case PdfLinkAnnotationHighlightStyle.None:
                        name = "/N";
                        break;
                    case PdfLinkAnnotationHighlightStyle.Outline:
                        name = "/O";
                        break;
                    case PdfLinkAnnotationHighlightStyle.Push:
                        name = "/P";
                        break;
                    default:
                        name = "/I";
                        break;
                }
                // The chosen text is turned into a PdfCosName through the shared name lookup.
                this.AnnotationDictionary[PdfNames.H] = PdfNames.GetMatchingName(name);
            }
        }

        /// <summary>
        /// Gets or sets the border color (/C); null draws no border.
        /// </summary>
        public PdfRgbColor BorderColor
        {
            get
            {
                PdfCosArray c = this.AnnotationDictionary[PdfNames.C] as PdfCosArray;
                // Only three-component arrays count as RGB; a missing entry or any other length
                // returns null.
                if (c == null || c.Length != 3)
                {
                    return null;
                }
                // Components are scaled to 0..255 and rounded half up; 0.5 gives 127.5 + 0.5 =
                // 128.
                return new PdfRgbColor((byte)(255 * c.GetElementAsNumber(0) + 0.5), (byte)(255 * c.GetElementAsNumber(1) + 0.5), (byte)(255 * c.GetElementAsNumber(2) + 0.5));
            }
            set
            {
                this.AnnotationDictionary[PdfNames.C] = value == null ? null : new PdfCosArray(value.ComponentValues);
            }
        }

        /// <summary>
        /// Gets or sets the border width (/Border [0 0 width]); the default is 1.
        /// </summary>
        public double BorderWidth
        {
            get
            {
                PdfCosArray border = this.AnnotationDictionary[PdfNames.Border] as PdfCosArray;
                // Falls back to 1 when /Border is absent or has fewer than three elements.
                return border != null && border.Length >= 3 ? border.GetElementAsNumber(2) : 1;
            }
            set
            {
                // Zero is accepted; only negative widths throw.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("BorderWidth");
                }
                // Writes a fresh [0 0 width] array, replacing the whole previous /Border value.
                this.AnnotationDictionary[PdfNames.Border] = new PdfCosArray(new double[] { 0, 0, value });
            }
        }
    }
}
