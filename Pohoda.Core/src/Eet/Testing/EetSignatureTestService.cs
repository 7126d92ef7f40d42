/*
 * Runs a duplicity check on EET signature codes. After confirming that EET sending is possible and
 * a client instance is available, it takes generated test inputs and computes sale integrity codes
 * for each. It flags rows whose plaintext, hex PKP or PKP equals that of another row, then passes
 * the collected result to the sharing service. The three lookup dictionaries are instance state
 * filled while rows are processed and are not cleared, so their entries last as long as the
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Pohoda.Core.Eet.Testing.Models;
using Pohoda.Core.Services;
using Velsara.Eet.Models;
using MvvmCross;
using Velsara.Common.Exceptions;

namespace Pohoda.Core.Eet.Testing
{
    /// <summary>
    /// Odpovídá za a poskytuje funkce pro ověření správnosti vytvoření PKP pro existující tržby.
    /// Má za úkol ověřit, že generované podpisy u dvou různých tržeb nejsou stejné.
    /// Uživatel je zobrazen výsledek (důvod proč je chyba, který podpis je chybný, atp.), jestli je vše v pořádku nebo ne.
    /// </summary>
    public class EetSignatureTestService
    {
        /// <summary>
        /// TestSignatures sets this before any row is processed, and CreateTestResultForTestDataRow
        /// relies on it.
        /// </summary>
        private MPohodaEetClient eetClient;
        private Dictionary<string, EetSignatureTestResultRow> resultRowsByHexadecimalPpk;
        private Dictionary<string, EetSignatureTestResultRow> resultRowsByPkp;
        private Dictionary<string, EetSignatureTestResultRow> resultRowsByPlainText;
        /// <summary>
        /// These are lazy so the generator and sharing service are created only on first use, after
        /// the start checks pass.
        /// </summary>
        private Lazy<EetSignatureTestDataGenerator> dataGeneratorLazy;
        private Lazy<EetSignatureTestResultSharingService> sharingServiceLazy;

        public EetSignatureTestService()
        {
            dataGeneratorLazy = new Lazy<EetSignatureTestDataGenerator>(() => new EetSignatureTestDataGenerator());
            sharingServiceLazy = new Lazy<EetSignatureTestResultSharingService>(() => new EetSignatureTestResultSharingService());
            resultRowsByHexadecimalPpk = new Dictionary<string, EetSignatureTestResultRow>();
            resultRowsByPkp = new Dictionary<string, EetSignatureTestResultRow>();
            resultRowsByPlainText = new Dictionary<string, EetSignatureTestResultRow>();
        }

        private IUserInteractionService UserInteractionService => Mvx.IoCProvider.Resolve<IUserInteractionService>();
        private EetSignatureTestDataGenerator DataGenerator => dataGeneratorLazy.Value;
        private EetSignatureTestResultSharingService SharingService => sharingServiceLazy.Value;

        /// <summary>
        /// Iniciuje test podpisů vygenerovaných pro vygenerovaná testovací data.
        /// </summary>
        public async Task TestSignatures()
        {
            if (!MPohodaEetClient.CanSendToEet())
            {
                await UserInteractionService.ShowAlertDialogAsync(SharedStrings.Error, SharedStrings.EetSignatureTestCannotBeStarted);
                return;
            }

            // Both early exits show the same alert. Only an AppException for a missing certificate
            // is caught; other failures propagate to the caller.
            try
            {
                eetClient = await MPohodaEetClient.GetInstance();
            }
            catch (AppException e)
            when (e.ExceptionType == nameof(AppException.EetCertificateMissing))
            {
                await UserInteractionService.ShowAlertDialogAsync(SharedStrings.Error, SharedStrings.EetSignatureTestCannotBeStarted);
                return;
            }

            // ToList forces every row through CreateTestResultForTestDataRow before IsOk is read.
            // This order matters because a later row can flag an earlier one.
            var resultRows = DataGenerator.CreateTestData()
                                          .Select(CreateTestResultForTestDataRow)
                                          .ToList();

            // The overall result is OK only if no row was flagged.
            var result = new EetSignatureTestResult
                         {
                             ResultRows = resultRows, IsOk = resultRows.All(r => r.IsOk)
                         };

            await SharingService.SendTestResult(result);
        }

        private EetSignatureTestResultRow CreateTestResultForTestDataRow(TaxPayerSignatureCodeItems dataRow)
        {
            var item = eetClient.GenerateSalesIntegrityCodes(dataRow);
            var newRow = new EetSignatureTestResultRow
                         {
                             SourceData = dataRow, ComputedSaleIntegrityCodes = item, DuplicityDescriptions = new List<string>()
                         };

            // The first row with a value is stored, and a later match marks both itself and that
            // stored row. With rows A, B and C sharing a PKP, B flags B and A, then C flags C and
            // A again, which AddDuplicity ignores, so all three end up flagged.
            if (resultRowsByPlainText.TryGetValue(item.DiagnosticData.PlainText, out var foundRow))
            {
                var description = "Plaintext";
                newRow.AddDuplicity(description);
                foundRow.AddDuplicity(description);
            }
            else
            {
                resultRowsByPlainText[item.DiagnosticData.PlainText] = newRow;
            }

            // The same scheme runs independently for each key, so one row can collect up to three
            // descriptions.
            if (resultRowsByHexadecimalPpk.TryGetValue(item.DiagnosticData.TaxPayerSignatureCodeHexadecimalString, out foundRow))
            {
                var description = "Hex PKP";
                newRow.AddDuplicity(description);
                foundRow.AddDuplicity(description);
            }
            else
            {
                resultRowsByHexadecimalPpk[item.DiagnosticData.TaxPayerSignatureCodeHexadecimalString] = newRow;
            }

            if (resultRowsByPkp.TryGetValue(item.TaxPayerSignatureCode, out foundRow))
            {
                var description = "PKP";
                newRow.AddDuplicity(description);
                foundRow.AddDuplicity(description);
            }
            else
            {
                resultRowsByPkp[item.TaxPayerSignatureCode] = newRow;
            }

            return newRow;
        }
    }
}
