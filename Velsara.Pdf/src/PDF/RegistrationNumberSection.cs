/*
 * Builds and draws the italic line under a document item that shows its batch or serial number,
 * expiry date, warranty and, optionally, its note. The constructor fixes the section's x position
 * and width from the page padding and width. DrawSection writes the text with wrapping, and
 * GetRegistrationNumberSectionRowCount wraps the same text with the same font and width so callers
 * can reserve vertical space first. Both build the text through GetRegistrationNumberSectionText
 * and skip items for which CanShowRegistrationNumberSection is false.
 */
using Velsara.Common.Interfaces;
using Velsara.Common.Services;
using Velsara.Pdf.Extensions;
using System;
using System.Globalization;
using System.Resources;
using Mivoza.Pdf;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Text;
using static Velsara.Common.Extensions.CommonExtensions;

namespace Velsara.Pdf.PDF
{
    public class RegistrationNumberSection
    {
        private readonly PdfUnicodeTrueTypeFont fontItalic;
        private readonly CultureInfo pdfCultureInfo;
        private readonly ResourceManager pdfResourceManager;
        private readonly bool canPrintNote;
        private readonly double sectionXPosition;
        private readonly double sectionWidth;
        /// <summary>
        /// Extra indent of the section beyond the page's left padding, in the same units as that
        /// padding.
        /// </summary>
        private const int SectionLeftPadding = 8;

        public RegistrationNumberSection(ResourceManager pdfResourceManager, PdfUnicodeTrueTypeFont fontItalic, CultureInfo cultureInfo, bool canPrintNote, double pdfLeftPagePadding, double pdfPageWidth)
        {
            this.pdfResourceManager = pdfResourceManager;
            this.fontItalic = fontItalic;
            this.pdfCultureInfo = cultureInfo;
            this.canPrintNote = canPrintNote;
            // Example: a left padding of 40 and a page width of 595 give x = 48 and a width of 595
            // − 48 − 40 = 507. The section then ends at 555, one left padding short of the page's
            // right edge.
            this.sectionXPosition = pdfLeftPagePadding + SectionLeftPadding;
            this.sectionWidth = pdfPageWidth - this.sectionXPosition - pdfLeftPagePadding;
        }

        /// <summary>
        /// The passed options are changed in place: alignment, X, width and font are overwritten,
        /// and ySectionPosition is added to the current Y as an offset rather than set as an
        /// absolute position. The caller sees these changes after the call.
        /// </summary>
        public void DrawSection(
            PdfStringLayoutOptions slo,
            PdfStringAppearanceOptions sao,
            IPrintableRegistrationNumberDocumentItem documentItem,
            double ySectionPosition,
            PdfPage pdfPage)
        {
            if (!CanShowRegistrationNumberSection(documentItem))
            {
                return;
            }

            slo.HorizontalAlign = PdfStringHorizontalAlign.Left;
            slo.X = this.sectionXPosition;
            slo.Y += ySectionPosition;
            slo.Width = this.sectionWidth;

            sao.Font = this.fontItalic;

            var regNumText = GetRegistrationNumberSectionText(documentItem);
            pdfPage.Graphics.DrawContentAndWrapIfNeeded(slo, sao, regNumText);
        }

        /// <summary>
        /// Builds the text piece by piece: the registration label and name, then "exp." with the
        /// date, then the warranty, then the note, with comma separators. Example: Batch named A12
        /// with an expiry and a lifelong warranty gives the Batch label, " A12, exp. dd.MM.yyyy, "
        /// and the warranty text.
        /// </summary>
        private string GetRegistrationNumberSectionText(IPrintableRegistrationNumberDocumentItem documentItem)
        {
            string regNumText = string.Empty;

            if (CanShowBatchOrSerialNumberText(documentItem))
            {
                if (documentItem.RegistrationNumberEnum == Common.Constants.Enums.RegistrationNumberEnum.Batch)
                {
                    regNumText = GetLocalizedString("Batch");
                }
                else if (documentItem.RegistrationNumberEnum == Common.Constants.Enums.RegistrationNumberEnum.SerialNumber)
                {
                    regNumText = GetLocalizedString("SerialNumberShortcut");
                }
                // Reached only when the name is non-empty. For non-None values other than Batch
                // and SerialNumber, no label is added and only the name follows.
                regNumText += $" {documentItem.RegistrationNumberName ?? string.Empty}";
            }

            if (documentItem.ExpirationDate != null)
            {
                if (!string.IsNullOrWhiteSpace(documentItem.RegistrationNumberName))
                {
                    regNumText += ", ";
                }
                // Uses a fixed pattern with literal dots, and the "exp." prefix is not localized;
                // neither follows pdfCultureInfo.
                regNumText += $"exp. {documentItem.ExpirationDate.Value.ToString("dd.MM.yyyy")}";
            }

            if (documentItem.WarrantyUnit != Common.Constants.Enums.WarrantyUnitEnum.None)
            {
                if (!string.IsNullOrWhiteSpace(regNumText))
                {
                    regNumText += ", ";
                }
                regNumText += GetWarrantySectionText(documentItem);
            }

            // A comma separator and the note are added whenever canPrintNote is set; a null note
            // interpolates as an empty string.
            if (canPrintNote)
            {
                regNumText += $", {documentItem.Note}";
            }

            return regNumText;
        }

        /// <summary>
        /// Gives the warranty label, then the length unless the warranty is lifelong, then the unit
        /// word inflected for the length. Example: Month with length 3 gives the label, " 3 " and
        /// the month word for 3; a null length inflects as 0.
        /// </summary>
        private string GetWarrantySectionText(IPrintableRegistrationNumberDocumentItem documentItem)
        {
            string warrantyText = GetLocalizedString("Warranty");
            if (documentItem.WarrantyLength != null && documentItem.WarrantyUnit != Common.Constants.Enums.WarrantyUnitEnum.Lifelong)
            {
                warrantyText += $" {documentItem.WarrantyLength}";
            }

            warrantyText += $" {GetWarrantyUnitText(documentItem.WarrantyUnit, documentItem.WarrantyLength ?? 0)}";

            return warrantyText;
        }

        /// <summary>
        /// Creates an InflectionService for the PDF culture on each call. Hour, day, month and year
        /// words come from it by quantity, and Lifelong comes from the resources. Any other value,
        /// None included, throws; its only caller reaches it only when the unit is not None.
        /// </summary>
        private string GetWarrantyUnitText(Common.Constants.Enums.WarrantyUnitEnum warrantyUnit, int unitQuantity)
        {
            var inflectionService = new InflectionService(this.pdfCultureInfo);

            switch (warrantyUnit)
            {
                case Common.Constants.Enums.WarrantyUnitEnum.Hour:
                    return inflectionService.GetInflectedHourWord(unitQuantity);
                case Common.Constants.Enums.WarrantyUnitEnum.Day:
                    return inflectionService.GetInflectedDayWord(unitQuantity);
                case Common.Constants.Enums.WarrantyUnitEnum.Month:
                    return inflectionService.GetInflectedMonthWord(unitQuantity);
                case Common.Constants.Enums.WarrantyUnitEnum.Year:
                    return inflectionService.GetInflectedYearWord(unitQuantity);
                case Common.Constants.Enums.WarrantyUnitEnum.Lifelong:
                    return GetLocalizedString("WarrantyUnitLifelong");
                default:
                    throw new NotImplementedException("Neexistující záruka na PDF položce");
            }
        }

        /// <summary>
        /// Looks the key up in the PDF resources for the PDF culture, not for the thread's culture.
        /// </summary>
        private string GetLocalizedString(string resource)
        {
            return this.pdfResourceManager.GetString(resource, this.pdfCultureInfo);
        }

        /// <summary>
        /// Number text needs both a non-None type and a non-empty name.
        /// </summary>
        private static bool CanShowBatchOrSerialNumberText(IPrintableRegistrationNumberDocumentItem documentItem)
        {
            return documentItem.RegistrationNumberEnum.NotIn(Common.Constants.Enums.RegistrationNumberEnum.None)
                    && !string.IsNullOrEmpty(documentItem.RegistrationNumberName);
        }

        /// <summary>
        /// Public and static, so layout code can check an item without an instance; it is true when
        /// any of type, expiry or warranty is set. An item with a type but no name passes here, yet
        /// gets no number text.
        /// </summary>
        public static bool CanShowRegistrationNumberSection(IPrintableRegistrationNumberDocumentItem documentItem)
        {
            return documentItem.RegistrationNumberEnum.NotIn(Common.Constants.Enums.RegistrationNumberEnum.None)
                || documentItem.ExpirationDate != null
                || documentItem.WarrantyUnit != Common.Constants.Enums.WarrantyUnitEnum.None;
        }

        /// <summary>
        /// Returns how many wrapped lines the text takes, or 0 when the section is skipped. It
        /// wraps with fontItalic and sectionWidth, the same font and width DrawSection sets, so the
        /// reserved height matches what is drawn.
        /// </summary>
        public int GetRegistrationNumberSectionRowCount(IPrintableRegistrationNumberDocumentItem documentItem)
        {
            if (!CanShowRegistrationNumberSection(documentItem))
            {
                return 0;
            }

            var regNumText = this.GetRegistrationNumberSectionText(documentItem);
            return PdfTextEngine.WrapString(regNumText, this.fontItalic, this.sectionWidth, true).Count;
        }
    }
}
