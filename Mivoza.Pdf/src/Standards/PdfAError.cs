namespace Mivoza.Pdf.Standards
{
	/// <summary>
	/// Specifies the PDF/A validation error type.
	/// </summary>
	public enum PdfAError
	{
		/// <summary>
		/// The document is not a standard PDF/A document or is malformed.
		/// </summary>
		InvalidPdfADocument,

		/// <summary>
		/// PDF/A documents should not contain attachments.
		/// </summary>
		DocumentAttachmentsAreNotAllowed,

		/// <summary>
		/// PDF/A documents should not contain optional content.
		/// </summary>
		OptionalContentIsNotAllowed,

		/// <summary>
		/// PDF/A documents should not contain additional actions (Open Action).
		/// </summary>
		DocumentAdditionalActionsAreNotAllowed,

		/// <summary>
		/// PDF/A document open action type is not allowed.
		/// </summary>
		DocumentOpenActionTypeIsNotAllowed,

		/// <summary>
		/// Document metadata is missing.
		/// </summary>
		DocumentMetadataIsMissing,

		/// <summary>
		/// PDF/A documents should not contain AcroForm with NeedAppearances key.
		/// </summary>
		DocumentAcroFormNeedAppearancesKeyIsNotAllowed,

		/// <summary>
		/// PDF/A documents forms should use Reset, Hide or Submit action. Other action types are not allowed.
		/// </summary>
		FieldWidgetActionIsNotAllowed,

		/// <summary>
		/// PDF/A documents should not contain additional widget actions.
		/// </summary>
		FieldWidgetAdditionalActionsAreNotAllowed,

		/// <summary>
		/// PDF/A documents widget annotation should have appearance stream.
		/// </summary>
		FieldWidgetAppearanceIsMissing,

		/// <summary>
		/// PDF/A documents should not contain form field additional actions (JS, C, Rename, E...).
		/// </summary>
		FieldAdditionalActionsAreNotAllowed,

		/// <summary>
		/// PDF/A documents forms should not contain annotation type. Only annotation types specified in PDF/A are allowed.
		/// </summary>
		AnnotationTypeIsNotAllowed,

		/// <summary>
		/// PDF/A documents should not contain additional annotation actions (E, X, D, U, Fo, Bl, O, PO...).
		/// </summary>
		AnnotationAdditionalActionsAreNotAllowed,

		/// <summary>
		/// PDF/A documents should not contain annotation with opacity set.
		/// </summary>
		AnnotationOpacityIsNotAllowed,

		/// <summary>
		/// PDF/A documents should contain annotation F key.
		/// </summary>
		AnnotationFKeyIsMissing,

		/// <summary>
		/// PDF/A documents should not contain invisible annotations.
		/// </summary>
		AnnotationIsNotVisible,

		/// <summary>
		/// PDF/A documents should not contain annotation that can be hidden.
		/// </summary>
		AnnotationIsHidden,

		/// <summary>
		/// PDF/A documents should contain annotation that can be printed.
		/// </summary>
		AnnotationIsNotPrintable,

		/// <summary>
		/// PDF/A documents should not contain text annotations with zoom set.
		/// </summary>
		TextAnnotationCanBeZoomed,

		/// <summary>
		/// PDF/A documents should not contain text annotations with rotation set.
		/// </summary>
		TextAnnotationCanBeRotated,

		/// <summary>
		/// PDF/A documents annotations should have RGB color.
		/// </summary>
		AnnotationColorIsNotRgb,

		/// <summary>
		/// PDF/A documents annotations should have RGB interior color.
		/// </summary>
		AnnotationInteriorColorIsNotRgb,

		/// <summary>
		/// PDF/A documents annotations appearance should contain normal appearance stream.
		/// </summary>
		AnnotationNormalAppearanceIsMissing,

		/// <summary>
		/// PDF/A documents should not contain annotations with rollover appearance streams or down appearance streams.
		/// </summary>
		AnnotationAppearancesAreNotAllowed,

		/// <summary>
		/// An appearance stream of the annotation for an annotation appearance is invalid.
		/// </summary>
		AnnotationAppearanceIsInvalid,

		/// <summary>
		/// PDF/A documents should not contain form fields or annotations with Launch, Movie, Sound or JavaScript action.
		/// </summary>
		AnnotationActionTypeIsNotAllowed,

		/// <summary>
		/// PDF/A documents should not contain XObject SMask key.
		/// </summary>
		XObjectSoftMaskIsNotAllowed,

		/// <summary>
		/// PDF/A documents should not contain XObject transparency group.
		/// </summary>
		XObjectTransparencyGroupIsNotAllowed,

		/// <summary>
		/// PDF/A documents should not contain extended graphics state SMask key.
		/// </summary>
		ExtendedGraphicStateSoftMaskIsNotAllowed,

		/// <summary>
		/// PDF/A documents should not contain extended graphics state BM key.
		/// </summary>
		ExtendedGraphicStateBlendModeIsNotAllowed,

		/// <summary>
		/// PDF/A documents should not contain extended graphics state CA key.
		/// </summary>
		ExtendedGraphicStateAlphaChannelIsNotAllowed,

		/// <summary>
		/// PDF/A documents should not contain extended graphics state TR key.
		/// </summary>
		ExtendedGraphicStateTRKeyIsNotAllowed,

		/// <summary>
		/// PDF/A documents should not contain extended graphics state TR2 key.
		/// </summary>
		ExtendedGraphicStateTR2KeyIsNotAllowed,

		/// <summary>
		/// PDF/A documents should not contain extended graphics state RI key.
		/// </summary>
		ExtendedGraphicStateRenderingIntentIsNotAllowed,

		/// <summary>
		/// PDF/A documents should not contain image Alternate key.
		/// </summary>
		ImageAlternatesKeyIsNotAllowed,

		/// <summary>
		/// PDF/A documents should not contain image OPI key.
		/// </summary>
		ImageOPIKeyIsNotAllowed,

		/// <summary>
		/// PDF/A documents should not contain image Interpolate key.
		/// </summary>
		ImageInterpolateKeyIsNotAllowed,

		/// <summary>
		/// PDF/A documents should not contain image RI key.
		/// </summary>
		ImageRenderingIntentIsNotAllowed,

		/// <summary>
		/// PDF/A documents should not contain XObject OPI key.
		/// </summary>
		XObjectOPIKeyIsNotAllowed,

		/// <summary>
		/// PDF/A documents should not contain XObject 2nd generation subtype.
		/// </summary>
		XObjectSubtype2KeyIsNotAllowed,

		/// <summary>
		/// PDF/A documents should not contain XObject PS key.
		/// </summary>
		XObjectPSKeyIsNotAllowed,

		/// <summary>
		/// PDF/A documents should not contain XObject Ref key.
		/// </summary>
		XObjectRefKeyIsNotAllowed,

		/// <summary>
		/// PDF/A documents should not contain PostScript form XObject.
		/// </summary>
		PostScriptFormXObjectIsNotAllowed,

		/// <summary>
		/// PDF/A documents should not contain standard PDF fonts.
		/// </summary>
		StandardPdfFontIsNotAllowed,

		/// <summary>
		/// PDF/A documents all font must be embedded.
		/// </summary>
		Type1FontIsNotEmbedded,

		/// <summary>
		/// PDF/A documents all font must be embedded.
		/// </summary>
		TrueTypeFontIsNotEmbedded,

		/// <summary>
		/// PDF/A documents all font must be embedded.
		/// </summary>
		Type0FontIsNotEmbedded,

		/// <summary>
		/// PDF/A documents should not contain RGB and CMYK mix in output intent.
		/// </summary>
		RgbCmykMixIsNotAllowed,

		/// <summary>
		/// PDF/A documents output intent RGB profile should match document content.
		/// </summary>
		RgbOutputProfileDoesNotMatchDocumentContent,

		/// <summary>
		/// PDF/A documents output intent CMYK profile should match document content.
		/// </summary>
		CmykOutputProfileDoesNotMatchDocumentContent
	}
}
