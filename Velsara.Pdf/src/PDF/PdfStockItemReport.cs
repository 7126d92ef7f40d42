/*
 * Lays out a stock item sales report as rows of equal-width text columns, passing a running Y
 * offset into each step and taking the new one back. GenerateContent draws, in order, a header row
 * with a rule, one row per item, a subtotal row per unit of measurement, and a grand total row. It
 * starts a new page before an item or subtotal row when one line no longer fits. Iterator methods
 * produce the cell text and add a registration number column only when the report both asks for
 * one and has one, so every row keeps the same column count. Drawing mutates the shared
 * StringLayout and StringAppearance objects and the Size of the shared fonts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velsara.Common.Extensions;
using Velsara.Common.Models;
using Velsara.Pdf.Extensions;
using Mivoza.Pdf.Graphics;

namespace Velsara.Pdf.PDF
{
    public class PdfStockItemReport : PdfReportCommon<StockItemReportBase>
    {
        private const double MarginAfterTableHeader = 6;
        /// <summary>
        /// Shows two to four decimals: 3.5 becomes "3.50" and 1.23456 becomes "1.2346".
        /// </summary>
        private const string QuantityFormat = "0.00##";

        public PdfStockItemReport(StockItemReportBase reportData, Dictionary<string, object> context, string createdInLabel)
            : base(reportData, context, createdInLabel)
        {
        }

        /// <summary>
        /// usedHeightOfPage is the Y position on the current page where the next content starts.
        /// </summary>
        protected override double GenerateContent(double usedHeightOfPage)
        {
            usedHeightOfPage = AddItemTemplateHeader(usedHeightOfPage);
            usedHeightOfPage = AddItemTemplateLines(usedHeightOfPage);
            usedHeightOfPage = AddUnitOfMeasurementSummary(usedHeightOfPage);
            usedHeightOfPage = AddItemTemplateSummary(usedHeightOfPage);
            return usedHeightOfPage;
        }

        private double AddItemTemplateHeader(double usedHeightOfPage)
        {
            // The font objects are shared, so every drawing step sets the size it needs before
            // drawing.
            FontRegular.Size = 9;
            // The header row is drawn without checking for space on the page.
            var line = GetRowContentForItemTemplateHeader().ToList();
            usedHeightOfPage = AddColumns(line, usedHeightOfPage, FontRegular);
            AddLine(usedHeightOfPage, AbsoluteSideContentPadding);
            usedHeightOfPage += MarginAfterTableHeader;
            return usedHeightOfPage;
        }

        private double AddItemTemplateLines(double usedHeightOfPage)
        {
            foreach (var line in ReportData.ItemReportList)
            {
                // When the registration column is off, items that carry a registration number are
                // left out of the listing; items with a blank one still print.
                if (!ReportData.ShouldIncludeRegistrationNumber && !line.RegistrationNumberName.IsNullOrWhiteSpace())
                    continue;
                // If one line height no longer fits below the current Y, a new page is added and
                // its returned Y is used instead.
                if (!ExistsSpaceOnPage(usedHeightOfPage, GetLineHeight()))
                {
                    usedHeightOfPage = AddPage();
                }
                usedHeightOfPage = AddItemTemplateLine(usedHeightOfPage, line);
            }

            return usedHeightOfPage;
        }

        private double AddItemTemplateLine(double usedHeightOfPage, SaleByStockItem line)
        {
            // Summative rows in the item list are printed in bold.
            var font = line.IsItSummativeRow ? FontBold : FontRegular;
            font.Size = 9;
            var parameters = GetRowContentForItemTemplateLines(line).ToList();
            return AddColumns(parameters, usedHeightOfPage, font);
        }

        private double AddUnitOfMeasurementSummary(double usedHeightOfPage)
        {
            FontRegular.Size = 9;
            usedHeightOfPage = AddLine(usedHeightOfPage, AbsoluteSideContentPadding);
            usedHeightOfPage += 5; //Vzdialenosť od prvej čiary po prvý riadok s textom.

            // Drops summative rows and groups the rest by unit. GroupBy keeps units in order of
            // first appearance, so items in kg, pcs, kg give a kg row and then a pcs row.
            var lines = ReportData.ItemReportList
                .Where(x => !x.IsItSummativeRow)
                .GroupBy(x => x.UnitOfMeasurement)
                .Select(i => GetRowContentForUnitOfMeasurementSummary(i).ToList()).ToList();
            foreach (var line in lines)
            {
                if (!ExistsSpaceOnPage(usedHeightOfPage, GetLineHeight()))
                {
                    usedHeightOfPage = AddPage();
                }
                usedHeightOfPage = AddUnitOfMeasurementSummaryLine(usedHeightOfPage, line);
            }

            return usedHeightOfPage;
        }

        private double AddUnitOfMeasurementSummaryLine(double usedHeightOfPage, List<string> line)
        {
            FontRegular.Size = 9;
            var parameters = line;
            return AddColumns(parameters, usedHeightOfPage, FontRegular);
        }

        private double AddItemTemplateSummary(double usedHeightOfPage)
        {
            FontRegular.Size = 9;
            usedHeightOfPage = AddLine(usedHeightOfPage, AbsoluteSideContentPadding);
            usedHeightOfPage += 5; //Vzdialenosť od prvej čiary po prvý riadok s textom.

            var parameters = GetRowContentForItemTemplateSummary().ToList();
            usedHeightOfPage = AddColumns(parameters, usedHeightOfPage, FontRegular);

            usedHeightOfPage = AddLine(usedHeightOfPage, AbsoluteSideContentPadding);
            return usedHeightOfPage;
        }

        /// <summary>
        /// Adds the columns.
        /// </summary>
        /// <param name="columnsContent">The columns content.</param>
        /// <param name="usedHeightOfPage">The used height of page.</param>
        /// <param name="usedFont">The used font.</param>
        /// <returns>Y-position after column content.</returns>
        /// <exception cref="System.ArgumentException"></exception>
        private double AddColumns(IReadOnlyList<string> columnsContent, double usedHeightOfPage, PdfFont usedFont)
        {
            //  nastavenie textu obsah tabuľky  
            if (columnsContent.Count == 0)
            {
                // An empty row has no first cell to draw.
                throw new ArgumentException();
            }

            // Example: with 4 cells, width 594.72 and an AbsoluteSideContentPadding of 30, each
            // column is (594.72 − 60) / 4 = 133.68 wide, and the cell at index 2 starts at X = 30
            // + 2 × 133.68 = 297.36.
            var numberOfContentColumns = columnsContent.Count;
            var numberOfLastContentColumn = numberOfContentColumns - 1;
            var columnWidth = (PdfPage.Width - 2 * AbsoluteSideContentPadding) / numberOfContentColumns; //Šírka obsahu jedného stĺpca, zároveň vzdialenosť od ľavého okraja strany k nasledujúcemu stĺpcu.

            // ľavý stĺpec
            var maxColumnHeight = AddFirstColumn(usedHeightOfPage, columnWidth, columnsContent.First(), usedFont);

            // With a single cell, the row height is just that cell's height.
            if (numberOfLastContentColumn < 1)
            {
                return usedHeightOfPage + maxColumnHeight;
            }

            // ostatné stĺpce
            for (var currentColumn = 1; currentColumn <= numberOfLastContentColumn; currentColumn++)
            {
                // AddColumn reuses the font, vertical alignment, Y and width that AddFirstColumn
                // left in the shared objects, so the first cell must be drawn first.
                var currentColumnHeight = AddColumn(columnWidth, columnsContent[currentColumn], currentColumn);
                // The row is as tall as its tallest wrapped cell, so the next row starts below all
                // of them.
                if (maxColumnHeight < currentColumnHeight)
                {
                    maxColumnHeight = currentColumnHeight;
                }
            }

            return usedHeightOfPage + maxColumnHeight;
        }

        /// <summary>
        /// Sets every shared layout value the row needs (font, both alignments, Y and width), then
        /// draws the left-aligned first cell at the side padding.
        /// </summary>
        private double AddFirstColumn(double usedHeightOfPage, double columnWidth, string columnContent, PdfFont usedFont)
        {
            StringAppearance.Font = usedFont;
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            StringLayout.VerticalAlign = PdfStringVerticalAlign.Top;

            StringLayout.X = AbsoluteSideContentPadding;
            StringLayout.Y = usedHeightOfPage;
            StringLayout.Width = columnWidth;

            // The drawing result times LineHeight is returned as the cell's height.
            var rowHeight = PdfPage.Graphics.DrawContentAndWrapIfNeeded(StringLayout, StringAppearance, columnContent) * LineHeight;

            return rowHeight;
        }

        private double AddColumn(double columnWidth, string columnContent, int columnPosition)
        {
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Right;
            // Right alignment places the text against the right edge of a box that starts at X and
            // is one column wide.
            StringLayout.X = AbsoluteSideContentPadding + columnPosition * columnWidth;

            var rowHeight = PdfPage.Graphics.DrawContentAndWrapIfNeeded(StringLayout, StringAppearance, columnContent) * LineHeight;
            return rowHeight;
        }

        private IEnumerable<string> GetRowContentForItemTemplateHeader()
        {
            yield return GetLocalizedString("SupplyLabelling");
            // The same condition guards the extra cell in all four row builders. If it differed in
            // one, that row would have a different column count and its cells would shift.
            if (ReportData.ShouldIncludeRegistrationNumber && ReportData.HasRegistrationNumber)
            {
                yield return GetLocalizedString("RegistrationNumber");
            }

            yield return GetLocalizedString("Quantity");
            yield return GetLocalizedString("TotalPriceWithoutVat");
            yield return GetLocalizedString("TotalPriceWithoutCurrency");
        }

        private IEnumerable<string> GetRowContentForItemTemplateLines(SaleByStockItem saleByStockItem)
        {
            yield return saleByStockItem.Name;
            if (ReportData.ShouldIncludeRegistrationNumber && ReportData.HasRegistrationNumber)
            {
                yield return saleByStockItem.RegistrationNumberName;
            }

            // Quantity and unit share one cell, so 2.5 and "kg" give "2.50 kg". ToString here
            // formats with the thread's current culture, not PdfCultureInfo.
            yield return saleByStockItem.Quantity.ToString(QuantityFormat) + " " + saleByStockItem.UnitOfMeasurement;
            yield return saleByStockItem.Price.ToString("N2");
            yield return saleByStockItem.TotalPrice.ToString("N2");
        }

        private IEnumerable<string> GetRowContentForUnitOfMeasurementSummary(IGrouping<string, SaleByStockItem> group)
        {
            // The group key is the unit, appended to the total label. The blank cell below keeps
            // the registration column aligned.
            yield return GetLocalizedString("TotalPriceWithoutCurrency") + " " + group.Key;
            if (ReportData.ShouldIncludeRegistrationNumber && ReportData.HasRegistrationNumber)
            {
                yield return string.Empty;
            }

            // Each sum covers the non-summative rows of this unit in ItemReportList.
            yield return group.Where(x => !x.IsItSummativeRow).Sum(x => x.Quantity).ToString(QuantityFormat);
            yield return group.Where(x => !x.IsItSummativeRow).Sum(x => x.Price).ToString("N2");
            yield return group.Where(x => !x.IsItSummativeRow).Sum(x => x.TotalPrice).ToString("N2");
        }

        private IEnumerable<string> GetRowContentForItemTemplateSummary()
        {
            yield return GetLocalizedString("TotalPriceWithoutCurrency");
            if (ReportData.ShouldIncludeRegistrationNumber && ReportData.HasRegistrationNumber)
            {
                yield return string.Empty;
            }

            // The quantity cell stays blank in the grand total; quantities are totalled only per
            // unit, in the rows above.
            yield return string.Empty;
            // Price and total price are summed over every non-summative row in ItemReportList.
            yield return ReportData.ItemReportList.Where(x => !x.IsItSummativeRow).Sum(x => x.Price).ToString("N2");
            yield return ReportData.ItemReportList.Where(x => !x.IsItSummativeRow).Sum(x => x.TotalPrice).ToString("N2");
        }
    }
}
