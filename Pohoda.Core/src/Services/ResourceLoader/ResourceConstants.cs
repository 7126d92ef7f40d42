/*
 * Names resources by folder and file: MainResourceFolder is the common prefix, Folders holds full
 * folder paths, and CssFiles, ImageFiles and SoundFiles hold the file names within those folders.
 * These strings fit the folder and resourceName parameters of IResourceLoaderService.
 */
namespace Pohoda.Core.Services.ResourceLoader
{
    public static class ResourceConstants
    {
        // Main folder in assembly
        public const string MainResourceFolder = "Resources.";

        #region Folders

        /// <summary>
        /// Each value repeats the "Resources." prefix as a literal instead of building on
        /// MainResourceFolder, so a change to the prefix needs matching edits here. Unlike
        /// MainResourceFolder, these values have no trailing dot.
        /// </summary>
        public static class Folders
        {
            // Folder for css files
            public const string Css = "Resources.Css";

            // Folder for images
            public const string Images = "Resources.Images";

            // Folder for sound files
            public const string Sounds = "Resources.Sounds";
        }

        #endregion

        #region Css files

        /// <summary>
        /// Minified stylesheet names that belong with Folders.Css.
        /// </summary>
        public static class CssFiles
        {
            public const string Bootstrap = "bootstrap.min.css";

            public const string Main = "main.min.css";

            public const string Progress = "progress.min.css";
        }

        #endregion

        #region Image files

        /// <summary>
        /// Mixes SVG and PNG names, so callers can't assume a single image format.
        /// </summary>
        public static class ImageFiles
        {
            public const string Pro = "ico_mPH_Pro.svg";

            public const string Basic = "ico_mPH_Basic.svg";

            public const string InvoicingBackground = "ig_fakturace_pod_palcem_android_bgr.png";

            public const string InvoicingClaimArrow = "ig_fakturace_pod_palcem_android_claim_arrow.png";

            public const string InvoicingCta = "ig_fakturace_pod_palcem_android_CTA.png";

            public const string BonusLimitsStartDate = "bonus_limits_dialog_start_date.svg";

            public const string BonusLimitsStartDateForNew = "bonus_limits_dialog_start_date_new.svg";

            public const string BonusLimitsCheckGreen = "bonus_limits_dialog_green_check.svg";
        }

        #endregion

        #region Sound files

        /// <summary>
        /// Sound names; Beep and Error are both WAV files.
        /// </summary>
        public static class SoundFiles
        {
            public const string Beep = "beep.wav";

            public const string Error = "error.wav";
        }

        #endregion
    }
}
