/*
 * Renders a PrintableTable into both text and printer bytes, sized to the printer's row width.
 * GeneratePrintData first measures each column as its widest cell, then widens columns marked
 * FillAvailableSpace with any leftover width. It then splits the remaining width into gaps after
 * every column but the last, and finally writes each row cell by cell with padding, bold codes and
 * a line feed. Initialize must run first, since every step reads the printer's row width,
 * blank-space text, encoding or control bytes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Velsara.Common.Extensions;
using Velsara.DependencyInjection;
using Velsara.Print.Printers;
using Velsara.Print.TextFormatting.Tables.Constants;
using Velsara.Print.TextFormatting.Tables.DataModels;

namespace Velsara.Print.TextFormatting.Tables
{
    [Velsara.DependencyInjection.StwDi.Transient]
    public class PrintableTablePrintDataGenerator
    {
        /// <summary>
        /// Set only through Initialize and reused by every later call.
        /// </summary>
        private BasePrinter Printer { get; set; }


        public PrintableTablePrintDataGenerator()
        {
        }

        
        /// <summary>
        /// Returns this, so creation and generation can be chained.
        /// </summary>
        public PrintableTablePrintDataGenerator Initialize(BasePrinter printer)
        {
            Printer = printer;
            return this;
        }


        public PrintableTablePrintData GeneratePrintData(PrintableTable table)
        {
            // Order matters: gap sizes depend on the final column lengths, including any width
            // added to fill columns.
            var columnLengths = CalculateColumnLengths(table);
            var spacesAfterColumns = CalculateSpacesAfterColumns(table, columnLengths);
            return GeneratePrintData(table, columnLengths, spacesAfterColumns);
        }


        /// <summary>
        /// Calculates column lengths so that all cell texts could fit to the column
        /// </summary>
        private Dictionary<PrintableColumn, int> CalculateColumnLengths(PrintableTable table)
        {
            var dictionary = new Dictionary<PrintableColumn, int>();

            foreach (var columnInfo in table.Columns)
            {
                // The header row is part of AllRows, so titles count toward the width; missing
                // cells are dropped and null text counts as zero.
                var length = table.AllRows
                                  .Select(r => r.GetCell(columnInfo))
                                  .WhereNotNull()
                                  .Select(c => c.Data)
                                  .Max(s => s?.Length ?? 0);

                dictionary[columnInfo] = length;
            }

            // Mutates the dictionary in place and grows only fill columns.
            DistributeRemainingSpacesToColumnLengths(table, dictionary);

            return dictionary;
        }

        /// <summary>
        /// It distributes remaining empty spaces to the columns that have
        /// FillAvailableSpace as width computation rule, if there are any.
        /// Otherwise nothing is distributed.
        /// </summary>
        private void DistributeRemainingSpacesToColumnLengths(PrintableTable table,
                                                              Dictionary<PrintableColumn, int> columnLengthDictionary)
        {
            var fillAvailableSizeColumns = table.Columns
                                                .Where(c => c.WidthComputationRule ==
                                                            PrintableTableColumnWidthComputationRuleEnum.FillAvailableSpace)
                                                .ToList();

            if (fillAvailableSizeColumns.Count == 0)
            {
                // no columns can occupy available space, no distribution
                return;
            }

            var totalLengthOfColumns = columnLengthDictionary.Values.Sum();
            // Example: with 32 chars per row and lengths 10+8+6 = 24 over three columns, two of
            // them fill, 8 remain. Less two reserved gaps, that leaves 6 to distribute.
            var availableSpaces = this.Printer.NumberOfCharsPrintedOnRow - totalLengthOfColumns;

            // to prevent lost of data when printer doesnt have been initialized correctly, print single spaces between columns
            var spacesBetweenColumns = table.Columns.Count-1;
            // The reserve counts gaps between all columns.
            availableSpaces -= spacesBetweenColumns;

            // Covers content that already fills or overflows the row; in that case columns keep
            // their measured lengths.
            if (availableSpaces < 1)
            {
                // no space left
                return;
            }

            // Reversed copy, so leftover width goes to the rightmost fill column first. Continuing
            // the example above, 6 spaces over two fill columns give 3 each; with 5, the later
            // column gets 3 and the earlier one 2.
            fillAvailableSizeColumns.Reverse();

            // Each inner step uses up one space, so the loop ends once the count reaches zero; the
            // inner break stops mid-pass when fewer spaces remain than there are fill columns.
            while (availableSpaces > 0)
            {
                foreach (var columnInfo in fillAvailableSizeColumns)
                {
                    if (availableSpaces == 0) break;

                    var currentLength = columnLengthDictionary.GetValueOrDefault(columnInfo);
                    currentLength++;
                    availableSpaces--;

                    columnLengthDictionary[columnInfo] = currentLength;
                }
            }
        }

        /// <summary>
        /// Adds each remaining space between columns. Last one has not any space after.
        /// </summary>
        private Dictionary<PrintableColumn, int> CalculateSpacesAfterColumns(PrintableTable table,
                                                                             Dictionary<PrintableColumn, int>
                                                                                 columnLengthDictionary)
        {
            var dictionary = new Dictionary<PrintableColumn, int>();

            // With one column or none there is no gap, and the empty dictionary yields no space
            // after any column.
            if (table.Columns.Count <= 1)
            {
                return dictionary;
            }

            var totalColumnLength = columnLengthDictionary.Values.Sum();
            var availableSpaces = this.Printer.NumberOfCharsPrintedOnRow - totalColumnLength;

            // One gap per pair of neighbouring columns; the check above makes this at least one,
            // so the division below is never by zero.
            var spacesCount = columnLengthDictionary.Count - 1; // spaces between columns

            // if number of available spaces is less than 0, it means that printer info is not set yet as it should be
            if (availableSpaces < 0) 
            {
                // so spacesCount are used
                availableSpaces = spacesCount;
            }

            // Without fill-width, gaps are capped at one space each. Example: 32 chars, columns
            // 10+8+6, 2 gaps: the 8 available spaces drop to 2, so each gap gets 1. With
            // FillAvailableWidth and no fill columns, all 8 stay, giving 4 per gap.
            if (table.FillAvailableWidth == false && availableSpaces > spacesCount)
            {
                // no space can be added, maximum is spacesCount to be printed. Exceed spaces should be lost
                availableSpaces = spacesCount;
            }

            // Example: 7 spaces over 2 gaps give a base of 3 with one carry-over.
            var baseSpacesCount = availableSpaces / spacesCount;

            // compensates integer division loss
            var carryOvers = availableSpaces % spacesCount;

            // last one column space won't be increased;
            foreach (var columnInfo in table.Columns.Reverse().Skip(1))
            {
                // Columns are walked from the right, skipping the last, so carry-overs land in the
                // gaps nearest the right edge. In the 7-over-2 example the middle column gets 4
                // and the first gets 3. The last column gets no entry and so no trailing space.
                var totalSpaces = baseSpacesCount;

                // compensation usage of division loss
                if (carryOvers > 0)
                {
                    totalSpaces += 1;
                    carryOvers -= 1;
                }

                dictionary[columnInfo] = totalSpaces;
            }

            return dictionary;
        }


        /// <summary>
        /// Writes every row, header first, into both buffers, ending each row with a text newline
        /// and the printer's line-feed bytes so the two outputs keep the same line structure.
        /// </summary>
        private PrintableTablePrintData GeneratePrintData(PrintableTable table,
                                                          Dictionary<PrintableColumn, int> columnLengthDictionary,
                                                          Dictionary<PrintableColumn, int> spaceCountAfterColumnDictionary)
        {
            var dataBuilder = new PrintableTablePrintDataBuilder();

            foreach (var row in table.AllRows)
            {
                GenerateTableRowPrintData(table,
                                          row,
                                          columnLengthDictionary,
                                          spaceCountAfterColumnDictionary,
                                          dataBuilder);

                dataBuilder.StringDataBuilder.AppendLine();
                dataBuilder.RawDataBuilder.AddRange(this.Printer.LineFeed);
            }

            return new PrintableTablePrintData(
                dataBuilder.StringDataBuilder.ToString(),
                dataBuilder.RawDataBuilder);
        }

        /// <summary>
        /// Emits one row: for each column it writes padding before, the cell, padding after, then
        /// the gap after that column, in both text and bytes.
        /// </summary>
        private void GenerateTableRowPrintData(PrintableTable table,
                                               PrintableTableRow row,
                                               Dictionary<PrintableColumn, int> columnLengthDictionary,
                                               Dictionary<PrintableColumn, int> spaceCountAfterColumnDictionary,
                                               PrintableTablePrintDataBuilder dataBuilder)
        {
            foreach (var column in table.Columns)
            {
                var columnLength = columnLengthDictionary.GetValueOrDefault(column);

                // A missing cell or null text renders as an empty string padded to the full column
                // width.
                var cellData = row.GetCell(column)?.Data ?? string.Empty;
                // Never negative, since column lengths start at the longest cell text of all rows
                // and only grow.
                var missingDataSpaces = columnLength - cellData.Length;

                var leftSpaceCount = 0;
                var rightSpaceCount = 0;

                // Left alignment pads on the right and Right pads on the left; any other alignment
                // value gets no padding here.
                if (column.GetCellAlignment(row) == PrintableTableCellAlignmentEnum.Left)
                {
                    rightSpaceCount = missingDataSpaces;
                }
                else if (column.GetCellAlignment(row) == PrintableTableCellAlignmentEnum.Right)
                {
                    leftSpaceCount = missingDataSpaces;
                }


                // left space
                AppendBlankSpaces(dataBuilder.StringDataBuilder, leftSpaceCount);
                AppendBlankSpaces(dataBuilder.RawDataBuilder, leftSpaceCount);

                // cell data
                dataBuilder.StringDataBuilder.Append(cellData);

                // Raw bytes, when present, are sent as they are without bold codes, while the text
                // output and padding still use Data.
                var cellRawData = row.GetCell(column)?.RawData;
                if (cellRawData == null)
                {
                    // Bold follows the column's header or data setting for this kind of row and
                    // wraps the encoded text in the printer's bold-on and bold-off bytes.
                    var isCellBold = column.IsCellBold(row);
                    if (isCellBold)
                    {
                        dataBuilder.RawDataBuilder.AddRange(this.Printer.BoldOn);
                    }

                    dataBuilder.RawDataBuilder.AddRange(this.Printer.GetBytes(cellData));

                    if (isCellBold)
                    {
                        dataBuilder.RawDataBuilder.AddRange(this.Printer.BoldOff);
                    }
                }
                else
                {
                    dataBuilder.RawDataBuilder.AddRange(cellRawData);
                }


                // right space
                AppendBlankSpaces(dataBuilder.StringDataBuilder, rightSpaceCount);
                AppendBlankSpaces(dataBuilder.RawDataBuilder, rightSpaceCount);

                // space after
                var spaceAfterCellCount = spaceCountAfterColumnDictionary.GetValueOrDefault(column);
                // Zero for the last column, which has no entry.
                AppendBlankSpaces(dataBuilder.StringDataBuilder, spaceAfterCellCount);
                AppendBlankSpaces(dataBuilder.RawDataBuilder, spaceAfterCellCount);
            }
        }

        /// <summary>
        /// Both overloads skip a zero count and build the run with the printer's BlankSpace, so
        /// text and bytes get the same spaces; the byte form encodes that string with the printer's
        /// GetBytes.
        /// </summary>
        private void AppendBlankSpaces(StringBuilder builder, int spaceCount)
        {
            if (spaceCount == 0) return;

            builder.Append(this.Printer.BlankSpace(spaceCount, ' '));
        }

        private void AppendBlankSpaces(List<byte> bytes, int spaceCount)
        {
            if (spaceCount == 0) return;

            bytes.AddRange(this.Printer.GetBytes(this.Printer.BlankSpace(spaceCount, ' ')));
        }
    }
}
