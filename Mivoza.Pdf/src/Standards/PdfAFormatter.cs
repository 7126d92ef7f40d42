/*
 * Checks a PDF document's object tree against the PDF/A rules for one PdfAFormat value, and
 * collects every violation as a PdfAException in a shared list instead of stopping at the first.
 * ValidateDocument checks the catalog first (attachments, optional content, actions, metadata,
 * AcroForm), then records whether the output intents carry an RGB or CMYK profile. It then walks
 * the page tree into annotations, content streams and nested resource dictionaries. The profile
 * flags set during detection are read by the later page, annotation, color space and shading
 * checks, so detection must run before the page walk. Save and Validate each throw one aggregate
 * exception when the list is not empty, and only Save goes on to stamp the XMP conformance values
 * and write the document.
 */
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Pcl;
using System;
using System.Collections.Generic;
using System.IO;
namespace Mivoza.Pdf.Standards
{
	/// <summary>
	/// Holds the state for one run: the target format, the part name used in messages, the error
	/// list and the two output-profile flags. All the private checks share these fields, so one
	/// instance validates one document at a time.
	/// </summary>
	public class PdfAFormatter : PdfStandardFormatter
	{
		/// <summary>
		/// Set when an output intent of subtype /GTS_PDFA1 has a destination profile stream whose
		/// /N is 3. It gates RGB and gray content, and annotation colors.
		/// </summary>
		private bool hasRgbOutputProfile;
		/// <summary>
		/// Set for the same kind of intent when /N is 4. Both flags can be true when the document
		/// carries one profile of each kind.
		/// </summary>
		private bool hasCmykOutputProfile;

		/// <summary>
		/// Creates only the error list. The public constructor chains here, so every instance
		/// starts with an empty list that is not null.
		/// </summary>
		PdfAFormatter() {
			errors = new List<PdfAException>();
		}

		/// <summary>
		/// standardName starts as the generic "PDF/A" and the switch narrows it to the part name. A
		/// format value not listed keeps the generic name in every message.
		/// </summary>
		public PdfAFormatter(PdfAFormat format): this() {
			this.format = format;
			standardName = "PDF/A";
			switch (format) {
			case PdfAFormat.PdfA1b:
				standardName = "PDF/A-1";
				break;

			case PdfAFormat.PdfA2a:
			case PdfAFormat.PdfA2b:
			case PdfAFormat.PdfA2u:
				standardName = "PDF/A-2";
				break;

			case PdfAFormat.PdfA3a:
			case PdfAFormat.PdfA3b:
			case PdfAFormat.PdfA3u:
				standardName = "PDF/A-3";
				break;
			}
		}

		/// <summary>
		/// Font embedding is always checked on this path. Nothing is written to the stream when any
		/// check fails, because the aggregate exception is thrown before ApplyConformanceStamp and
		/// document.Save run.
		/// </summary>
		public static void Save(PdfFixedDocument document, Stream stream, PdfAFormat format) {
			PdfAFormatter formatter = new PdfAFormatter(format);

			// Runs before ValidateDocument, so the checks see the page dictionaries after this
			// update.
			document.UpdatePageAnnotations();
			// Embedding is always checked here, so a TrueType font without FontFile2 fails on this
			// path even though Validate can skip that check.
			formatter.ValidateDocument(document.CosDictionary, true);

			// A new formatter is used for this call, so the list holds only this document's
			// violations and both profile flags start false.
			if (formatter.errors.Count > 0) {
				throw new PdfAAggregateException(PdfAError.InvalidPdfADocument, "One or more errors have occured.", formatter.errors);
			}

			// Reached only after a run with no errors. The XMP values are set on the document
			// itself, so they remain after this call returns, and document.Save writes them out.
			formatter.ApplyConformanceStamp(document);
			document.Save(stream);
		}

		/// <summary>
		/// The error list is cleared first, so reusing one formatter for a second document does not
		/// carry over the previous document's errors. The profile flags are reset here as well, so a
		/// profile detected in an earlier run does not stay set if the next document has none.
		/// </summary>
		internal override void Validate(PdfFixedDocument document, bool checkFontEmbedding) {
			errors.Clear();
			hasRgbOutputProfile = false;
			hasCmykOutputProfile = false;

			// checkFontEmbedding decides only whether TrueType and CIDFontType2 fonts without
			// FontFile2 are reported; every other font check runs either way.
			ValidateDocument(document.CosDictionary, checkFontEmbedding);

			if (errors.Count > 0) {
				throw new PdfAAggregateException(PdfAError.InvalidPdfADocument, "One or more errors have occured.", errors);
			}
		}

		/// <summary>
		/// Writes the level digit and letter into the XMP metadata, for example "2" and "U" for
		/// PdfA2u. An unlisted format sets only IsPdfA and leaves both values unchanged.
		/// </summary>
		internal override void ApplyConformanceStamp(PdfFixedDocument document) {
			document.XmpMetadata.IsPdfA = true;

			switch (format) {
			case PdfAFormat.PdfA1b:
				document.XmpMetadata.PdfAPart = "1";
				document.XmpMetadata.PdfAConformance = "B";
				break;

			case PdfAFormat.PdfA2a:
				document.XmpMetadata.PdfAPart = "2";
				document.XmpMetadata.PdfAConformance = "A";
				break;

			case PdfAFormat.PdfA2b:
				document.XmpMetadata.PdfAPart = "2";
				document.XmpMetadata.PdfAConformance = "B";
				break;

			case PdfAFormat.PdfA2u:
				document.XmpMetadata.PdfAPart = "2";
				document.XmpMetadata.PdfAConformance = "U";
				break;

			case PdfAFormat.PdfA3a:
				document.XmpMetadata.PdfAPart = "3";
				document.XmpMetadata.PdfAConformance = "A";
				break;

			case PdfAFormat.PdfA3b:
				document.XmpMetadata.PdfAPart = "3";
				document.XmpMetadata.PdfAConformance = "B";
				break;

			case PdfAFormat.PdfA3u:
				document.XmpMetadata.PdfAPart = "3";
				document.XmpMetadata.PdfAConformance = "U";
				break;

			default:
				break;
			}
		}

		/// <summary>
		/// The catalog checks run first, and each can add errors without stopping the rest.
		/// DetectOutputProfile must come before ValidatePages, because page content, annotation
		/// colors, color spaces and shadings read the flags it sets. If detection ran later, every
		/// page would see both flags false and report profile mismatches.
		/// </summary>
		private void ValidateDocument(PdfCosDictionary catalog, bool checkFontEmbedding) {
			// Attachments and optional content are rejected only for PdfA1b; parts 2 and 3 accept
			// both at this level.
			if (format == PdfAFormat.PdfA1b) {
				ValidateAttachments(catalog, standardName);
			}

			if (format == PdfAFormat.PdfA1b) {
				ValidateOptionalContent(catalog, standardName);
			}

			ValidateDocumentActions(catalog, standardName);
			ValidateMetadata(catalog, standardName);
			ValidateAcroForm(catalog, standardName);
			DetectOutputProfile(catalog);
			ValidatePages(catalog, checkFontEmbedding, format, standardName);
		}

		/// <summary>
		/// Reports one error when the catalog's /Names dictionary has an /EmbeddedFiles entry that
		/// is a dictionary. The entry's contents are not read, so an empty name tree is reported as
		/// well.
		/// </summary>
		private void ValidateAttachments(PdfCosDictionary catalog, string standardName) {
			PdfCosDictionary names = catalog[PdfNames.Names] as PdfCosDictionary;

			if (names != null) {
				PdfCosDictionary embeddedFiles = names[PdfNames.EmbeddedFiles] as PdfCosDictionary;

				if (embeddedFiles != null) {
					errors.Add(new PdfAException(PdfAError.DocumentAttachmentsAreNotAllowed, "Document: File attachments are not allowed in a " + standardName + " document."));
				}
			}
		}

		/// <summary>
		/// Any /OCProperties dictionary is reported, whatever its contents.
		/// </summary>
		private void ValidateOptionalContent(PdfCosDictionary catalog, string standardName) {
			PdfCosDictionary ocProperties = catalog[PdfNames.OCProperties] as PdfCosDictionary;

			if (ocProperties != null) {
				errors.Add(new PdfAException(PdfAError.OptionalContentIsNotAllowed, "Document: Optional content is not allowed in a " + standardName + " document."));
			}
		}

		/// <summary>
		/// A catalog /AA dictionary is always rejected. /OpenAction is rejected only when it is a
		/// dictionary whose /S is in the forbidden list. An /OpenAction given as an array fails the
		/// dictionary cast and is not checked.
		/// </summary>
		private void ValidateDocumentActions(PdfCosDictionary catalog, string standardName) {
			PdfCosDictionary additionalActions = catalog[PdfNames.AA] as PdfCosDictionary;

			if (additionalActions != null) {
				errors.Add(new PdfAException(PdfAError.DocumentAdditionalActionsAreNotAllowed, "Document: Document additional actions are not allowed in a " + standardName + " document."));
			}

			PdfCosDictionary openAction = catalog[PdfNames.OpenAction] as PdfCosDictionary;

			if (openAction != null) {
				// A missing /S reads as an empty string, which IsForbiddenAction does not match,
				// so an action without a type passes.
				string actionType = openAction.GetStringValue("/S", "");

				if (IsForbiddenAction(actionType)) {
					errors.Add(new PdfAException(PdfAError.DocumentOpenActionTypeIsNotAllowed, "Document: The type of the document's open action is not allowed in a " + standardName + " document."));
				}
			}
		}

		/// <summary>
		/// Only whether the entry exists as a stream is checked. A /Metadata of any other type is
		/// reported the same as a missing one, and the XMP content is not read.
		/// </summary>
		private void ValidateMetadata(PdfCosDictionary catalog, string standardName) {
			PdfCosStream metadata = catalog[PdfNames.Metadata] as PdfCosStream;

			if (metadata == null) {
				errors.Add(new PdfAException(PdfAError.DocumentMetadataIsMissing, "Document: Document metadata is mandatory in a " + standardName + " document."));
			}
		}

		/// <summary>
		/// /NeedAppearances defaults to false when absent, so only an explicit true is reported.
		/// </summary>
		private void ValidateAcroForm(PdfCosDictionary catalog, string standardName) {
			PdfCosDictionary acroForm = catalog[PdfNames.AcroForm] as PdfCosDictionary;

			if (acroForm != null) {
				bool needAppearances = acroForm.GetBoolValue("/NeedAppearances", false);

				if (needAppearances) {
					errors.Add(new PdfAException(PdfAError.DocumentAcroFormNeedAppearancesKeyIsNotAllowed, "Document: The /NeedAppearances key in document's AcroForm cannot be set to true in a " + standardName + " document."));
				}
			}
		}

		/// <summary>
		/// Walks every /OutputIntents entry and only sets flags, never clears them, so results from
		/// several intents add up. Entries that are not dictionaries, that have another /S, or that
		/// lack a stream /DestOutputProfile are ignored. For example, /S /GTS_PDFA1 with a profile
		/// whose /N is 3 sets the RGB flag. /N 1, or a missing /N (read as 0), sets neither flag.
		/// </summary>
		private void DetectOutputProfile(PdfCosDictionary catalog) {
			PdfCosArray outputIntents = catalog[PdfNames.OutputIntents] as PdfCosArray;

			if (outputIntents != null) {
				for (int i = 0; i < outputIntents.Length; i++) {
					if (outputIntents[i] is PdfCosDictionary) {
						string intentSubtype = ((PdfCosDictionary)outputIntents[i]).GetStringValue("/S", "");

						if (intentSubtype == "/GTS_PDFA1") {
							if (((PdfCosDictionary)outputIntents[i])[PdfNames.DestOutputProfile] is PdfCosStream) {
								int componentCount = ((PdfCosStream)((PdfCosDictionary)outputIntents[i])[PdfNames.DestOutputProfile]).GetIntValue("/N", 0);

								if (componentCount == 3) {
									hasRgbOutputProfile = true;
								}

								if (componentCount == 4) {
									hasCmykOutputProfile = true;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// The /Kids arrays are walked through nested Pages nodes, and a kid that is not a dictionary
		/// is skipped. The page index still advances for a skipped kid, so reported page numbers
		/// follow leaf positions in tree order, zero-based.
		/// </summary>
		private void ValidatePages(PdfCosDictionary catalog, bool checkFontEmbedding, PdfAFormat format, string standardName) {
			// A missing or non-dictionary /Pages, or a root without a /Kids array, leaves every
			// page unchecked and adds no error.
			PdfCosDictionary pages = catalog[PdfNames.Pages] as PdfCosDictionary;

			if (pages != null) {
				// pageIndex is passed by reference through every level of recursion, so numbering
				// continues across sibling subtrees.
				int pageIndex = 0;
				PdfCosArray kids = pages[PdfNames.Kids] as PdfCosArray;

				if (kids != null) {
					ValidatePageTree(kids, ref pageIndex, checkFontEmbedding, format, standardName);
				}
			}
		}

		/// <summary>
		/// A kid with its own /Kids array is treated as an inner node and recursed into without
		/// using a page number; any other kid counts as a leaf. Example: kids [Pages{Kids:[A,B]},
		/// C] gives A index 0, B index 1 and C index 2.
		/// </summary>
		private void ValidatePageTree(PdfCosArray kids, ref int pageIndex, bool checkFontEmbedding, PdfAFormat format, string standardName) {
			for (int i = 0; i < kids.Length; i++) {
				PdfCosDictionary page = kids[i] as PdfCosDictionary;
				PdfCosArray childKids = (page != null) ? (page[PdfNames.Kids] as PdfCosArray) : null;

				if (childKids != null) {
					ValidatePageTree(childKids, ref pageIndex, checkFontEmbedding, format, standardName);
					continue;
				}

				if (page != null) {
					ValidatePage(page, pageIndex, checkFontEmbedding, format, standardName);
				}

				pageIndex++;
			}
		}

		/// <summary>
		/// Checks the page's annotations first, then the color use in its content, then its own
		/// /Resources under the label "Page n". A /Resources that is missing or not a dictionary
		/// arrives as null, and ValidateResources then returns at once.
		/// </summary>
		private void ValidatePage(PdfCosDictionary page, int pageIndex, bool checkFontEmbedding, PdfAFormat format, string standardName) {
			ValidateAnnotations(page, pageIndex, checkFontEmbedding, format, standardName);
			ValidatePageContent(page, pageIndex, standardName);

			PdfCosDictionary resources = page[PdfNames.Resources] as PdfCosDictionary;

			ValidateResources(resources, "Page " + pageIndex, checkFontEmbedding, format, standardName);
		}

		/// <summary>
		/// /Contents may be one stream or an array of streams, and both cases end up as one array.
		/// A missing entry gives an empty array, so the loop runs zero times and no color use is
		/// found.
		/// </summary>
		private void ValidatePageContent(PdfCosDictionary page, int pageIndex, string standardName) {
			PdfCosArray contents = page[PdfNames.Contents] as PdfCosArray;

			if (contents == null) {
				contents = new PdfCosArray();

				PdfCosStream contentStream = page[PdfNames.Contents] as PdfCosStream;

				if (contentStream != null) {
					contents.Add(contentStream);
				}
			}

			bool usesRgb = false;
			bool usesCmyk = false;
			bool usesGray = false;
			// One detector, with the page as its context, is reused for every stream of the page.
			// The ORs below keep any color use seen after any stream.
			DeviceColorSpaceDetector colorSpaceDetector = new DeviceColorSpaceDetector();

			colorSpaceDetector.Context = page;
			for (int i = 0; i < contents.Length; i++) {
				PdfCosStream stream = contents[i] as PdfCosStream;

				if (stream != null) {
					// The position is saved and restored around parsing, so the stream's position
					// is the same afterwards as it was before.
					long position = stream.InternalStream.Position;

					colorSpaceDetector.ParseContent(stream.DecodedStream, false, false);
					stream.InternalStream.Position = position;
				}

				usesRgb = (usesRgb || colorSpaceDetector.UsesRgb);
				usesCmyk = (usesCmyk || colorSpaceDetector.UsesCmyk);
				usesGray = (usesGray || colorSpaceDetector.UsesGray);
			}

			// Called once, after all the page's streams have been parsed, not once per stream.
			colorSpaceDetector.HandleEndParsing();
			// Either profile is enough here. A page using RGB passes when only a CMYK profile was
			// detected, and fails only when neither flag is set.
			if (usesRgb || usesCmyk) {
				if (!hasRgbOutputProfile && !hasCmykOutputProfile) {
					errors.Add(new PdfAException(PdfAError.RgbCmykMixIsNotAllowed, "Page " + pageIndex + ": RGB and/or CMYK colors cannot be used if the document does not include an output profile."));
				}
			}
		}

		/// <summary>
		/// Each /Annots entry is checked by ValidateAnnotation. Entries whose subtype is /Widget
		/// are also checked by ValidateWidget. The loop index i is the annotation number shown in
		/// messages.
		/// </summary>
		private void ValidateAnnotations(PdfCosDictionary page, int pageIndex, bool checkFontEmbedding, PdfAFormat format, string standardName) {
			PdfCosArray annotations = page.GetKeyValueAsArray("/Annots", null);

			if (annotations != null) {
				for (int i = 0; i < annotations.Length; i++) {
					PdfCosDictionary annotation = annotations[i] as PdfCosDictionary;
					string subtype = annotation.GetStringValue("/Subtype", "");

					ValidateAnnotation(annotation, pageIndex, i, checkFontEmbedding, format, standardName);

					if (subtype == "/Widget") {
						ValidateWidget(annotation, pageIndex, i, format, standardName);
					}
				}
			}
		}

		/// <summary>
		/// Runs its checks in sequence and keeps collecting errors. Only the appearance checks at
		/// the end leave early through return.
		/// </summary>
		private void ValidateAnnotation(PdfCosDictionary annotation, int pageIndex, int annotationIndex, bool checkFontEmbedding, PdfAFormat format, string standardName) {
			string subtype = annotation.GetStringValue("/Subtype", "");
			// Any subtype outside this list is reported, including a missing /Subtype, which reads
			// as an empty string.
			bool isAllowedType = subtype == "/Text" || subtype == "/Link" || subtype == "/FreeText" || subtype == "/Line" || subtype == "/Square" || subtype == "/Circle" || subtype == "/Highlight" || subtype == "/Underline" || subtype == "/Squiggly" || subtype == "/StrikeOut" || subtype == "/Stamp" || subtype == "/Ink" || subtype == "/Popup" || subtype == "/Widget" || subtype == "/PrinterMark" || subtype == "/TrapNet";

			if (!isAllowedType) {
				errors.Add(new PdfAException(PdfAError.AnnotationTypeIsNotAllowed, "Page " + pageIndex + " Annotation " + annotationIndex + ": Annotation type \"" + subtype + "\" is not allowed in a " + standardName + " document."));
			}

			// Any /AA dictionary is reported, whatever triggers it contains.
			PdfCosDictionary additionalActions = annotation[PdfNames.AA] as PdfCosDictionary;

			if (additionalActions != null) {
				errors.Add(new PdfAException(PdfAError.AnnotationAdditionalActionsAreNotAllowed, ""));
			}

			PdfCosDictionary action = annotation[PdfNames.A] as PdfCosDictionary;

			if (action != null) {
				string actionType = action.GetStringValue("/S", "");

				if (IsForbiddenAction(actionType)) {
					errors.Add(new PdfAException(PdfAError.AnnotationActionTypeIsNotAllowed, "Page " + pageIndex + " Annotation " + annotationIndex + ": Annotation action type \"" + actionType + "\" is not allowed in a " + standardName + " document."));
				}
			}

			// Opacity is restricted only for PdfA1b. An absent /CA reads as 1.0 and passes.
			if (format == PdfAFormat.PdfA1b) {
				double opacity = annotation.GetNumberValue("/CA", 1.0);

				if (opacity < 1.0) {
					errors.Add(new PdfAException(PdfAError.AnnotationOpacityIsNotAllowed, "Page " + pageIndex + " Annotation " + annotationIndex + ": Annotation opacity cannot be less than 1 in a " + standardName + " document."));
				}
			}

			// A missing /F gives one error and skips all the flag-bit tests. When /F is present,
			// each bit is tested on its own, so one value can add several errors.
			if (annotation[PdfNames.F] == null) {
				errors.Add(new PdfAException(PdfAError.AnnotationFKeyIsMissing, "Page " + pageIndex + " Annotation " + annotationIndex + ": Annotation F (Flags) key is mandatory in a " + standardName + " document."));
			}
			else {
				// Bits 1 (Invisible) and 2 (Hidden) must be clear and bit 4 (Print) must be set.
				// For /Text, bits 8 (NoZoom) and 16 (NoRotate) must also be set. Example: /F 4
				// passes for a link but gives two errors for a text annotation, /F 28 passes for
				// both, and /F 6 gives a Hidden error.
				int flags = annotation.GetIntValue("/F", 0);

				if ((flags & 1) == 1) {
					errors.Add(new PdfAException(PdfAError.AnnotationIsNotVisible, "Page " + pageIndex + " Annotation " + annotationIndex + ": Invisible annotation is not allowed in a " + standardName + " document."));
				}

				if ((flags & 2) == 2) {
					errors.Add(new PdfAException(PdfAError.AnnotationIsHidden, "Page " + pageIndex + " Annotation " + annotationIndex + ": Annotation cannot be hidden in a " + standardName + " document."));
				}

				if ((flags & 4) == 0) {
					errors.Add(new PdfAException(PdfAError.AnnotationIsNotPrintable, "Page " + pageIndex + " Annotation " + annotationIndex + ": Unprintable annotation is not allowed in a " + standardName + " document."));
				}

				if (subtype == "/Text") {
					if ((flags & 8) == 0) {
						errors.Add(new PdfAException(PdfAError.TextAnnotationCanBeZoomed, "Page " + pageIndex + " Annotation " + annotationIndex + ": Text annotation with NoZoom flag set to false is not allowed in a " + standardName + " document."));
					}

					if ((flags & 16) == 0) {
						errors.Add(new PdfAException(PdfAError.TextAnnotationCanBeRotated, "Page " + pageIndex + " Annotation " + annotationIndex + ": Text annotation with NoRotate flag set to false is not allowed in a " + standardName + " document."));
					}
				}
			}

			// A /C array passes only when it has three entries and an RGB profile was detected. A
			// /C that is not an array leaves isValidColor true and passes. Example: [1 0 0] with
			// only a CMYK profile fails, and so do an empty array and a four-entry array.
			if (annotation[PdfNames.C] != null) {
				bool isValidColor = true;
				PdfCosArray color = annotation[PdfNames.C] as PdfCosArray;

				if (color != null) {
					if (color.Length != 3 || (color.Length == 3 && !hasRgbOutputProfile)) {
						isValidColor = false;
					}
				}

				if (!isValidColor) {
					errors.Add(new PdfAException(PdfAError.AnnotationColorIsNotRgb, "Page " + pageIndex + " Annotation " + annotationIndex + ": Annotation color must be RGB and document Output Profile must be RGB in a " + standardName + " document."));
				}
			}

			// Applies the same rule as /C to the interior color /IC.
			if (annotation[PdfNames.IC] != null) {
				bool isValidInteriorColor = true;
				PdfCosArray interiorColor = annotation[PdfNames.IC] as PdfCosArray;

				if (interiorColor != null) {
					if (interiorColor.Length != 3 || (interiorColor.Length == 3 && !hasRgbOutputProfile)) {
						isValidInteriorColor = false;
					}
				}

				if (!isValidInteriorColor) {
					errors.Add(new PdfAException(PdfAError.AnnotationInteriorColorIsNotRgb, "Page " + pageIndex + " Annotation " + annotationIndex + ": Annotation interior color must be RGB and document Output Profile must be RGB in a " + standardName + " document."));
				}
			}

			// Appearance checks run only when /AP is a dictionary. An annotation without one
			// passes here; ValidateWidget reports a missing /AP for widgets.
			PdfCosDictionary appearance = annotation[PdfNames.AP] as PdfCosDictionary;

			if (appearance != null) {
				// A missing /N ends the method, since every later check needs the normal
				// appearance.
				if (appearance[PdfNames.N] == null) {
					errors.Add(new PdfAException(PdfAError.AnnotationNormalAppearanceIsMissing, "Page " + pageIndex + " Annotation " + annotationIndex + ": Annotation normal appearance is mandatory in a " + standardName + " document."));

					return;
				}

				// /AP must hold /N alone. Any extra entry, such as /D or /R, raises the count
				// above 1 and is reported, and checking continues.
				if (appearance.Count != 1) {
					errors.Add(new PdfAException(PdfAError.AnnotationAppearancesAreNotAllowed, "Page " + pageIndex + " Annotation " + annotationIndex + ": Annotation down and rollover appearances are not allowed in a " + standardName + " document."));
				}

				// A /N that is not a dictionary is reported with the same error as a missing one,
				// and also ends the method.
				PdfCosDictionary normalAppearance = appearance[PdfNames.N] as PdfCosDictionary;

				if (normalAppearance == null) {
					errors.Add(new PdfAException(PdfAError.AnnotationNormalAppearanceIsMissing, "Page " + pageIndex + " Annotation " + annotationIndex + ": Annotation normal appearance is mandatory in a " + standardName + " document."));

					return;
				}

				// A /N that carries /BBox is treated as a single form XObject: its resources are
				// validated and the method returns. Otherwise /N is treated as a dictionary of
				// appearance states.
				if (normalAppearance[PdfNames.BBox] != null) {
					PdfCosDictionary resources = normalAppearance[PdfNames.Resources] as PdfCosDictionary;

					ValidateResources(resources, "Page " + pageIndex + " Annotation " + annotationIndex, checkFontEmbedding, format, standardName);
					return;
				}

				// Each state entry, for example /On and /Off, must be a stream. Every state's
				// /Resources is validated under the same location label, so errors from different
				// states share the same prefix.
				string[] keys = normalAppearance.Keys;

				foreach (string key in keys) {
					PdfCosStream appearanceStream = normalAppearance[key] as PdfCosStream;

					if (appearanceStream == null) {
						errors.Add(new PdfAException(PdfAError.AnnotationAppearanceIsInvalid, "Page " + pageIndex + " Annotation " + annotationIndex + ": Annotation normal appearance must be a form XObject in a " + standardName + " document."));
					}
					else {
						PdfCosDictionary streamResources = appearanceStream[PdfNames.Resources] as PdfCosDictionary;

						ValidateResources(streamResources, "Page " + pageIndex + " Annotation " + annotationIndex, checkFontEmbedding, format, standardName);
					}
				}
			}
		}

		/// <summary>
		/// Adds widget rules on top of ValidateAnnotation: no /A action of any type, a non-empty
		/// /AP, and no /AA on any ancestor field reached through /Parent.
		/// </summary>
		private void ValidateWidget(PdfCosDictionary widget, int pageIndex, int annotationIndex, PdfAFormat format, string standardName) {
			PdfCosDictionary action = widget[PdfNames.A] as PdfCosDictionary;

			if (action != null) {
				errors.Add(new PdfAException(PdfAError.FieldWidgetActionIsNotAllowed, "Page " + pageIndex + " Widget annotation " + annotationIndex + ": Widget action is not allowed in a " + standardName + " document."));
			}

			PdfCosDictionary appearance = widget[PdfNames.AP] as PdfCosDictionary;

			// Unlike in ValidateAnnotation, a missing /AP is an error for widgets, and an empty
			// /AP dictionary counts as missing.
			if (appearance == null || appearance.Count == 0) {
				errors.Add(new PdfAException(PdfAError.FieldWidgetAppearanceIsMissing, "Page " + pageIndex + " Widget annotation " + annotationIndex + ": Widget normal appearance is mandatory in a " + standardName + " document."));
			}

			// Follows /Parent up to the first link that is not a dictionary, adding one error for
			// each ancestor that has /AA. The widget's own /AA is already reported by
			// ValidateAnnotation.
			for (PdfCosDictionary parent = widget[PdfNames.Parent] as PdfCosDictionary; parent != null; parent = (parent[PdfNames.Parent] as PdfCosDictionary)) {
				PdfCosDictionary additionalActions = parent[PdfNames.AA] as PdfCosDictionary;

				if (additionalActions != null) {
					errors.Add(new PdfAException(PdfAError.FieldWidgetAdditionalActionsAreNotAllowed, "Page " + pageIndex + " Widget annotation " + annotationIndex + ": Widget additional actions are not allowed in a " + standardName + " document."));
				}
			}
		}

		/// <summary>
		/// This is the step that recurses: it checks a resource dictionary's XObjects, fonts,
		/// graphics states, color spaces, patterns and shadings, and puts location in front of
		/// every message. It is reached from pages, annotation appearances, form XObjects and
		/// tiling patterns, so nested resources are checked at any depth. A null dictionary is
		/// allowed and does nothing.
		/// </summary>
		private void ValidateResources(PdfCosDictionary resources, string location, bool checkFontEmbedding, PdfAFormat format, string standardName) {
			if (resources == null) {
				return;
			}

			PdfCosDictionary xObjects = resources[PdfNames.XObject] as PdfCosDictionary;

			if (xObjects != null) {
				ValidateXObjects(xObjects, location, checkFontEmbedding, format, standardName);
			}

			PdfCosDictionary fonts = resources[PdfNames.Font] as PdfCosDictionary;

			if (fonts != null) {
				ValidateFonts(fonts, location, checkFontEmbedding, standardName);
			}

			PdfCosDictionary extGStates = resources[PdfNames.ExtGState] as PdfCosDictionary;

			if (extGStates != null) {
				ValidateExtGStates(extGStates, location, format, standardName);
			}

			PdfCosDictionary colorSpaces = resources[PdfNames.ColorSpace] as PdfCosDictionary;

			if (colorSpaces != null) {
				ValidateColorSpaces(colorSpaces, location, standardName);
			}

			PdfCosDictionary patterns = resources[PdfNames.Pattern] as PdfCosDictionary;

			if (patterns != null) {
				ValidatePatterns(patterns, location, checkFontEmbedding, format, standardName);
			}

			PdfCosDictionary shadings = resources[PdfNames.Shading] as PdfCosDictionary;

			if (shadings != null) {
				ValidateShadings(shadings, location);
			}
		}

		/// <summary>
		/// Each message location gets the XObject's resource name added. The transparency rules
		/// apply only to PdfA1b, while the image, form and PostScript checks run for every part.
		/// </summary>
		private void ValidateXObjects(PdfCosDictionary xObjects, string location, bool checkFontEmbedding, PdfAFormat format, string standardName) {
			string[] keys = xObjects.Keys;

			foreach (string name in keys) {
				PdfCosStream xObject = xObjects[name] as PdfCosStream;

				if (format == PdfAFormat.PdfA1b) {
					ValidateXObjectTransparency(xObject, location + " " + name, standardName);
				}

				// A missing /Subtype reads as an empty string and matches none of the three
				// branches below.
				string subtype = xObject.GetStringValue("/Subtype", "");

				if (subtype == "/Image") {
					ValidateImage(xObject, location + " " + name, standardName);
				}

				if (subtype == "/Form") {
					ValidateForm(xObject, location + " " + name, standardName);
				}

				if (subtype == "/PS") {
					errors.Add(new PdfAException(PdfAError.PostScriptFormXObjectIsNotAllowed, location + " " + name + " XObject resource: PostScript form XObject is not allowed in a " + standardName + " document."));
				}

				// Nested /Resources are validated under the caller's location, without the XObject
				// name added.
				PdfCosDictionary resources = xObject[PdfNames.Resources] as PdfCosDictionary;

				if (resources != null) {
					ValidateResources(resources, location, checkFontEmbedding, format, standardName);
				}
			}
		}

		/// <summary>
		/// Any /SMask other than the name /None is reported; an absent /SMask reads as /None and
		/// passes. A /Group whose /S is /Transparency is also reported, while other group types
		/// pass.
		/// </summary>
		private void ValidateXObjectTransparency(PdfCosStream xObject, string location, string standardName) {
			string softMask = xObject.GetStringValue("/SMask", "/None");

			if (softMask != "/None") {
				errors.Add(new PdfAException(PdfAError.XObjectSoftMaskIsNotAllowed, location + " XObject Resource: XObject softmask is not allowed in a " + standardName + " document."));
			}

			PdfCosDictionary group = xObject[PdfNames.Group] as PdfCosDictionary;

			if (group != null) {
				string groupSubtype = group.GetStringValue("/S", "");

				if (groupSubtype == "/Transparency") {
					errors.Add(new PdfAException(PdfAError.XObjectTransparencyGroupIsNotAllowed, location + " XObject Resource: XObject transparency group is not allowed in a " + standardName + " document."));
				}
			}
		}

		/// <summary>
		/// Each image key is checked on its own. /Interpolate is reported only when true. An absent
		/// /Intent defaults to /RelativeColorimetric and passes, and any value outside the four
		/// standard intents is reported.
		/// </summary>
		private void ValidateImage(PdfCosStream image, string location, string standardName) {
			if (image[PdfNames.Alternates] != null) {
				errors.Add(new PdfAException(PdfAError.ImageAlternatesKeyIsNotAllowed, location + " XObject Resource: /Alternates key in image XObject is not allowed in a " + standardName + " document."));
			}

			if (image[PdfNames.OPI] != null) {
				errors.Add(new PdfAException(PdfAError.ImageOPIKeyIsNotAllowed, location + " XObject Resource: /OPI key in image XObject is not allowed in a " + standardName + " document."));
			}

			bool interpolate = image.GetBoolValue("/Interpolate", false);

			if (interpolate) {
				errors.Add(new PdfAException(PdfAError.ImageInterpolateKeyIsNotAllowed, location + " XObject Resource: /Interpolate key in image XObject is not allowed in a " + standardName + " document."));
			}

			string intent = image.GetStringValue("/Intent", "/RelativeColorimetric");

			if (intent != "/RelativeColorimetric" && intent != "/AbsoluteColorimetric" && intent != "/Perceptual" && intent != "/Saturation") {
				errors.Add(new PdfAException(PdfAError.ImageRenderingIntentIsNotAllowed, location + " XObject Resource: /Intent key in image XObject has a value that is not allowed in a " + standardName + " document."));
			}
		}

		/// <summary>
		/// Reports each of /OPI, /Subtype2, /PS and /Ref by its presence alone, whatever its value.
		/// </summary>
		private void ValidateForm(PdfCosStream form, string location, string standardName) {
			if (form[PdfNames.OPI] != null) {
				errors.Add(new PdfAException(PdfAError.XObjectOPIKeyIsNotAllowed, location + " XObject Resource: /OPI key in form XObject is not allowed in a " + standardName + " document."));
			}

			if (form[PdfNames.Subtype2] != null) {
				errors.Add(new PdfAException(PdfAError.XObjectSubtype2KeyIsNotAllowed, location + " XObject Resource: /Subtype2 key in form XObject is not allowed in a " + standardName + " document."));
			}

			if (form[PdfNames.PS] != null) {
				errors.Add(new PdfAException(PdfAError.XObjectPSKeyIsNotAllowed, location + " XObject Resource: /PS key in form XObject is not allowed in a " + standardName + " document."));
			}

			if (form[PdfNames.Ref] != null) {
				errors.Add(new PdfAException(PdfAError.XObjectRefKeyIsNotAllowed, location + " XObject Resource: /Ref key in form XObject is not allowed in a " + standardName + " document."));
			}
		}

		/// <summary>
		/// Each font's resource name is added to the location before ValidateFont runs.
		/// </summary>
		private void ValidateFonts(PdfCosDictionary fonts, string location, bool checkFontEmbedding, string standardName) {
			string[] keys = fonts.Keys;

			foreach (string name in keys) {
				PdfCosDictionary font = fonts[name] as PdfCosDictionary;

				ValidateFont(font, location + " " + name, checkFontEmbedding, standardName);
			}
		}

		/// <summary>
		/// A font without its own /FontDescriptor is checked through its first /DescendantFonts
		/// entry. From then on, font refers to that descendant, so the subtype test below sees the
		/// descendant's subtype (for example /CIDFontType0 or /CIDFontType2) and not /Type0. A font
		/// still without a descriptor is reported as a standard 14 font, and its checks end there.
		/// </summary>
		private void ValidateFont(PdfCosDictionary font, string location, bool checkFontEmbedding, string standardName) {
			PdfCosDictionary fontDescriptor = font[PdfNames.FontDescriptor] as PdfCosDictionary;

			if (fontDescriptor == null) {
				PdfCosArray descendantFonts = font[PdfNames.DescendantFonts] as PdfCosArray;

				if (descendantFonts != null) {
					font = (descendantFonts[0] as PdfCosDictionary);

					if (font != null) {
						fontDescriptor = (font[PdfNames.FontDescriptor] as PdfCosDictionary);
					}
				}
			}

			if (fontDescriptor == null) {
				errors.Add(new PdfAException(PdfAError.StandardPdfFontIsNotAllowed, location + " Font Resource: Standard base 14 PDF fonts are not allowed in a " + standardName + " document."));

				return;
			}

			// Each embedding flag is true only when its entry is a stream.
			bool hasFontFile = !(fontDescriptor[PdfNames.FontFile] as PdfCosStream == null);
			bool hasFontFile2 = !(fontDescriptor[PdfNames.FontFile2] as PdfCosStream == null);
			bool hasFontFile3 = !(fontDescriptor[PdfNames.FontFile3] as PdfCosStream == null);
			string subtype = font.GetStringValue("/Subtype", "");

			// Type1 passes with either FontFile or FontFile3. TrueType and CIDFontType2 need
			// FontFile2, reported only when checkFontEmbedding is true. CIDFontType0 needs
			// FontFile3. Other subtypes, such as /Type3, get no embedding check.
			if (subtype == "/Type1" && !hasFontFile3 && !hasFontFile) {
				errors.Add(new PdfAException(PdfAError.Type1FontIsNotEmbedded, location + " Font Resource: Type1 font must be embedded in a " + standardName + " document."));
			}

			if (subtype == "/TrueType" || subtype == "/CIDFontType2") {
				if (!hasFontFile2) {
					if (checkFontEmbedding) {
						errors.Add(new PdfAException(PdfAError.TrueTypeFontIsNotEmbedded, location + " Font Resource: TrueType font must be embedded in a " + standardName + " document."));
					}
				}
			}

			if (subtype == "/CIDFontType0" && !hasFontFile3) {
				errors.Add(new PdfAException(PdfAError.Type0FontIsNotEmbedded, location + " Font Resource: Type0 font must be embedded in a " + standardName + " document."));
			}
		}

		private void ValidateExtGStates(PdfCosDictionary extGStates, string location, PdfAFormat format, string standardName) {
			string[] keys = extGStates.Keys;

			foreach (string name in keys) {

				PdfCosDictionary extGState = extGStates[name] as PdfCosDictionary;

				ValidateExtGState(extGState, location + " " + name, format, standardName);
			}
		}

		/// <summary>
		/// /TR is rejected whenever present, and /TR2 passes only when absent or /Default. /RI must
		/// be one of the same four intents allowed for images. The soft mask, blend mode and alpha
		/// rules run only for PdfA1b.
		/// </summary>
		private void ValidateExtGState(PdfCosDictionary extGState, string location, PdfAFormat format, string standardName) {
			if (extGState[PdfNames.TR] != null) {
				errors.Add(new PdfAException(PdfAError.ExtendedGraphicStateTRKeyIsNotAllowed, location + " Extended Graphic State Resource: /TR key is not allowed in an extended graphic state in a " + standardName + " document."));
			}

			string transferFunction = extGState.GetStringValue("/TR2", "/Default");

			if (transferFunction != "/Default") {
				errors.Add(new PdfAException(PdfAError.ExtendedGraphicStateTR2KeyIsNotAllowed, location + " Extended Graphic State Resource: /TR2 key with a value other than \"Default\" is not allowed in an extended graphic state in a " + standardName + " document."));
			}

			string renderingIntent = extGState.GetStringValue("/RI", "/RelativeColorimetric");

			if (renderingIntent != "/RelativeColorimetric" && renderingIntent != "/AbsoluteColorimetric" && renderingIntent != "/Perceptual" && renderingIntent != "/Saturation") {
				errors.Add(new PdfAException(PdfAError.ExtendedGraphicStateRenderingIntentIsNotAllowed, location + " Extended Graphic State Resource: Rendering intent \"" + renderingIntent + "\" is not allowed in an extended graphic state in a " + standardName + " document."));
			}

			if (format == PdfAFormat.PdfA1b) {
				string softMask = extGState.GetStringValue("/SMask", "/None");

				if (softMask != "/None") {
					errors.Add(new PdfAException(PdfAError.ExtendedGraphicStateSoftMaskIsNotAllowed, location + " Extended Graphic State Resource: Softmask is not allowed in an extended graphic state in a " + standardName + " document."));
				}

				// An absent /BM reads as /Normal. Only /Normal and /Compatible pass.
				string blendMode = extGState.GetStringValue("/BM", "/Normal");

				if (blendMode != "/Normal" && blendMode != "/Compatible") {
					errors.Add(new PdfAException(PdfAError.ExtendedGraphicStateBlendModeIsNotAllowed, location + " Extended Graphic State Resource: Blend mode \"" + blendMode + "\" is not allowed in an extended graphic state in a " + standardName + " document."));
				}

				// Stroke /CA and fill /ca must each equal exactly 1.0 when present, and an absent
				// value reads as 1.0. Example: /ca 0.5 adds one error, and /CA 0.5 with /ca 0.5
				// adds two.
				double alpha = extGState.GetNumberValue("/CA", 1.0);

				if (alpha < 1.0 || alpha > 1.0) {
					errors.Add(new PdfAException(PdfAError.ExtendedGraphicStateAlphaChannelIsNotAllowed, location + " Extended Graphic State Resource: Stroke alpha with a value less than 1 is not allowed in an extended graphic state in a " + standardName + " document."));
				}

				alpha = extGState.GetNumberValue("/ca", 1.0);

				if (alpha < 1.0 || alpha > 1.0) {
					errors.Add(new PdfAException(PdfAError.ExtendedGraphicStateAlphaChannelIsNotAllowed, location + " Extended Graphic State Resource: Fill alpha with a value less than 1 is not allowed in an extended graphic state in a " + standardName + " document."));
				}
			}
		}

		/// <summary>
		/// Only entries stored as arrays are examined, and among them only /Separation and
		/// /DeviceN, through the alternate space name at index 2. An alternate that is not a plain
		/// name fails the cast and adds nothing.
		/// </summary>
		private void ValidateColorSpaces(PdfCosDictionary colorSpaces, string location, string standardName) {
			bool usesRgb = false;
			bool usesCmyk = false;
			bool usesGray = false;
			string[] keys = colorSpaces.Keys;

			foreach (string name in keys) {
				PdfCosArray colorSpace = colorSpaces.GetKeyValueAsArray(name, null);

				if (colorSpace != null) {
					PdfCosName family = colorSpace[0] as PdfCosName;

					if (family != null) {
						if (family.Value == "/Separation") {
							PdfCosName separationAlternate = colorSpace[2] as PdfCosName;

							if (separationAlternate != null) {
								if (separationAlternate.Value == "/DeviceRGB") {
									usesRgb = true;
								}

								if (separationAlternate.Value == "/DeviceCMYK") {
									usesCmyk = true;
								}
							}
						}

						if (family.Value == "/DeviceN") {
							PdfCosName deviceNAlternate = colorSpace[2] as PdfCosName;

							if (deviceNAlternate != null) {
								if (deviceNAlternate.Value == "/DeviceRGB") {
									usesRgb = true;
								}

								if (deviceNAlternate.Value == "/DeviceCMYK") {
									usesCmyk = true;
								}
							}
						}
					}
				}
			}

			// Results are combined over the whole dictionary. For example, one Separation with a
			// /DeviceRGB alternate and another with a /DeviceCMYK alternate give the mix error,
			// plus one more error for each profile kind that was not detected.
			if (usesRgb && usesCmyk) {
				errors.Add(new PdfAException(PdfAError.RgbCmykMixIsNotAllowed, location + " ColorSpace Resource: RGB and CMYK colors cannot be used in the same time in a " + standardName + " document."));
			}

			// Unlike the page content check, each family here needs its matching profile: an RGB
			// alternate needs the RGB profile and a CMYK alternate needs the CMYK profile.
			if (usesGray || usesRgb) {
				if (!hasRgbOutputProfile) {
					errors.Add(new PdfAException(PdfAError.RgbOutputProfileDoesNotMatchDocumentContent, location + " ColorSpace Resource: ColorSpace uses RGB colors but the document Output Profile is not set to RGB."));
				}
			}

			if (usesGray || usesCmyk) {
				if (!hasCmykOutputProfile) {
					errors.Add(new PdfAException(PdfAError.CmykOutputProfileDoesNotMatchDocumentContent, location + " ColorSpace Resource: ColorSpace uses CMYK colors but the document Output Profile is not set to CMYK."));
				}
			}
		}

		/// <summary>
		/// Keys are mapped through PdfNames.GetMatchingName before the lookup. Tiling patterns
		/// (type 1, also the default when /PatternType is absent) have their /Resources validated
		/// with " Pattern Resource" added to the location. Shading patterns (type 2) have their
		/// /ExtGState and /Shading checked directly. Other type numbers are not checked.
		/// </summary>
		private void ValidatePatterns(PdfCosDictionary patterns, string location, bool checkFontEmbedding, PdfAFormat format, string standardName) {
			string[] keys = patterns.Keys;

			foreach (string name in keys) {
				PdfCosName matchingName = PdfNames.GetMatchingName(name);
				PdfCosDictionary pattern = patterns[matchingName] as PdfCosDictionary;

				switch (pattern.GetIntValue("/PatternType", 1)) {
				case 1:
					PdfCosDictionary resources = pattern[PdfNames.Resources] as PdfCosDictionary;

					if (resources == null) {
						break;
					}

					ValidateResources(resources, location + " " + name + " Pattern Resource", checkFontEmbedding, format, standardName);
					break;
				case 2:
					PdfCosDictionary extGState = pattern[PdfNames.ExtGState] as PdfCosDictionary;

					if (extGState != null) {
						ValidateExtGState(extGState, location + " " + name, format, standardName);
					}

					PdfCosDictionary shading = pattern[PdfNames.Shading] as PdfCosDictionary;

					if (shading != null) {
						ValidateShading(shading, location + " " + name);
					}
					break;
				}
			}
		}

		private void ValidateShadings(PdfCosDictionary shadings, string location) {
			string[] keys = shadings.Keys;

			foreach (string name in keys) {
				PdfCosDictionary shading = shadings[name] as PdfCosDictionary;

				ValidateShading(shading, location + " " + name);
			}
		}

		/// <summary>
		/// Only the names /DeviceGray, /DeviceRGB and /DeviceCMYK trigger a check, and any other
		/// value passes. /DeviceGray falls in both tests, so it needs both profiles. Example: a
		/// /DeviceGray shading with only an RGB profile gets the CMYK error.
		/// </summary>
		private void ValidateShading(PdfCosDictionary shading, string location) {
			string colorSpace = shading.GetKeyValueAsString(PdfNames.ColorSpace, "");

			if (colorSpace == "/DeviceGray" || colorSpace == "/DeviceRGB") {
				if (!hasRgbOutputProfile) {
					errors.Add(new PdfAException(PdfAError.RgbOutputProfileDoesNotMatchDocumentContent, location + " Shading Resource: Shading content uses RGB colors but the document Output Profile is not set to RGB."));
				}
			}

			if (colorSpace == "/DeviceGray" || colorSpace == "/DeviceCMYK") {
				if (!hasCmykOutputProfile) {
					errors.Add(new PdfAException(PdfAError.CmykOutputProfileDoesNotMatchDocumentContent, location + " Shading Resource: Shading content uses CMYK colors but the document Output Profile is not set to CMYK."));
				}
			}
		}

		/// <summary>
		/// Used by both the document open-action check and the annotation action check. The match
		/// is exact and case-sensitive, so an empty or unknown type is allowed.
		/// </summary>
		private bool IsForbiddenAction(string actionType) {
			return actionType == "/Launch" || actionType == "/Sound" || actionType == "/Movie" || actionType == "/ResetForm" || actionType == "/ImportData" || actionType == "/JavaScript";
		}

		/// <summary>
		/// Set by the constructor and read by ValidateDocument, ApplyConformanceStamp and every
		/// check that depends on the format.
		/// </summary>
		private PdfAFormat format;
		/// <summary>
		/// The part name inserted into most error messages, for example "PDF/A-2" for any part 2
		/// format.
		/// </summary>
		private string standardName;
		/// <summary>
		/// Collects every violation from one run. Validate clears it at the start, while Save
		/// relies on a new instance.
		/// </summary>
		private List<PdfAException> errors;
	}
}
