/*
 * Wraps a rich media annotation whose content, settings and placeholder are kept both as wrapper
 * objects in fields and as entries in the annotation dictionary; setters update a field and its
 * matching entry together. FlashPayload and FlashFile read and write only the first asset of the
 * content, creating the content and an asset when none exist. FlashPayload also links that asset
 * to the first instance of the first configuration. The isStandardAppearance flag decides how
 * BuildNormalAppearance works: it either draws the placeholder into a new appearance, or only
 * resets the matrix of a loaded appearance.
 */
using System;

using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

using Mivoza.Pdf.Forms;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// Specifies properties of a Rich Media Annotation.
    /// </summary>
    public class PdfRichMediaAnnotation : PdfAnnotation
    {
        #region ..Props..

        private PdfRichMediaSettings richMediaSettings;
        private PdfRichMediaContent richMediaContent;
        private PdfFormXObject placeHolder;

        #endregion

        #region ..Constructor..

        /// <summary>
        /// Initializes a PdfRichMediaAnnotation object.
        /// </summary>
        public PdfRichMediaAnnotation()
        {
            // A new annotation gets empty content and settings whose dictionaries are registered
            // at once, so the setters below find both fields non-null.
            AnnotationDictionary[PdfNames.Subtype] = PdfNames.RichMedia;
            annotationType = PdfAnnotationType.RichMedia;

            richMediaContent = new PdfRichMediaContent();
            AnnotationDictionary[PdfNames.RichMediaContent] = richMediaContent.CosDictionary;

            richMediaSettings = new PdfRichMediaSettings();
            AnnotationDictionary[PdfNames.RichMediaSettings] = richMediaSettings.CosDictionary;
        }

        internal PdfRichMediaAnnotation(PdfCosDictionary dictionary)
            : base(dictionary)
        {
            annotationType = PdfAnnotationType.RichMedia;

            // Loaded settings are wrapped; if they are absent, a default settings dictionary is
            // written into the annotation, so Settings is non-null right after loading.
            PdfCosDictionary settingsDictionary = AnnotationDictionary[PdfNames.RichMediaSettings] as PdfCosDictionary;
            if (settingsDictionary != null)
            {
                richMediaSettings = new PdfRichMediaSettings(settingsDictionary);
            }
            else
            {
                richMediaSettings = new PdfRichMediaSettings();
                AnnotationDictionary[PdfNames.RichMediaSettings] = richMediaSettings.CosDictionary;
            }

            // Content is not created when it is missing, so richMediaContent can stay null here;
            // FlashPayload creates it on demand.
            PdfCosDictionary contentDictionary = AnnotationDictionary[PdfNames.RichMediaContent] as PdfCosDictionary;
            if (contentDictionary != null)
            {
                richMediaContent = new PdfRichMediaContent(contentDictionary);
            }

            PdfCosDictionary mkDictionary = AnnotationDictionary[PdfNames.MK] as PdfCosDictionary;
            if (mkDictionary != null)
            {
                PdfCosStream iStream = mkDictionary[PdfNames.I] as PdfCosStream;
                if (iStream != null)
                {
                    placeHolder = new PdfFormXObject(iStream);
                }
            }

            if (appearance != null)
            {
                //the appearance defined in the AP dictionary will be used.
                isStandardAppearance = false;
            }
        }

        #endregion

        #region ..Public..

        /// <summary>
        /// Gets or sets RichMedia setting.
        /// </summary>
        public PdfRichMediaSettings Settings
        {
            get
            {
                return richMediaSettings;
            }
            internal set
            {
                richMediaSettings = value;
                // A null value removes the settings entry, after which the condition getters fall
                // back to their defaults.
                AnnotationDictionary[PdfNames.RichMediaSettings] = richMediaSettings != null ? richMediaSettings.CosDictionary : null;
            }
        }

        /// <summary>
        /// Gets or sets RichMedia content.
        /// </summary>
        public PdfRichMediaContent RichMediaContent
        {
            get
            {
                return richMediaContent;
            }
            internal set
            {
                // A null value removes the RichMediaContent entry.
                richMediaContent = value;
                AnnotationDictionary[PdfNames.RichMediaContent] = richMediaContent != null ? richMediaContent.CosDictionary : null;
            }
        }

        /// <summary>
        /// Gets or sets the Flash Payload.
        /// Assumes that Flash payload will be the first and only Asset in the Assets dictionary.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">FlashPayload cannot be null.</exception>
        public byte[] FlashPayload
        {
            get
            {
                byte[] payload = null;
                // The result is null unless the content, at least one asset and a file attachment
                // on that asset's specification all exist; only asset 0 is read.
                if(richMediaContent != null && richMediaContent.Assets != null && richMediaContent.Assets.Count > 0 && richMediaContent.Assets[0].FileSpecification.FileAttachment != null)
                {
                    payload = richMediaContent.Assets[0].FileSpecification.FileAttachment.EmbeddedFile.FileData;
                }
                return payload;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("FlashPayload", "FlashPayload data cannot be null.");
                }

                if (richMediaContent == null)
                {
                    richMediaContent = new PdfRichMediaContent();
                    AnnotationDictionary[PdfNames.RichMediaContent] = richMediaContent.CosDictionary;
                }

                PdfRichMediaAsset asset = new PdfRichMediaAsset("FlashData", value);
                // With no assets, a new collection holds the new asset; otherwise asset 0 is
                // replaced by a new asset object and any later assets stay.
                if (richMediaContent.Assets == null || richMediaContent.Assets.Count == 0)
                {
                    richMediaContent.Assets = new PdfRichMediaAssetCollection();
                    richMediaContent.Assets.Add(asset);
                }
                else
                {
                    richMediaContent.Assets[0] = new PdfRichMediaAsset("FlashData", value);
                }
                // Every set appends one configuration, and one instance to the first
                // configuration; only Configurations[0].Instances[0] receives the link to asset 0.
                richMediaContent.Configurations.Add(new PdfRichMediaConfiguration());
                richMediaContent.Configurations[0].Instances.Add(new PdfRichMediaInstance());
                richMediaContent.Configurations[0].Instances[0].Asset = richMediaContent.Assets[0];				
            }
        }

        /// <summary>
        /// Indicates the action to take to activate and play, display or execute the annotation content (Optional; default is ExplicitActivation).
        /// </summary>
        public PdfRichMediaActivationCondition ActivationCondition
        {
            get
            {
                // ExplicitActivation is returned when the settings or their MediaActivation are
                // missing.
                PdfRichMediaActivationCondition activationCondition = PdfRichMediaActivationCondition.ExplicitActivation;
                if (richMediaSettings != null && richMediaSettings.MediaActivation != null)
                {
                    activationCondition = richMediaSettings.MediaActivation.ActivationCondition;
                }
                return activationCondition;
            }
            set
            {
                // If the settings were cleared, they are recreated and registered before the
                // condition is written.
                if (richMediaSettings == null)
                {
                    richMediaSettings = new PdfRichMediaSettings();
                    AnnotationDictionary[PdfNames.RichMediaSettings] = richMediaSettings.CosDictionary;
                }
                richMediaSettings.MediaActivation.ActivationCondition = value;
            }
        }

        /// <summary>
        /// Indicates the action to take to deactivate and stop playing, displaying or executing the annotation content (Optional).
        /// </summary>
        public PdfRichMediaDeactivationCondition DeactivationCondition
        {
            get
            {
                // The ExplicitDeactivation default applies only when the settings are null.
                PdfRichMediaDeactivationCondition deactivationCondition = PdfRichMediaDeactivationCondition.ExplicitDeactivation;
                if (richMediaSettings != null)
                {
                    deactivationCondition = richMediaSettings.MediaDeactivation.DeactivationCondition;
                }                
                return deactivationCondition;
            }
            set
            {
                if (richMediaSettings == null)
                {
                    richMediaSettings = new PdfRichMediaSettings();
                    AnnotationDictionary[PdfNames.RichMediaSettings] = richMediaSettings.CosDictionary;
                }
                richMediaSettings.MediaDeactivation.DeactivationCondition = value;
            }
        }

        /// <summary>
        /// Gets or sets placeholder content (Optional).
        /// placeHolder must be image or Form object.
        /// Use null for no content.
        /// </summary>
        public PdfFormXObject Placeholder
        {
            get
            {
                return placeHolder;
            }
            set
            {
                // Assigning the current placeholder skips both the MK update and the rebuild.
                if (placeHolder != value)
                {
                    placeHolder = value;
                    if (placeHolder != null)
                    {
                        PdfCosDictionary mkDictionary = AnnotationDictionary[PdfNames.MK] as PdfCosDictionary;
                        if (mkDictionary == null)
                        {
                            mkDictionary = new PdfCosDictionary();
                            AnnotationDictionary[PdfNames.MK] = mkDictionary;		
                        }
                        mkDictionary[PdfNames.I] = placeHolder.ContentStreamContainer;                       
                    }
                    else
                    {
                        PdfCosDictionary mkDictionary = AnnotationDictionary[PdfNames.MK] as PdfCosDictionary;
                        if (mkDictionary != null)
                        {
                            mkDictionary[PdfNames.I] = null;

                            //remove MK dictionary if empty.
                            if (mkDictionary.Count == 0)
                            {
                                AnnotationDictionary[PdfNames.MK] = null;
                            }
                        }
                    }

                    // Any placeholder change switches to the standard appearance, so a loaded AP
                    // is replaced by the placeholder drawing, or by no normal appearance when the
                    // placeholder is cleared.
                    isStandardAppearance = true;
                    BuildNormalAppearance();
                }
            }
        }

        #endregion

        internal override void BuildNormalAppearance()
        {
            if (isStandardAppearance)
            {
                if (placeHolder != null)
                {
                    //the placeholder is scaled to the annotation rectangle.
                    double aw = 0, ah = 0;
                    // StandardRectangle is preferred, then VisualRectangle; with neither, the
                    // appearance is 0 by 0.
                    if (StandardRectangle != null)
                    {
                        aw = StandardRectangle.Width;
                        ah = StandardRectangle.Height;
                    }
                    else if (VisualRectangle != null)
                    {
                        aw = VisualRectangle.Width;
                        ah = VisualRectangle.Height;
                    }

					PdfAnnotationAppearance placeholderAppearance = new PdfAnnotationAppearance(aw, ah);
					placeholderAppearance.Graphics.DrawFormXObject(placeHolder, 0, 0, placeholderAppearance.Width, placeholderAppearance.Height);
                    NormalAppearance = placeholderAppearance;
                }
                else
                {
                    // Without a placeholder the annotation has no normal appearance.
                    NormalAppearance = null;
                }
                return;
            }

            // A loaded appearance keeps its content; only its Matrix entry is replaced with the
            // result of BuildFitMatrix.
            var matrixArray = BuildFitMatrix();
            appearance.ContentStreamContainer[PdfNames.Matrix] = matrixArray;
        }

        /// <summary>
        /// Gets or sets the name of application for Flash Payload.
        /// Assumes that Flash payload will be the first and only Asset in the Assets dictionary.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">FlashFile cannot be null or empty.</exception>
        public string FlashFile
        {
            get
            {
                // Returns an empty string, not null, when the first asset, its specification or
                // its attachment is missing; the name comes from the file specification rather
                // than from AssetName.
                string flashFile = "";
                if (richMediaContent != null && richMediaContent.Assets != null && richMediaContent.Assets.Count > 0 && richMediaContent.Assets[0].FileSpecification != null && richMediaContent.Assets[0].FileSpecification.FileAttachment != null)
                {
                    flashFile = richMediaContent.Assets[0].FileSpecification.FileName;
                }
                return flashFile;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("FlashFile", "FlashFile cannot be null or empty.");
                }

                // Both the file name and the asset name change, and only on the first asset; with
                // no content or no assets an empty payload is made first, which a later FlashPayload
                // replaces, name and all.
                if (richMediaContent == null || richMediaContent.Assets == null || richMediaContent.Assets.Count == 0)
                {
                    FlashPayload = new byte[0];
                }
                richMediaContent.Assets[0].FileSpecification.FileName = value;
                richMediaContent.Assets[0].AssetName = value;
            }
        }
    }
}
