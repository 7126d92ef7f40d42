/*
 * Wraps a PDF page dictionary and keeps its page boxes, rotation, annotations, form fields,
 * optional content groups and drawing layers in step with the COS entries that get written out. A
 * page built from scratch gets one content layer. A loaded page can get a background layer placed
 * before its original streams and a content layer placed after them, with the original streams
 * wrapped in a save/restore pair; Graphics points at whichever layer is active. Setting CropBox,
 * changing Rotation, or setting MediaBox while no crop box exists rebuilds each layer's
 * transformation matrix from the crop box, or from the media box when there is none. Save,
 * SaveImages and SaveGraphics need a document whose save writer has been started. Save then strips
 * the page down to Parent, Resources and Type, so its annotations, fields and layers are gone
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Annotations;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Pcl;
using Mivoza.Pdf.Forms;
using Mivoza.Pdf.Graphics.OptionalContent;
using Mivoza.Pdf.Spatial;

namespace Mivoza.Pdf
{
	/// <summary>
	/// Represents page in PDF document.
	/// </summary>
	public class PdfPage : PdfContentStreamContainer
	{
		private bool isPreserved;

		/// <summary>
		/// Set through the internal Document setter; Save, SaveImages and SaveGraphics throw while
		/// it is null.
		/// </summary>
		private PdfFixedDocument document;

		private PdfAnnotationCollection annotations;
		private PdfFieldCollection fields;

		/// <summary>
		/// Layer returned by Graphics. It is only ever assigned content or backgroundLayer, and it
		/// stays null when a loaded page is built without a background.
		/// </summary>
		private PdfPageGraphics graphics;

		/// <summary>
		/// content draws after the page's existing streams and backgroundLayer draws before them.
		/// backgroundLayer exists only after InitializeBackground and is null on a page created
		/// with the public constructor.
		/// </summary>
		private PdfPageGraphics content;
		private PdfPageGraphics backgroundLayer;

		/// <summary>
		/// Cached page boxes. The setters write each box's Boundary into the page dictionary so the
		/// cache and the COS entries match, and a null cropBox means the media box defines the
		/// visible area.
		/// </summary>
		private PdfStandardRectangle mediaBox;
		private PdfStandardRectangle cropBox;
		private PdfStandardRectangle artBox;
		private PdfStandardRectangle trimBox;
		private PdfStandardRectangle bleedBox;

		private PdfViewportCollection viewports;

		private PdfOptionalContentGroupCollection optionalContentGroups;

		/// <summary>
		/// Builds the page over an existing dictionary. The boxes are read first so
		/// InitializeBackground can size its layers from them. The annotation and field collections
		/// are created only when requested, so LoadAnnotations and LoadFieldsFromWidgets depend on
		/// the matching flags having been set.
		/// </summary>
		internal PdfPage(PdfCosDictionaryContainer pageDictionary, bool createBackground, bool createAnnotationCollection, bool createFieldCollection)
			: base(pageDictionary)
		{
			Initialize(ContentStreamContainer);
			if (createBackground)
			{
				InitializeBackground();
			}

			if (createAnnotationCollection)
			{
				this.annotations = new PdfAnnotationCollection(this);
			}

			if (createFieldCollection)
			{
				// The field collection is bound to this page through Page, not through its
				// constructor argument.
				this.fields = new PdfFieldCollection(null);
				this.fields.Page = this;
			}

			// The /VP array, when present, is wrapped in a viewport collection; otherwise
			// Viewports stays null.
			PdfCosArray viewPorts = pageDictionary[PdfNames.VP] as PdfCosArray;
			if (viewPorts != null)
			{
				viewports = new PdfViewportCollection(viewPorts);
			}

			// The group collection starts empty; CheckOptionalContentGroups fills it from the page
			// resources.
			optionalContentGroups = new PdfOptionalContentGroupCollection();
		}

		/// <summary>
		/// Creates new instance of the PdfPage class.
		/// </summary>
		public PdfPage()
			:
			base(new PdfCosDictionaryContainer())
		{
			// A new page gets a single content layer and no background, so SetGraphicsPosition has
			// no effect on it.
			content = new PdfPageGraphics(this);
			ContentStreamContainer[PdfNames.Type] = PdfNames.Page;
			ContentStreamContainer[PdfNames.Resources] = new PdfCosDictionary();

			// Contents holds the layer's begin, body and end streams in that order, which is the
			// order a PDF reader concatenates and runs them.
			PdfCosArray contentStreams = new PdfCosArray();
			ContentStreamContainer[PdfNames.Contents] = contentStreams;

			contentStreams.Add(content.ContentStreamBegin);
			contentStreams.Add(content.ContentStream);
			contentStreams.Add(content.ContentStreamEnd);

			// The MediaBox setter also writes /MediaBox into the dictionary. No crop box exists
			// yet, so the matrix is built from the media box.
			MediaBox = new PdfStandardRectangle(0, 0, 612.0f, 792.0f);
			content.CreateTransformationMatrix(cropBox != null ? cropBox : mediaBox);
			this.graphics = content;

			this.annotations = new PdfAnnotationCollection(this);
			this.fields = new PdfFieldCollection(null);
			this.fields.Page = this;
			this.optionalContentGroups = new PdfOptionalContentGroupCollection();
		}

		internal bool IsPreserved
		{
			get
			{
				return isPreserved;
			}
			set
			{
				isPreserved = value;
			}
		}

		/// <summary>
		/// Reads each box with PageCoordinateHelper.GetInheritedValue. A MediaBox or CropBox array
		/// whose length is not 4 throws PdfInvalidDataException, but an ArtBox, TrimBox or BleedBox
		/// with the wrong length is ignored and that box stays null.
		/// </summary>
		private void Initialize(PdfCosDictionaryContainer pageDictionary)
		{
			PdfCosArray mediaBoxElements = PageCoordinateHelper.GetInheritedValue(pageDictionary, PdfNames.MediaBox) as PdfCosArray;
			if (mediaBoxElements != null)
			{
				if (mediaBoxElements.Length == 4)
				{
					this.mediaBox = new PdfStandardRectangle(mediaBoxElements);
				}
				else
				{
					throw new Core.Exceptions.PdfInvalidDataException("Invalid page definition. MediaBox array has not 4 elements.");
				}
			}
			else
			{
				// With no MediaBox found, the property setter stores the default 612 by 792 box
				// and writes it into the dictionary. No layer exists yet at this point, so no
				// matrix is built.
				MediaBox = new PdfStandardRectangle(0, 0, 612.0f, 792.0f);
			}

			PdfCosArray cropBoxElements = PageCoordinateHelper.GetInheritedValue(pageDictionary, PdfNames.CropBox) as PdfCosArray;
			if (cropBoxElements != null)
			{
				if (cropBoxElements.Length == 4)
				{
					this.cropBox = new PdfStandardRectangle(cropBoxElements);
				}
				else
				{
					throw new Core.Exceptions.PdfInvalidDataException("Invalid page definition. CropBox array has not 4 elements.");
				}
			}

			PdfCosArray artBoxElements = PageCoordinateHelper.GetInheritedValue(pageDictionary, PdfNames.ArtBox) as PdfCosArray;
			if (artBoxElements != null && artBoxElements.Length == 4)
			{
				this.artBox = new PdfStandardRectangle(artBoxElements);
			}

			PdfCosArray trimBoxElements = PageCoordinateHelper.GetInheritedValue(pageDictionary, PdfNames.TrimBox) as PdfCosArray;
			if (trimBoxElements != null && trimBoxElements.Length == 4)
			{
				this.trimBox = new PdfStandardRectangle(trimBoxElements);
			}

			PdfCosArray bleedBoxElements = PageCoordinateHelper.GetInheritedValue(pageDictionary, PdfNames.BleedBox) as PdfCosArray;
			if (bleedBoxElements != null && bleedBoxElements.Length == 4)
			{
				this.bleedBox = new PdfStandardRectangle(bleedBoxElements);
			}
		}

		/// <summary>
		/// Appends one PdfOptionalContentGroup for each dictionary of /Type /OCG in the page's
		/// /Resources /Properties. Its default state and lock flag come from the /D configuration
		/// of the OC properties passed in. A group is matched to the ON, OFF and Locked arrays by
		/// comparing each reference's object number with the dictionary's OriginalObjectNumber.
		/// </summary>
		internal void CheckOptionalContentGroups(PdfCosDictionary ocProperties)
		{
			PdfCosArray on = null;
			PdfCosArray off = null;
			PdfCosArray locked = null;

			// A null ocProperties or a missing /D leaves all three arrays null, so every group
			// found is set to On and none is marked locked.
			if (ocProperties != null)
			{
				PdfCosDictionary d = ocProperties[PdfNames.D] as PdfCosDictionary;

				if (d != null)
				{
					on = d[PdfNames.ON] as PdfCosArray;
					off = d[PdfNames.OFF] as PdfCosArray;
					locked = d[PdfNames.Locked] as PdfCosArray;
				}
			}

			PdfCosDictionary resources = ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

			if (resources != null)
			{
				PdfCosDictionary propertyList = resources[PdfNames.Properties] as PdfCosDictionary;

				if (propertyList != null)
				{
					// The Add calls are bracketed by setting Modifiable to true and then false, so
					// the collection is left unmodifiable when loading ends.
					optionalContentGroups.Modifiable = true;

					string[] dkeys = propertyList.Keys;
					foreach (string dkey in dkeys)
					{
						PdfCosDictionaryContainer c = propertyList[dkey] as PdfCosDictionaryContainer;
						if (c != null)
						{
							string type = c.GetKeyValueAsString(PdfNames.Type, "");
							// The type name is compared with its leading slash, which is how
							// GetKeyValueAsString returns it here.
							if (type == "/OCG")
							{
								PdfOptionalContentGroup g = new PdfOptionalContentGroup(c);
								optionalContentGroups.Add(g);
								// With an ON array, only the groups listed in it are set to On
								// here, and an unlisted group keeps the state its constructor gave
								// it. Without an ON array, every group is set to On.
								if (on != null)
								{
									for (int i = 0; i < on.Length; i++)
									{
										PdfCosReference on_ref = on[i] as PdfCosReference;
										if (on_ref != null && on_ref.ObjectNumber == c.OriginalObjectNumber)
										{
											g.DefaultState = PdfOptionalContentGroupDefaultState.On;
										}
									}
								}
								else
								{
									g.DefaultState = PdfOptionalContentGroupDefaultState.On;
								}

								// OFF is checked after ON, so a group listed in both arrays ends
								// up Off.
								if (off != null)
								{
									for (int i = 0; i < off.Length; i++)
									{
										PdfCosReference off_ref = off[i] as PdfCosReference;
										if (off_ref != null && off_ref.ObjectNumber == c.OriginalObjectNumber)
										{
											g.DefaultState = PdfOptionalContentGroupDefaultState.Off;
										}
									}
								}

								if (locked != null)
								{
									for (int i = 0; i < locked.Length; i++)
									{
										PdfCosReference lock_ref = locked[i] as PdfCosReference;
										if (lock_ref != null && lock_ref.ObjectNumber == c.OriginalObjectNumber)
										{
											g.Locked = true;
										}
									}
								}
							}
						}
					}

					optionalContentGroups.Modifiable = false;
				}
			}
		}

		/// <summary>
		/// Rebuilds /Contents as [background begin, body, end, " q", original streams, " Q",
		/// content begin, body, end]. The q/Q pair saves and restores the graphics state around the
		/// original content, so any state the original content leaves behind does not carry into
		/// the content layer. The background layer runs first and so draws beneath everything else.
		/// </summary>
		internal void InitializeBackground()
		{
			PdfCosArray contentStreams = null;

			// /Contents may be missing, an array, a single stream or a reference. The first two
			// cases are handled here; the last two are wrapped into a new one-element array below.
			if (ContentStreamContainer[PdfNames.Contents] == null)
			{
				contentStreams = new PdfCosArray();
				ContentStreamContainer[PdfNames.Contents] = contentStreams;
			}
			else
			{
				contentStreams = ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
			}

			if (contentStreams == null)
			{
				contentStreams = new PdfCosArray();

	            PdfCosStream stream = ContentStreamContainer[PdfNames.Contents] as PdfCosStream;
	            if (stream != null)
	            {
	            	contentStreams.Add(stream);
	            }
	            else
	            {
					PdfCosReference reference = ContentStreamContainer[PdfNames.Contents] as PdfCosReference;
                    if (reference != null)
                    {
                        contentStreams.Add(reference);
                    }
	            }

				ContentStreamContainer[PdfNames.Contents] = contentStreams;
			}

			//adding "contents" to existing pages

			this.backgroundLayer = new PdfPageGraphics(this);
			this.content = new PdfPageGraphics(this);
			this.content.CurrentState.StrokeColorSpace = null;
			this.content.CurrentState.FillColorSpace = null;

			PdfCosStream envelope = new PdfCosStream();
			envelope["/MIVOZA.Pdf:Type"] = new PdfCosName("/PageEnvelope");
			envelope.InternalStream = new PdfBlockStream();
			PdfTokenWriter.WriteText(envelope.InternalStream, " q\n");
			
			contentStreams.Insert(0, envelope);

			PdfCosStream endEnvelope = new PdfCosStream();
			endEnvelope.InternalStream = new PdfBlockStream();
			PdfTokenWriter.WriteText(endEnvelope.InternalStream, " Q\n"); 
			
			contentStreams.Add(endEnvelope);
			
			
			// Background streams are inserted in front of the opening envelope, and the content
			// layer streams are appended after the closing Q.
			contentStreams.Insert(0, backgroundLayer.ContentStreamBegin);
			contentStreams.Insert(1, backgroundLayer.ContentStream);
			contentStreams.Insert(2, backgroundLayer.ContentStreamEnd);
			contentStreams.Add(content.ContentStreamBegin);
			contentStreams.Add(content.ContentStream);
			contentStreams.Add(content.ContentStreamEnd);

			// Both layers take their matrix from the crop box when there is one and from the media
			// box otherwise, the same rule the box and rotation setters follow.
			backgroundLayer.CreateTransformationMatrix(cropBox != null ? cropBox : mediaBox);
			content.CreateTransformationMatrix(cropBox != null ? cropBox : mediaBox);
			this.graphics = content;
		}

		/// <summary>
		/// Turns each dictionary in /Annots into an annotation object and adds it to Annotations;
		/// entries that are not dictionaries are skipped. A widget is first looked up in Fields, so
		/// a widget already owned by a loaded field is reused rather than created a second time.
		/// The annotation collection must exist, and the field collection must exist whenever a
		/// widget is found.
		/// </summary>
		internal void LoadAnnotations()
		{
			PdfCosArray annots = ContentStreamContainer[PdfNames.Annots] as PdfCosArray;

			if (annots == null)
			{
				return;
			}

			for (int i = 0; i < annots.Length; i++)
			{
				PdfAnnotation annotation = null;

				PdfCosDictionary annotationDictionary = annots[i] as PdfCosDictionary;
				if (annotationDictionary != null)
				{
					// The annotation's /P is pointed at this page's dictionary, replacing any
					// value read from the file.
					annotationDictionary[PdfNames.P] = ContentStreamContainer; //indirect reference to Page	
					string annotationType = annotationDictionary.GetKeyValueAsString("/Subtype", "");
					if (annotationType == "/Widget") 
					{
						annotation = fields.FindWidget(annotationDictionary);
					}

					if (annotation == null)
					{
						annotation = PdfAnnotation.CreateAnnotation(annotationDictionary);
					}
					annotations.Add(annotation);

					//annotation was read from reader, it is necessary to prevent overwrite original dictionary
					annotationDictionary.ImportedOrRead = false;
				}
			}
		}

		/// <summary>
		/// For each widget among the loaded annotations, builds a field from the dictionary
		/// returned by FormFieldLoader.FlattenField. The annotation at the same index is replaced
		/// with the field's first widget, so annotation order is kept and the annotation and the
		/// field share one widget object. A null result from FlattenField leaves that annotation
		/// unchanged.
		/// </summary>
		internal void LoadFieldsFromWidgets(PdfCosDictionary acroForm)
		{
			for (int i = 0; i < annotations.Count; i ++)
			{
				string subType = annotations[i].AnnotationDictionary.GetKeyValueAsString("/Subtype", "");
				if (subType == "/Widget")
				{
					PdfCosDictionary annotationDictionary = FormFieldLoader.FlattenField(annotations[i].AnnotationDictionary);
					if (annotationDictionary != null)
					{

						// The given AcroForm dictionary is stored under /AcroForm in the flattened
						// dictionary before the field is created from it.
						annotationDictionary[PdfNames.AcroForm] = acroForm; //insert indirect reference to AcroForm dictionary

						PdfField field = FormFieldLoader.CreateField(annotationDictionary, true);
						annotations[i] = field.Widgets[0];
						fields.Add(field);
					}
				}
			}
		}

		/// <summary>
		/// Draws the appearance of every visible or hidden-printable widget into one content stream
		/// marked /XFPdf:Type /FormFieldsLayer. It then removes all widgets from Annotations and
		/// clears Fields, so the fields remain only as page content. A marked stream already in
		/// /Contents is reused and not added again; a new stream is appended only if at least one
		/// widget drew into it.
		/// </summary>
		internal void UpdateFormFields()
		{
			PdfCosStream formFieldsLayerStream = null;
			bool contentStreamIndirectReferenceCreated = true;

			if (ContentStreamContainer != null)
			{
				PdfCosArray contents = ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
			
				for (int i = 0; i < contents.Length; i++)
				{
					PdfCosStream contentStream = contents[i] as PdfCosStream;
					if (contentStream != null && contentStream.GetKeyValueAsString("/XFPdf:Type", "") == "/FormFieldsLayer")
					{
						formFieldsLayerStream = contentStream;
						contentStreamIndirectReferenceCreated = false;
					}
				}

				if (formFieldsLayerStream == null)
				{
					formFieldsLayerStream = new PdfCosStream();
					formFieldsLayerStream["/XFPdf:Type"] = new PdfCosName("/FormFieldsLayer");
					formFieldsLayerStream.InternalStream = new PdfBlockStream();
				}


				bool isWidgetWithLayerStream = false;
				int index = 0;
				// The index advances only past non-widgets, because after Remove the next item has
				// shifted into the same index. Example: [widget A, link L, widget B] removes A at
				// 0, steps past L to 1, then removes B at 1, leaving [L].
				while (index < annotations.Count)
				{
					PdfFieldWidget widget = annotations[index] as PdfFieldWidget;
					if (widget != null)
					{
						// Widgets that are hidden and not printable are removed without drawing
						// anything.
						if (widget.Visibility == PdfFieldWidgetVisibility.Visible || widget.Visibility == PdfFieldWidgetVisibility.HiddenPrintable)
						{
							widget.DrawAppearanceOnPage(formFieldsLayerStream.InternalStream);
							isWidgetWithLayerStream = true;
						}

						annotations.Remove(widget);
					}
					else index++;
				}

				fields.Clear();

				if (isWidgetWithLayerStream)
				{
					if (contentStreamIndirectReferenceCreated)
					{
						contents.Add(formFieldsLayerStream);
					}
				}
			}
		}

		/// <summary>
		/// Builds the property lists in the page resources through ResourceDictionaryHelper, then
		/// calls WriteAdditionalActions on each annotation. A page without /Resources, or without
		/// an annotation collection, skips the matching step.
		/// </summary>
		internal void PrepareForSave()
		{
			PdfCosDictionary resources = ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

			if (resources != null)
			{
				ResourceDictionaryHelper.CreatePropertyLists(resources);
			}

			if (this.annotations != null)
			{
				for (int i = 0; i < this.annotations.Count; i++)
				{
					this.annotations[i].WriteAdditionalActions();
				}
			}
		}

		internal override void DisableAction()
		{
			// Acts only on the stream of the active layer, the one Graphics currently returns.
			ContentStreamEditor.DisableExtGStateOperationsForTextSignature(this.graphics.ContentStream.InternalStream);
		}

		internal override void PreChange()
		{
			// Works on the active layer's stream. Every display operation is removed first, then
			// the stream is adjusted to the current Rotation using the crop box, or the media box
			// when there is no crop box.
			ContentStreamEditor.RemoveAllDisplayOperations(this.graphics.ContentStream.InternalStream);
			PdfStandardRectangle rect = cropBox != null ? cropBox : mediaBox;
			ContentStreamEditor.AdjustPageContentStreamToNewRotation(this.graphics.ContentStream.InternalStream, rect.LLX, rect.LLY, rect.URX, rect.URY, Rotation);
		}

		/// <summary>
		/// Sets every XObject entry whose stream has /Subtype /Image to null. It recurses into the
		/// /Resources of every XObject stream, images included, so images nested inside form
		/// XObjects are cleared too. Save calls it on the page resources after the page has been
		/// written.
		/// </summary>
		private void RemoveBitmaps(PdfCosDictionary resources)
		{
			PdfCosDictionary xObjects;
			xObjects = resources[PdfNames.XObject] as PdfCosDictionary;

			if (xObjects != null)
			{
				// Keys is read once before the loop, so entries replaced inside the loop do not
				// change what is iterated.
				string[] xKeys = xObjects.Keys;
				foreach (string key in xKeys)
				{
					PdfCosStream xObject;
					xObject = xObjects[key] as PdfCosStream;
					if (xObject != null)
					{
						string subType;
						subType = xObject.GetKeyValueAsString(PdfNames.Subtype, "");
						if (subType == "/Image")
						{
							xObjects[key] = null;
						}

						PdfCosDictionary xObjectResource;
						xObjectResource = xObject[PdfNames.Resources] as PdfCosDictionary;
						if (xObjectResource != null)
						{
							RemoveBitmaps(xObjectResource);
						}
					}
				}
			}
		}
		#region object model

		/// <summary>
		/// Gets page as PdfCosDictionaryContainer object.
		/// </summary>
		public PdfCosDictionary CosDictionary
		{
			get
			{
				// Returns the page dictionary held by the base class. After Save, only Parent,
				// Resources and Type remain in it.
				return contentStreamContainer;
			}
		}

		/// <summary>
		/// Gets document to which this page belongs. Read only.
		/// </summary>
		public PdfFixedDocument Document
		{
			get
			{
				return document;
			}
			internal set
			{
				document = value;
			}
		}

		/// <summary>
		/// Collection of annotations to this page.
		/// Annotations present in this collection will be saved into page.
		/// </summary>
		public PdfAnnotationCollection Annotations
		{
			get
			{
				// Null when a loaded page was built without an annotation collection, and after
				// Save.
				return annotations;
			}
		}

		/// <summary>
		/// Gets collection of form fields in document. Read only.
		/// </summary>
		public PdfFieldCollection Fields
		{
			get
			{
				// Null when a loaded page was built without a field collection, and after Save.
				return fields;
			}
		}

		/// <summary>
		/// Gets or sets PdfPageGraphics object with methods used to draw on this page.
		/// </summary>
		public PdfPageGraphics Graphics
		{
			get
			{
				return graphics;
			}
			// The only assignment that has an effect is null while the background layer is active.
			// The page then falls back to the content layer and drops the background, after which
			// SetGraphicsPosition does nothing. Any other value is ignored.
			internal set
			{
				if (this.graphics == this.backgroundLayer && value == null)
				{
					this.graphics = this.content;
					this.backgroundLayer = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets defines the boundaries of the physical medium on which the page is intended to be displayed or printed.
		/// </summary>
		public PdfStandardRectangle MediaBox
		{
			get
			{
				return this.mediaBox;
			}
			// Null throws. The dictionary entry is rewritten only when a different rectangle is
			// given, but the layer matrices are rebuilt on every call while no crop box is set,
			// because a crop box otherwise defines the visible area.
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("MediaBox", "MediaBox cannot be null.");
				}

				if (this.mediaBox != value)
				{
					this.mediaBox = value;
					ContentStreamContainer[PdfNames.MediaBox] = this.mediaBox.Boundary;
				}
				
				if (cropBox == null)
				{
					if (this.backgroundLayer != null)
					{
						this.backgroundLayer.CreateTransformationMatrix(this.mediaBox);
					}

					if (this.content != null)
					{
						this.content.CreateTransformationMatrix(this.mediaBox);
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets visible region of default user space. Default - null.
		/// </summary>
		/// <remarks>If this value is null, page displays a visible region of default user space defined by MediaBox property.</remarks>
		public PdfStandardRectangle CropBox
		{
			get
			{
				return cropBox;
			}
			// Null removes /CropBox so the media box takes over. Whatever the value, both layer
			// matrices are rebuilt from the resulting visible box.
			set
			{
				if (value == null)
				{
					ContentStreamContainer.RemoveItem("/CropBox");
					cropBox = value;
				}
				else if (this.cropBox != value)
				{
					this.cropBox = value;
					ContentStreamContainer[PdfNames.CropBox] = this.cropBox.Boundary;
				}

				if (this.backgroundLayer != null)
				{
					this.backgroundLayer.CreateTransformationMatrix(cropBox != null ? cropBox : mediaBox);
				}

				if (this.content != null)
				{
					this.content.CreateTransformationMatrix(cropBox != null ? cropBox : mediaBox);
				}
			}
		}

		/// <summary>
		/// Gets or sets the extent of the page's meaningful content.
		/// </summary>
		public PdfStandardRectangle ArtBox
		{
			get
			{
				return artBox;
			}
			// Null removes /ArtBox. Unlike CropBox, the art, trim and bleed boxes never touch the
			// layer matrices.
			set
			{
				if (value == null)
				{
					ContentStreamContainer.RemoveItem("/ArtBox");
					this.artBox = value;
					return;
				}

				if (this.artBox != value)
				{
					this.artBox = value;
					ContentStreamContainer[PdfNames.ArtBox] = this.artBox.Boundary;
				}
			}
		}

		/// <summary>
		/// Gets or sets the extent of the page's finished dimensions.
		/// If applicable, trap regions or bleed regions are specified outside of this area.
		/// </summary>
		public PdfStandardRectangle TrimBox
		{
			get
			{
				return trimBox;
			}
			set
			{
				if (value == null)
				{
					ContentStreamContainer.RemoveItem("/TrimBox");
					this.trimBox = value;
					return;
				}

				if (this.trimBox != value)
				{
					this.trimBox = value;
					ContentStreamContainer[PdfNames.TrimBox] = this.trimBox.Boundary;
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the page clipping region in a production environment.
		/// </summary>
		public PdfStandardRectangle BleedBox
		{
			get
			{
				return bleedBox;
			}
			set
			{
				if (value == null)
				{
					ContentStreamContainer.RemoveItem("/BleedBox");
					bleedBox = value;
					return;
				}

				if (this.bleedBox != value)
				{
					this.bleedBox = value;
					ContentStreamContainer[PdfNames.BleedBox] = this.bleedBox.Boundary;
				}
			}
		}

		/// <summary>
		/// Gets or sets page width.
		/// </summary>
		public double Width
		{
			// Uses the crop box, or else the media box, and swaps width and height for rotations
			// other than 0 and 180. Example: a 612 by 792 media box with Rotation 90 reports Width
			// 792 and Height 612.
			get
			{
				int rotation = (int) Math.Abs(Rotation);

				PdfStandardRectangle rect;
				rect = CropBox;
				if (rect == null)
				{
					rect = MediaBox;
				}

				switch (rotation)
				{
					case 0:
					case 180:
                        return rect.Width;
					case 90:
					case 270:
					default:
						return rect.Height;
				}
			}
			// Values of zero or less throw. The size is applied to the axis that shows as width:
			// the box height for Rotation 90 or 270, the box width otherwise. It is set on the
			// media box object and on the visible rectangle, which is the crop box itself or, if
			// there is none, a copy of the media box. Assigning that rectangle to CropBox writes
			// /CropBox and rebuilds the matrices, so the page always has a crop box afterwards.
			set
			{
				if (value <= 0)
				{
					throw new ArgumentOutOfRangeException("Width");
				}
				
				int rotation = (int) Math.Abs(Rotation);
				bool isInverted = rotation == 90 || rotation == 270;
					
				PdfStandardRectangle rect;
				rect = CropBox;
				if (rect == null)
				{
					rect = new PdfStandardRectangle(this.mediaBox.LLX, this.mediaBox.LLY, this.mediaBox.URX, this.mediaBox.URY); ;
				}

				// Example: no crop box, media box 0,0,612,792, Rotation 90, Width = 500. The copy
				// and the media box both get Height 500, the copy becomes the crop box, and Width
				// then reads 500.
				if (isInverted) 
				{
					rect.Height = value;
					this.mediaBox.Height = value;	
				}
				else
				{
					rect.Width = value;
					this.mediaBox.Width = value;	
				}

				CropBox = rect;
			}
		}

		/// <summary>
		/// Gets or sets page height.
		/// </summary>
		public double Height
		{
			get
			{
				int rotation = (int) Math.Abs(Rotation);

				PdfStandardRectangle rect;
				rect = CropBox;
				if (rect == null)
				{
					rect = MediaBox;
				}

				switch (rotation)
				{
					case 0:
					case 180:
                        return rect.Height;
					case 90:
					case 270:
					default:
						return rect.Width;
				}
			}
			// Mirrors the Width setter with the axes exchanged: for Rotation 90 or 270 the box
			// width changes, otherwise the box height.
			set
			{
				if (value <= 0)
				{
					throw new ArgumentOutOfRangeException("Height");
				}
			
				int rotation = (int) Math.Abs(Rotation);
				bool isInverted = rotation == 90 || rotation == 270;
				
				PdfStandardRectangle rect;
				rect = CropBox;
				if (rect == null)
				{
					rect = new PdfStandardRectangle(this.mediaBox.LLX, this.mediaBox.LLY, this.mediaBox.URX, this.mediaBox.URY); ;
				}

				if (isInverted) 
				{
					rect.Width = value;
					this.mediaBox.Width = value;	
				}
				else
				{
					rect.Height = value;
					this.mediaBox.Height = value;	
				}

				CropBox = rect;
			}
		}
		
		/// <summary>
		/// Gets or sets rotation value.
		/// </summary>
		/// <remarks>Specify 0, 90, 180 or 270. Other values are unsupported and will cause exception.</remarks>
		public int Rotation
		{
			get
			{
				// Normalizes /Rotate into the range 0 to 359, so -90 reads as 270 and 450 reads as
				// 90. A missing entry reads as 0.
				int rotation = ContentStreamContainer.GetKeyValueAsInt("/Rotate", 0);
				while (rotation < 0)
				{
					rotation += 360;
				}
				while (rotation >= 360)
				{
					rotation -= 360;
				}

				return rotation;
			}
			// Only 0, 90, 180 and 270 are accepted. The value is compared with the normalized
			// rotation, so setting 270 on a page stored as -90 changes nothing. On a real change,
			// /Rotate is written and both layer matrices are rebuilt.
			set
			{
				switch (value)
				{
					case 0:
					case 90:
					case 180:
					case 270:
						{
							if (this.Rotation != value)
							{
								ContentStreamContainer["/Rotate"] = new PdfCosNumber(value);
								if (this.content != null)
								{
                                    this.content.CreateTransformationMatrix(cropBox != null ? cropBox : mediaBox);
								}
								if (this.backgroundLayer != null)
								{
                                    this.backgroundLayer.CreateTransformationMatrix(cropBox != null ? cropBox : mediaBox);
								}
							}
							break;
						}
					default:
						throw new ArgumentOutOfRangeException("Rotation");
				}
			}
		}

		/// <summary>
		/// Gets or sets collection of rectangular regions of a page with associated measuring systems.
		/// </summary>
		public PdfViewportCollection Viewports
		{
			get
			{
				return viewports;
			}
			// Null is stored under /VP through the indexer; otherwise the collection's own array
			// becomes the page's /VP.
			set
			{
				viewports = value;
				if (viewports != null)
				{
					this.CosDictionary[PdfNames.VP] = viewports.CosArray;
				}
				else
				{
					this.CosDictionary[PdfNames.VP] = null;
				}
			}
		}

		/// <summary>
		/// Gets collection of optional content groups (layers) in page.
		/// </summary>
		public PdfOptionalContentGroupCollection OptionalContentGroups
		{
			get
			{
				return optionalContentGroups;
			}
			internal set
			{
				optionalContentGroups = value;
			}
		}
		#endregion

		#region public methods

		/// <summary>
		/// Determines position of page graphics object whose properties are applied to page content.
		/// </summary>
		/// <param name="graphicsPosition">Position of graphics object.</param>
		public void SetGraphicsPosition(PdfPageGraphicsPosition graphicsPosition)
		{
			// Without a background layer the request is ignored and drawing stays on the content
			// layer. OverExistingPageContent selects the content layer, and any other position
			// selects the background layer, which draws beneath the original content.
			if (this.backgroundLayer != null)
			{
				this.graphics = graphicsPosition == PdfPageGraphicsPosition.OverExistingPageContent ? this.content : this.backgroundLayer;
			}
		}

		/// <summary>
		/// Saves page.
		/// Page must belong to a document in which call to the PdfDocument.BeginSave method was made before. 
		/// All annotations and form fields are flattened (transformed into page content graphics) on saving.
		/// </summary>
		public void Save()
		{
			// Numbers are assigned to all collected objects in one pass before the write pass.
			// Every object therefore already has its number when any object that refers to it is
			// written.
			if (document == null)
			{
				throw new InvalidOperationException("The page must be included in a document before it can be saved.");
			}

			if (document.SaveWriter == null)
			{
				throw new InvalidOperationException("Save procedure must be initiated using PdfDocument.BeginSave before saving the page.");
			}

			if (document.SaveWriter.SecurityHandler != null)
			{
				document.SaveWriter.SecurityHandler.PrepareForSave();
			}

			// Each AssignObjectNumber call starts from the value the previous call returned,
			// beginning at the writer's NextObjectNumber. ResizeOffsets receives one less than the
			// final value before anything is written.
			Dictionary<IIndirectObject, bool> objectList = document.PdfFile.Catalog.CollectPageObjects(contentStreamContainer);
			long objectNumber = document.SaveWriter.NextObjectNumber;

			foreach (KeyValuePair<IIndirectObject, bool> item in objectList)
			{
				objectNumber = item.Key.AssignObjectNumber(document.SaveWriter, objectNumber);
			}

			document.SaveWriter.ResizeOffsets(objectNumber - 1);

			PdfCosName fontDescriptorName = null;
			PdfCosDictionaryContainer objectContainer = null;
			foreach (KeyValuePair<IIndirectObject, bool> item in objectList)
			{
				objectContainer = item.Key as PdfCosDictionaryContainer;
				if (objectContainer != null)
				{
					// Objects whose /Type is /Font or /FontDescriptor get numbers in the first
					// pass but are not written here.
					fontDescriptorName = objectContainer[PdfNames.Type] as PdfCosName;
					if (fontDescriptorName != null && (fontDescriptorName.Value == "/FontDescriptor" || fontDescriptorName.Value == "/Font"))
					{
						continue;
					}
				}

				item.Key.Write(document.SaveWriter, item.Key.Number);
			}
			// The writer's next number moves past every number assigned, whether or not the object
			// was written, so the next save continues after them.
			document.SaveWriter.NextObjectNumber = objectNumber;

			#region clear page object
			//free resources
			this.annotations = null;
			this.fields = null;
			this.backgroundLayer = null;
			this.content = null;

			PdfCosDictionary resources = contentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
			
			PdfCosObject parent = contentStreamContainer[PdfNames.Parent];
			contentStreamContainer.Clear();
			contentStreamContainer[PdfNames.Parent] = parent;
            contentStreamContainer[PdfNames.Resources] = resources;
            contentStreamContainer[PdfNames.Type] = PdfNames.Page;
			
			if (resources != null)
			{
				RemoveBitmaps(resources);
			}
            #endregion
		}

		/// <summary>
		/// Saves images in page.
		/// Page must belong to a document in which call to the PdfDocument.BeginSave method was made before. All images that graphics or glyphs have used will be saved.
		/// </summary>
		public void SaveImages()
		{
			if (document == null)
			{
				throw new InvalidOperationException("The page must be included in a document before images can be saved.");
			}

			if (document.SaveWriter == null)
			{
				throw new InvalidOperationException("Save procedure must be initiated using PdfDocument.BeginSave before saving the images.");
			}

			// Gathers the objects collected from every XObject stream in the page resources, forms
			// and images alike, then numbers and writes them in two passes as Save does.
			List<IIndirectObject> allObjects = new List<IIndirectObject>();

			PdfCosDictionary resources = contentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
			if (resources != null)
			{
				PdfCosDictionary xObject = resources[PdfNames.XObject] as PdfCosDictionary;
				if (xObject != null)
				{
					string[] keys = xObject.Keys;
					foreach (string key in keys)
					{
						PdfCosStream xForm = xObject[key] as PdfCosStream;
						if (xForm != null)
						{
							Dictionary<IIndirectObject, bool> xFormContent = document.PdfFile.Catalog.CollectPageObjects(xForm);
							foreach (KeyValuePair<IIndirectObject, bool> item in xFormContent)
							{
								allObjects.Add(item.Key);
							}
						}
					}
				}
			}


			long objectNumber = document.SaveWriter.NextObjectNumber;

			for (int i = 0; i < allObjects.Count; i ++)
			{
				objectNumber = allObjects[i].AssignObjectNumber(document.SaveWriter, objectNumber);
			}

			document.SaveWriter.ResizeOffsets(objectNumber - 1);

			for (int i = 0; i < allObjects.Count; i++)
			{
				allObjects[i].Write(document.SaveWriter, allObjects[i].Number);
			}
			document.SaveWriter.NextObjectNumber = objectNumber;

			#region clear page object
			//free resources

			for (int i = 0; i < allObjects.Count; i++)
			{
				PdfCosStream stream = allObjects[i] as PdfCosStream;
				if (stream != null)
				{
					stream.InternalStream = null;
				}
			}
			#endregion
		}

		/// <summary>
		/// Saves graphics in page.
		/// Page must belong to a document in which call to the PdfDocument.BeginSave method was made before. All graphics that whas been drawn on page will be saved.
		/// </summary>
		public void SaveGraphics()
		{
			if (document == null)
			{
				throw new InvalidOperationException("The page must be included in a document before images can be saved.");
			}

			if (document.SaveWriter == null)
			{
				throw new InvalidOperationException("Save procedure must be initiated using PdfDocument.BeginSave before saving the images.");
			}

			// Numbers and writes only the content streams in /Contents that carry a /Filter entry,
			// then releases each one's data by nulling InternalStream. /Contents must be an array
			// here.
			long objectNumber = document.SaveWriter.NextObjectNumber;
			PdfCosArray contentStreams = contentStreamContainer[PdfNames.Contents] as PdfCosArray;
			for (int i = 0; i < contentStreams.Length; i ++)
			{
				PdfCosStream stream = contentStreams[i] as PdfCosStream;
				if (stream != null && stream[PdfNames.Filter] != null)
				{
					objectNumber = stream.AssignObjectNumber(document.SaveWriter, objectNumber);
				}
			}
			document.SaveWriter.ResizeOffsets(objectNumber - 1);

			for (int i = 0; i < contentStreams.Length; i++)
			{
				PdfCosStream stream = contentStreams[i] as PdfCosStream;
				if (stream != null && stream[PdfNames.Filter] != null)
				{
					stream.Write(document.SaveWriter, stream.ObjectNumber);

					stream.InternalStream = null;
				}
			}

			document.SaveWriter.NextObjectNumber = objectNumber;
		
		}

		/// <summary>
		/// Transforms point from visual representation of document to standard coordinate system.
		/// </summary>
		/// <param name="point">Point in the visual coordinate system of the page.</param>
		/// <returns>Point in the standard coordinate system of the page.</returns>
		public PdfPoint ConvertVisualPointToStandardPoint(PdfPoint point)
		{
			return PageCoordinateHelper.UnnormalizedUserToUser(point, this);
		}

		/// <summary>
		/// Transforms point from standard coordinate system to visual representation of document.
		/// </summary>
		/// <param name="point">Point in the the standard coordinate system of the page.</param>
		/// <returns>Point in the visual coordinate system of the page.</returns>
		public PdfPoint ConvertStandardPointToVisualPoint(PdfPoint point)
		{
			return PageCoordinateHelper.UserToUnnormalizedUser(point, this);
		}

		/// <summary>
		/// Transforms rectangle from visual representation of document to standard coordinate system.
		/// </summary>
		/// <param name="visualRectangle">Rectangle in the visual coordinate system of the page.</param>
		/// <returns>Rectangle in the standard coordinate system of the page.</returns>
		public PdfStandardRectangle ConvertVisualRectangleToStandardRectangle(PdfVisualRectangle visualRectangle)
		{
			// Converts the top-left corner and the corner offset by Width and Height, then takes
			// the minimum and maximum on each axis, because rotation can change which converted
			// corner ends up lower-left. Example: points (100, 700) and (300, 650) give the
			// rectangle from 100,650 to 300,700.
			PdfPoint llVisual = this.ConvertVisualPointToStandardPoint(new PdfPoint(visualRectangle.Left, visualRectangle.Top));
			PdfPoint urVisual = this.ConvertVisualPointToStandardPoint(new PdfPoint(visualRectangle.Left + visualRectangle.Width, visualRectangle.Top + visualRectangle.Height));

			PdfStandardRectangle standardRectangle = new PdfStandardRectangle(Math.Min(llVisual.X, urVisual.X), Math.Min(llVisual.Y, urVisual.Y), Math.Max(llVisual.X, urVisual.X), Math.Max(llVisual.Y, urVisual.Y)); 
			return standardRectangle;
		}

		/// <summary>
		/// Transforms rectangle from standard coordinate system to visual representation of document.
		/// </summary>
		/// <param name="standardRectangle">Rectangle in the standard coordinate system of the page.</param>
		/// <returns>Rectangle in the visual coordinate system of the page.</returns>
		public PdfVisualRectangle ConvertStandardRectangleToVisualRectangle(PdfStandardRectangle standardRectangle)
		{
			// Converts both corners and rebuilds the rectangle from the smaller coordinates and
			// the absolute differences, so width and height stay positive whatever the rotation.
			PdfPoint llStandard = this.ConvertStandardPointToVisualPoint(standardRectangle.LL);
			PdfPoint urStandard = this.ConvertStandardPointToVisualPoint(standardRectangle.UR);

			PdfVisualRectangle visualRectangle = new PdfVisualRectangle(Math.Min(llStandard.X, urStandard.X), Math.Min(llStandard.Y, urStandard.Y), Math.Abs(urStandard.X - llStandard.X), Math.Abs(urStandard.Y - llStandard.Y));
			return visualRectangle;
		}
		#endregion
	}
}
