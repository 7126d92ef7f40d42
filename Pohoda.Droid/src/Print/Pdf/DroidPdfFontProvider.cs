/*
 * Supplies three Arial TrueType font streams for PDF generation on Android. Before opening them it
 * makes sure a "fonts" folder exists under the document share directory. It then copies each font
 * from the app's bundled assets into that folder, skipping any file that is already there. As a
 * result the copy happens once and later calls reuse the files. The streams are opened here, left
 * open, and handed over through the caller's dictionary under fixed keys.
 */
using System.Collections.Generic;
using System.IO;
using Android.App;
using MvvmCross;
using MvvmCross.Platforms.Android;
using Pohoda.Core.Print.Pdf;

namespace Pohoda.Droid.Print.Pdf
{
    public class DroidPdfFontProvider : PdfFontProviderBase
    {
        /// <summary>
        /// Resolved again on every access, so the assets come from whichever activity is on top at
        /// the moment of the copy.
        /// </summary>
        private Android.App.Activity AndroidContext => Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;

        public override void AddFontsToPdfContext(Dictionary<string, object> context)
        {
            // Must run before the streams are opened, because FileMode.Open throws
            // FileNotFoundException when a font file is missing.
            CopyFontsWhenNotExist();

            var arialStream = new FileStream(GetArialFontPath(), FileMode.Open);
            var arialBoldStream = new FileStream(GetArialBoldFontPath(), FileMode.Open);
            var arialNarrowStream = new FileStream(GetArialNarrowFontPath(), FileMode.Open);

            // Dictionary.Add throws ArgumentException when a key is already present, so the same
            // dictionary can't be filled twice.
            context.Add("arialStream", arialStream);
            context.Add("arialBoldStream", arialBoldStream);
            context.Add("arialNarrowStream", arialNarrowStream);
        }

        private void CopyFontsWhenNotExist()
        {
            var fontDirPath = GetFontDirPath();
            if (!Directory.Exists(fontDirPath))
            {
                Directory.CreateDirectory(fontDirPath);
            }

            var intArialFilePath = GetArialFontPath();
            // Only existence is checked, so a font file already present is never overwritten from
            // the assets.
            if (!File.Exists(intArialFilePath))
            {
                using (var assetStream = AndroidContext.Assets.Open("fonts/arial.ttf"))
                using (var fileStream = File.OpenWrite(intArialFilePath))
                {
                    assetStream.CopyTo(fileStream);
                }
            }

            var intArialBoldFilePath = GetArialBoldFontPath();
            if (!File.Exists(intArialBoldFilePath))
            {
                var assetStream = AndroidContext.Assets.Open("fonts/arialBold.ttf");
                using (var fileStream = File.OpenWrite(intArialBoldFilePath))
                {
                    assetStream.CopyTo(fileStream);
                }
            }

            var intArialNarrowFilePath = GetArialNarrowFontPath();
            if (!File.Exists(intArialNarrowFilePath))
            {
                var assetStream = AndroidContext.Assets.Open("fonts/arialNarrow.ttf");
                using (var fileStream = File.OpenWrite(intArialNarrowFilePath))
                {
                    assetStream.CopyTo(fileStream);
                }
            }
        }

        private string GetArialFontPath()
        {
            return Path.Combine(GetFontDirPath(), "arial.ttf");
        }

        private string GetArialBoldFontPath()
        {
            return Path.Combine(GetFontDirPath(), "arialBold.ttf");
        }

        private string GetArialNarrowFontPath()
        {
            return Path.Combine(GetFontDirPath(), "arialNarrow.ttf");
        }

        /// <summary>
        /// All three font files share this folder, which lives under the directory FileService
        /// reports for shared documents.
        /// </summary>
        private string GetFontDirPath()
        {
            return Path.Combine(GetExportedDocumentDirPath(), "fonts");
        }

        private string GetExportedDocumentDirPath()
        {
            return FileService.GetDocumentShareDirPath();
        }
    }
}
