/*
 * Packages an EET signature test result for support and offers it for sending by email.
 * SendTestResult logs the duplicity count and writes the result twice into an emptied temporary
 * folder, once as a padded text table built by the private helpers and once as JSON. It then zips
 * that folder into an emptied share folder, tells the user how many rows failed, and hands the zip
 * to the file-sharing service with the support address as recipient. Services are resolved from
 * the MvvmCross container where they are used.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Pohoda.Core.Eet.Testing.Models;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Services;
using Pohoda.Core.Services.FileSharing;
using Pohoda.Core.Services.Files;
using Velsara.Common.Extensions;
using MvvmCross;
using Velsara.Common.Util;
using System.Linq;
using Velsara.Eet.Util.Extensions;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Pohoda.Core.Eet.Testing
{
    /// <summary>
    /// Odpovídá za odeslání výsledků <see cref="EetSignatureTestService" /> na některou ze servisních adres.
    /// </summary>
    public class EetSignatureTestResultSharingService
    {
        /// <summary>
        /// This is resolved on every access rather than cached.
        /// </summary>
        private IUserInteractionService UserInteractionService => Mvx.IoCProvider.Resolve<IUserInteractionService>();

        /// <summary>
        /// Odešle výsledky testu Eet Signature ve formě souboru na některou z adres, kterou si uživatel zvolí.
        /// </summary>
        /// <param name="result">Výsledky testu získané z <see cref="EetSignatureTestService" />.</param>
        public async Task SendTestResult(EetSignatureTestResult result)
        {
            // GetDuplicityCount counts rows with at least one duplicity. The count is logged as an
            // error entry and attached as additional data.
            var duplicityLog = $"Count of found duplicities: {result.GetDuplicityCount()}";
            LogProvider.ErrorLog.LogError(LoggedError.Create("EET Signature test result", nameof(EetSignatureTestResultSharingService) + '.' + nameof(SendTestResult)).WithAdditionalData(duplicityLog));

            var fileService = Mvx.IoCProvider.Resolve<IFileService>();
            var tempDirPath = fileService.GetSupportDataTempDirPath();
            var eetSignatureResultDirectory = Path.Combine(tempDirPath, "eet-signature-test");
            // Emptying the folder first keeps files from earlier runs out of the archive, because
            // the zip is built from whatever the folder holds.
            fileService.EnsureDirectoryEmpty(eetSignatureResultDirectory);

            // Taken once, so the text, JSON and zip names carry the same local timestamp to the
            // second.
            var now = System.DateTime.Now;

            var humanReadableResultString = SerializeTestResultToHumanReadableFormat(result);
            await File.WriteAllTextAsync(Path.Combine(eetSignatureResultDirectory,
                $"eet-signature-test-result-{now:yyyy-MM-dd-HH-mm-ss}.txt"), humanReadableResultString, Encoding.UTF8);

            var jsonSerializationService = Mvx.IoCProvider.Resolve<IJsonSerializationService>();
            var jsonSerializedResult = jsonSerializationService.SerializeToString(result);
            await File.WriteAllTextAsync(Path.Combine(eetSignatureResultDirectory,
                $"eet-signature-test-result-{now:yyyy-MM-dd-HH-mm-ss}.json"), jsonSerializedResult, Encoding.UTF8);

            var supportDataShareDirectory = fileService.GetSupportDataShareDirPath();
            // The zip is written to a separate folder, also emptied first, so it is not created
            // inside the folder being archived.
            fileService.EnsureDirectoryEmpty(supportDataShareDirectory);

            var resultZipFileName = $"eet-signature-test-result-{now:yyyy-MM-dd-HH-mm-ss}.zip";
            var resultZipFilePath = Path.Combine(supportDataShareDirectory, resultZipFileName);
            // This runs after both file writes have been awaited, so the archive contains both
            // finished files.
            ZipFile.CreateFromDirectory(eetSignatureResultDirectory, resultZipFilePath);

            // The dialog is awaited, so sharing starts only after the user dismisses it. The
            // number shown is the count of flagged rows.
            await UserInteractionService.ShowAlertDialogAsync(
                SharedStrings.EetSignatureTest,
                SharedStrings.EetSignatureTestResultDescription.Format(result.ResultRows.Count(r => !r.IsOk)));

            var fileSharingService = Mvx.IoCProvider.Resolve<IFileSharingService>();
            var fileShareInfo = new FileShareInfo
                                {
                                    FileDetailInfoList = new List<FileDetailInfo>
                                                         {
                                                             new FileDetailInfo
                                                             {
                                                                 // The share points at the zip in the share folder,
                                                                 // not at the loose text and JSON files.
                                                                 FilePath = resultZipFilePath,
                                                                 FileContentType = "application/zip"
                                                             }
                                                         },
                                    FileTitle = resultZipFileName,
                                    EmailSubject = SharedStrings.EetSignatureTestResultEmailSubject.Format(App.Session.Company.CompanyName),
                                    RecipientEmailList = new List<string> { SharedStrings.SupportEmail },
                                    EmailText = SharedStrings.EetSignatureTestResultEmailText
                                };

            await fileSharingService.SendFileByEmail(fileShareInfo);
        }

        /// <summary>
        /// Builds a Czech header with the overall outcome and duplicity count, then the table.
        /// Table rows are built first, then column widths, then padded lines, because each width
        /// depends on every row.
        /// </summary>
        private string SerializeTestResultToHumanReadableFormat(EetSignatureTestResult result)
        {
            var stringBuilder = new StringBuilder();
            var resultText = result.IsOk ? "OK" : "Nalezena duplicita";
            stringBuilder.AppendLine("Test podpisů pro EET");
            stringBuilder.AppendLine($"Výsledek: {resultText}, počet duplicit: {result.GetDuplicityCount()}");
            stringBuilder.AppendLine("Data spočítaná při testu:");
            stringBuilder.AppendLine();

            var tableRows = CreateHumanReadableTableData(result);
            var columnLengths = ComputeColumnLengths(tableRows);
            SerializeTestResultRowsToBuilder(tableRows, columnLengths, stringBuilder);
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Row 0 holds the captions and each later row holds one test row. Values must follow the
        /// caption order, 13 cells per row, or the columns misalign.
        /// </summary>
        private List<List<string>> CreateHumanReadableTableData(EetSignatureTestResult result)
        {
            var tableRows = new List<List<string>>();
            var captions = Enumerables.Create(
                "Výsledek",
                "Popis chyby",
                "DIC",
                "Provozovna",
                "Pokladna",
                "Číslo dokladu",
                "Tržba",
                "Datum tržby",
                "Plaintext",
                "Plaintext hexadecimal",
                "PKP hexadecimal",
                "PKP",
                "BKP").ToList();

            tableRows.Add(captions);

            foreach (var row in result.ResultRows)
            {
                // OK rows get an empty description cell. The amount is formatted with two decimals
                // and the date goes through ToXmlString.
                var rowData = Enumerables.Create(
                    row.IsOk ? "OK" : "Duplicita",
                    row.DuplicityDescriptions.JoinStringsWith(", "),
                    row.SourceData.TaxIdentificationNumber,
                    row.SourceData.BusinessPremisesId.ToString(),
                    row.SourceData.CashRegisterId,
                    row.SourceData.ReceiptSerialNumber,
                    row.SourceData.SaleTotalAmount.ToString("F2"),
                    row.SourceData.SaleDate.ToXmlString(),
                    row.ComputedSaleIntegrityCodes.DiagnosticData.PlainText,
                    row.ComputedSaleIntegrityCodes.DiagnosticData.PlainTextHexadecimalString,
                    row.ComputedSaleIntegrityCodes.DiagnosticData.TaxPayerSignatureCodeHexadecimalString,
                    row.ComputedSaleIntegrityCodes.TaxPayerSignatureCode,
                    row.ComputedSaleIntegrityCodes.TaxPayerSecurityCode).ToList();

                tableRows.Add(rowData);
            }

            return tableRows;
        }

        /// <summary>
        /// The column count comes from the first row, which is always the caption row, so rows is
        /// never empty here. Each width is the longest cell in that column across all rows; for
        /// example, a 9-character caption over values of 4 and 12 characters gives 12.
        /// </summary>
        private List<int> ComputeColumnLengths(List<List<string>> rows)
        {
            var columnLengths = new List<int>();

            for (var i = 0; i < rows.First().Count; i++)
            {
                var max = rows.Max(r => r[i].Length);
                columnLengths.Add(max);
            }

            return columnLengths;
        }

        private void SerializeTestResultRowsToBuilder(
            List<List<string>> rows, List<int> columnLengths, StringBuilder builder)
        {
            foreach (var row in rows)
            {
                // Each cell is right-padded with spaces to its column width, and cells are joined
                // with three spaces. A width-5 column holding "OK" becomes "OK" plus three spaces,
                // and the last column is padded too.
                var rowString = row.Select((col, i) => col.PadRight(columnLengths[i], ' ')).JoinStringsWith("   ");
                builder.AppendLine(rowString);
            }
        }
    }
}
