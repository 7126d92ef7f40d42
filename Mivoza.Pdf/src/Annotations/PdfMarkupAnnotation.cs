/*
 * Adds the markup fields shared by annotation types: opacity, author, subject and reply threading.
 * All of them are stored in the annotation dictionary. A change to opacity calls the subclass's
 * BuildNormalAppearance so the drawing follows the new value.
 */
using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Annotations
{
	public class PdfMarkupAnnotation : PdfAnnotation
	{
		private PdfAnnotation inReplyTo;

		protected PdfMarkupAnnotation()
		{
			base.AnnotationDictionary[PdfNames.CreationDate] = new PdfCosString(Pcl.PdfValueConverter.ToPdfDate(DateTime.Now));
			// GetType returns the runtime type, so a new PdfCircleAnnotation gets the subject
			// "PdfCircleAnnotation".
			this.Subject = base.GetType().Name;
		}

		internal PdfMarkupAnnotation(PdfCosDictionary dictionary)
			: base(dictionary)
		{
		}

		public virtual double Opacity
		{
			get
			{
				// Stored values outside 0..1 are clamped when read.
				double opacity = base.AnnotationDictionary.GetNumberValue("/CA", 1.0);

				if (opacity > 1.0)
				{
					opacity = 1.0;
				}

				if (opacity < 0.0)
				{
					opacity = 0.0;
				}

				return opacity;
			}

			set
			{
				// The comparison happens before clamping. Setting 1.5 when the opacity is already
				// 1 therefore writes nothing and does not rebuild.
				if (this.Opacity != value)
				{
					if (value > 1.0)
					{
						value = 1.0;
					}

					if (value < 0.0)
					{
						value = 0.0;
					}

					base.AnnotationDictionary[PdfNames.CA] = new PdfCosNumber(value);
					this.BuildNormalAppearance();
				}
			}
		}

		public string Author
		{
			get
			{
				return base.AnnotationDictionary.GetStringValue("/T", "");
			}

			set
			{
				if (value != this.Author)
				{
					base.AnnotationDictionary[PdfNames.T] = new PdfCosString(value);
				}
			}
		}

		public string Subject
		{
			get
			{
				return base.AnnotationDictionary.GetStringValue("/Subj", "");
			}

			set
			{
				if (value != this.Subject)
				{
					base.AnnotationDictionary[PdfNames.Subj] = new PdfCosString(value);
				}
			}
		}

		public PdfAnnotation InReplyTo
		{
			get
			{
				return this.inReplyTo;
			}

			set
			{
				if (value != InReplyTo)
				{
					this.inReplyTo = value;
					if (this.inReplyTo == null)
					{
						// Clearing the reply removes /IRT and /RT but leaves the Hidden flag as it
						// is.
						base.AnnotationDictionary[PdfNames.IRT] = null;
						base.AnnotationDictionary[PdfNames.RT] = null;
						return;
					}

					base.AnnotationDictionary[PdfNames.IRT] = value.AnnotationDictionary;
					// A reply is hidden. /RT defaults to /R, and a reply without its own rectangle
					// borrows the rectangle of the annotation it answers.
					base.Hidden = true;

					if (base.AnnotationDictionary[PdfNames.RT] == null)
					{
						base.AnnotationDictionary[PdfNames.RT] = PdfNames.R;
					}

					if (base.AnnotationDictionary[PdfNames.Rect] == null)
					{
						base.AnnotationDictionary[PdfNames.Rect] = this.inReplyTo.AnnotationDictionary[PdfNames.Rect];
					}
				}
			}
		}
	}
}
