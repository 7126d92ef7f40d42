/*
 * Wraps a Screen annotation that carries a movie through a rendition action in /A, with an
 * optional placeholder form stored as the icon /I inside /MK. The movie properties all read and
 * write through the chain held by movieAction; when a loaded dictionary has no /A, the getters
 * return defaults and the setters silently do nothing. A loaded appearance marks the annotation as
 * non-standard, so BuildNormalAppearance only refits that appearance's matrix. Setting Placeholder
 * switches back to a standard appearance drawn from the placeholder.
 */
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Annotations
{
	/// <summary>
	/// Represents a "Screen" PDF annotation.
	/// </summary>
	public class PdfScreenAnnotation : PdfAnnotation
	{
		/// <summary>
		/// Null only for loaded annotations whose /A entry is not a dictionary.
		/// </summary>
		private RenditionAction movieAction;
		private PdfFormXObject placeholder;

		/// <summary>
		/// Initializes a new instance of the PdfScreenAnnotation class.
		/// </summary>
		public PdfScreenAnnotation()
		{
			AnnotationDictionary[PdfNames.Subtype] = PdfNames.Screen;
			annotationType = PdfAnnotationType.Screen;
			// Every link down to the embedded file stream is created, because the movie properties
			// dereference the chain without further null checks.
			movieAction = new RenditionAction();
			movieAction.ScreenAnnotation = this;

			movieAction.Rendition = new MediaRendition();
			movieAction.Rendition.MediaClip = new MediaClipData();
			movieAction.Rendition.MediaClip.File = new FileSpecification();
			movieAction.Rendition.MediaClip.File.FileAttachment = new EmbeddedFileDictionary();
			movieAction.Rendition.MediaClip.File.FileAttachment.EmbeddedFile = new EmbeddedFileStream();
			// The action's own dictionary is placed in /A, so later edits through movieAction
			// reach the annotation.
			AnnotationDictionary[PdfNames.A] = movieAction.CosAction;
		}

		internal PdfScreenAnnotation(PdfCosDictionary dictionary) : base(dictionary)
		{
			var actionDictionary = dictionary[PdfNames.A] as PdfCosDictionary;

			if (actionDictionary != null)
			{
				movieAction = new RenditionAction(actionDictionary);
				movieAction.ScreenAnnotation = this;
			}

			var appearanceCharacteristics = dictionary[PdfNames.MK] as PdfCosDictionary;

			if (appearanceCharacteristics != null)
			{
				// Only an icon stored as a stream becomes the placeholder; any other /I value is
				// ignored.
				if (appearanceCharacteristics[PdfNames.I] is PdfCosStream iconStream)
				{
					placeholder = new PdfFormXObject(iconStream);
				}
			}

			// A loaded appearance is kept as custom, so later rebuilds leave its content
			// untouched.
			if (appearance != null)
			{
				isStandardAppearance = false;
			}
		}

		/// <summary>
		/// Gets or sets the title of the screen annotation.
		/// </summary>
		public string Title
		{
			get
			{
				// Returns an empty string when /T is absent.
				return AnnotationDictionary.GetStringValue("/T", "");
			}
			set
			{
				if (value != null)
				{
					AnnotationDictionary[PdfNames.T] = new PdfCosString(value);
				}
				else
				{
					AnnotationDictionary[PdfNames.T] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the data of the referenced movie.
		/// </summary>
		public byte[] MoviePayload
		{
			get
			{
				byte[] result = null;

				if (movieAction != null)
				{
					result = movieAction.Rendition.MediaClip.File.FileAttachment.EmbeddedFile.FileData;
				}

				return result;
			}
			set
			{
				// A null payload is rejected even when there is no action to receive it.
				if (value == null)
				{
					throw new System.ArgumentNullException("MoviePayload", "MoviePayload cannot be null.");
				}

				if (movieAction != null)
				{
					movieAction.Rendition.MediaClip.File.FileAttachment.EmbeddedFile.FileData = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the file format of the movie file.
		/// </summary>
		public string MimeType
		{
			get
			{
				string result = null;

				if (movieAction != null)
				{
					result = movieAction.Rendition.MediaClip.File.FileAttachment.EmbeddedFile.SubType;
				}

				return result;
			}
			set
			{
				if (string.IsNullOrEmpty(value))
				{
					throw new System.ArgumentNullException("MimeType", "MimeType cannot be null or empty.");
				}

				if (movieAction != null)
				{
					// The same MIME type is written both as the clip's content type and as the
					// embedded file's subtype; the getter reads the subtype.
					movieAction.Rendition.MediaClip.ContentType = value;
					movieAction.Rendition.MediaClip.File.FileAttachment.EmbeddedFile.SubType = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets a replacement image for the movie.
		/// </summary>
		public PdfFormXObject Placeholder
		{
			get
			{
				return placeholder;
			}
			set
			{
				// Assigning the same reference does nothing, so no rebuild happens.
				if (placeholder != value)
				{
					placeholder = value;

					if (placeholder != null)
					{
						var appearanceCharacteristics = AnnotationDictionary[PdfNames.MK] as PdfCosDictionary;

						if (appearanceCharacteristics == null)
						{
							appearanceCharacteristics = new PdfCosDictionary();
							AnnotationDictionary[PdfNames.MK] = appearanceCharacteristics;
						}

						appearanceCharacteristics[PdfNames.I] = placeholder.ContentStreamContainer;
					}
					else
					{
						var existingCharacteristics = AnnotationDictionary[PdfNames.MK] as PdfCosDictionary;

						if (existingCharacteristics != null)
						{
							existingCharacteristics[PdfNames.I] = null;

							// /MK is removed once clearing /I leaves it empty.
							if (existingCharacteristics.Count == 0)
							{
								AnnotationDictionary[PdfNames.MK] = null;
							}
						}
					}

					// Setting any new placeholder, including null, discards a custom appearance in
					// favour of a standard one.
					isStandardAppearance = true;
					BuildNormalAppearance();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to display movie player controls.
		/// </summary>
		public bool ShowMoviePlayerUserInterface
		{
			get
			{
				bool result = false;

				if (movieAction != null)
				{
					result = movieAction.Rendition.ShowControls;
				}

				return result;
			}
			set
			{
				if (movieAction != null)
				{
					movieAction.Rendition.ShowControls = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the maximum duration to play the movie at normal speed.
		/// </summary>
		public double Duration
		{
			get
			{
				// Returns -1 when there is no action.
				double result = -1;

				if (movieAction != null)
				{
					result = movieAction.Rendition.Duration;
				}

				return result;
			}
			set
			{
				if (movieAction != null)
				{
					movieAction.Rendition.Duration = value;
				}
			}
		}

		internal override void BuildNormalAppearance()
		{
			if (isStandardAppearance)
			{
				// Without a placeholder, the normal appearance is cleared rather than drawn.
				if (placeholder != null)
				{
					double width = 0;
					double height = 0;

					// StandardRectangle takes priority over VisualRectangle; with neither, the
					// appearance is zero by zero.
					if (StandardRectangle != null)
					{
						width = StandardRectangle.Width;
						height = StandardRectangle.Height;
					}
					else if (VisualRectangle != null)
					{
						width = VisualRectangle.Width;
						height = VisualRectangle.Height;
					}

					var pdfAnnotationAppearance = new PdfAnnotationAppearance(width, height);
					// The placeholder is stretched to fill the whole appearance.
					pdfAnnotationAppearance.Graphics.DrawFormXObject(placeholder, 0, 0, pdfAnnotationAppearance.Width, pdfAnnotationAppearance.Height);

					NormalAppearance = pdfAnnotationAppearance;
				}
				else
				{
					NormalAppearance = null;
				}
			}
			else
			{
				// For a loaded appearance, only its /Matrix is replaced with the fit matrix, and
				// its content stays as it was.
				PdfCosArray value = BuildFitMatrix();
				appearance.ContentStreamContainer[PdfNames.Matrix] = value;
			}
		}

		/// <summary>
		/// Gets or sets the filename of the referenced movie.
		/// </summary>
		public string MovieFile
		{
			get
			{
				// Returns an empty string when there is no action.
				string result = "";

				if (movieAction != null)
				{
					result = movieAction.Rendition.MediaClip.File.FileName;
				}

				return result;
			}
			set
			{
				if (string.IsNullOrEmpty(value))
				{
					throw new System.ArgumentNullException("MovieFile", "MovieFile cannot be null or empty.");
				}

				if (movieAction != null)
				{
					// One name is written to the file specification, the rendition and the media
					// clip.
					string fileName = value;
					movieAction.Rendition.MediaClip.File.FileName = fileName;
					movieAction.Rendition.Name = fileName;
					movieAction.Rendition.MediaClip.Name = fileName;
				}
			}
		}
	}
}
