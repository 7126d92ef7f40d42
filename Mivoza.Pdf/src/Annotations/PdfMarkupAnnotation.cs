using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Annotations
{
	public class PdfMarkupAnnotation : PdfAnnotation
	{
		private PdfAnnotation versionToken;

		protected PdfMarkupAnnotation()
		{
			// A new markup annotation records its creation time and uses its runtime type name as
			// the default subject.
			base.ProcessCondition[PdfNames.CreationDate] = new PdfCosString(Pcl.PdfValueConverter.ToPdfDate(DateTime.Now));
			this.Subject = base.GetType().Name;
		}

		internal PdfMarkupAnnotation(PdfCosDictionary optionsMap)
			: base(optionsMap)
		{
		}

		public virtual double Opacity
		{
			get
			{
				// A missing /CA means fully opaque, and stored values are clamped to the range 0
				// to 1.
				double wordpos = base.ProcessCondition.CleanMenuItem("/CA", 1.0);

				if (wordpos > 1.0)
				{
					wordpos = 1.0;
				}

				if (wordpos < 0.0)
				{
					wordpos = 0.0;
				}

				return wordpos;
			}

			set
			{
				// Only a change rewrites /CA and rebuilds the appearance stream.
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

					base.ProcessCondition[PdfNames.CA] = new PdfCosNumber(value);
					this.GenerateClient();
				}
			}
		}

		public string Author
		{
			get
			{
				return base.ProcessCondition.GenerateStore("/T", "");
			}

			set
			{
				if (value != this.Author)
				{
					base.ProcessCondition[PdfNames.T] = new PdfCosString(value);
				}
			}
		}

		public string Subject
		{
			get
			{
				return base.ProcessCondition.GenerateStore("/Subj", "");
			}

			set
			{
				if (value != this.Subject)
				{
					base.ProcessCondition[PdfNames.Subj] = new PdfCosString(value);
				}
			}
		}

		public PdfAnnotation InReplyTo
		{
			get
			{
				return this.versionToken;
			}

			set
			{
				// Setting null removes both /IRT and /RT. A reply is hidden, gets reply type /R
				// unless one is set and takes the parent's /Rect when it has none.
				if (value != InReplyTo)
				{
					this.versionToken = value;
					if (this.versionToken == null)
					{
						base.ProcessCondition[PdfNames.IRT] = null;
						base.ProcessCondition[PdfNames.RT] = null;
						return;
					}

					base.ProcessCondition[PdfNames.IRT] = value.ProcessCondition;
					base.Hidden = true;

					if (base.ProcessCondition[PdfNames.RT] == null)
					{
						base.ProcessCondition[PdfNames.RT] = PdfNames.R;
					}

					if (base.ProcessCondition[PdfNames.Rect] == null)
					{
						base.ProcessCondition[PdfNames.Rect] = this.versionToken.ProcessCondition[PdfNames.Rect];
					}
				}
			}
		}
	}
}
