/*
 * Turns a document-number from/to filter into SQL over the DocumentNumber column. The first
 * non-empty bound picks the mode. If it contains a non-digit, only a substring test on its prefix
 * up to and including the first non-digit is generated. If it is all digits, a substring test on
 * the whole value is ORed with a numeric range on the trailing digits of stored numbers. The range
 * compares a SQL substr/cast of the last few characters with integers parsed from the bounds,
 * capped at MaxNumberDigits digits.
 */
using Pohoda.Core.DataModels;
using System.Collections.Generic;
using System.Linq;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Filters.SectionSqlGenerators
{
    public class DocumentNumberFilterSectionSqlGenerator : FilterSectionSqlGeneratorBase<DocumentFilterSectionSqlGeneratorParams<TextFromToFilterSectionModel>, TextFromToFilterSectionModel, DocumentFilterSectionSqlGeneratorResult, DocumentAgendaFilterSqlGeneratorResult>
    {
        /// <summary>
        /// Upper limit on how many trailing characters are read as the serial number, both from the
        /// bounds and from stored numbers.
        /// </summary>
        private const int MaxNumberDigits = 5;
        protected override SqlFragment GenerateWhereSqlPart(DocumentFilterSectionSqlGeneratorParams<TextFromToFilterSectionModel> filterSectionSqlGeneratorParams, DocumentFilterSectionSqlGeneratorResult filterSectionSqlGeneratorResult)
        {
            // The fragments are ORed, so in the all-digits case a document passes either by
            // containing the text or by falling within the numeric range.
            return BasicSqlGenerator.CreateOrStatement(CreateDocumentNumberWhereSqlParts(filterSectionSqlGeneratorParams));
        }

        private IEnumerable<SqlFragment> CreateDocumentNumberWhereSqlParts(DocumentFilterSectionSqlGeneratorParams<TextFromToFilterSectionModel> filterSectionSqlGeneratorParams)
        {
            // Whitespace-only bounds count as empty; with neither bound, no fragment is produced.
            if (filterSectionSqlGeneratorParams.FilterSectionModel.TextFrom.IsNullOrWhiteSpace() && filterSectionSqlGeneratorParams.FilterSectionModel.TextTo.IsNullOrWhiteSpace())
            {
                yield break;
            }

            // The from bound wins when it is non-empty; otherwise the to bound drives the mode
            // choice below.
            var documentNumber = !string.IsNullOrEmpty(filterSectionSqlGeneratorParams.FilterSectionModel.TextFrom) ? filterSectionSqlGeneratorParams.FilterSectionModel.TextFrom : filterSectionSqlGeneratorParams.FilterSectionModel.TextTo;
            // Counts leading numeric characters only; for example, "24FV0012" gives 2.
            var numberDigitsCount = documentNumber.TakeWhile(char.IsNumber).Count();

            if (numberDigitsCount < documentNumber.Length)
            {
                // Keeps the leading digits plus the first non-digit, so "24FV0012" becomes "24F".
                // No range condition is generated in this branch.
                var documentNumberStart = documentNumber.Substring(0, numberDigitsCount + 1);
                var searchedDocumentNumber = CreateSqlQueryParameter(() => documentNumberStart);
                yield return CreateConditionThat().Column(filterSectionSqlGeneratorParams.EntityTableInfo, nameof(IDocument.DocumentNumber))
                    .Contains().ValueAsQueryParam(searchedDocumentNumber)
                    .Apply();
            }
            else
            {
                var searchedDocumentNumber = CreateSqlQueryParameter(() => documentNumber);
                yield return CreateConditionThat().Column(filterSectionSqlGeneratorParams.EntityTableInfo, nameof(IDocument.DocumentNumber))
                    .Contains().ValueAsQueryParam(searchedDocumentNumber)
                    .Apply();

                // Trailing digit counts are taken per bound, and the larger one sets the substring
                // width used on stored numbers for both comparisons. Example: from "1200" gives 4
                // and to "000150" gives 5, so both sides compare the last 5 characters of
                // DocumentNumber as an integer, against 1200 and 150.
                var numberDigitsFrom = GetNumberDigits(filterSectionSqlGeneratorParams.FilterSectionModel.TextFrom);
                var numberDigitsTo = GetNumberDigits(filterSectionSqlGeneratorParams.FilterSectionModel.TextTo);
                var numberDigits = numberDigitsTo > numberDigitsFrom ? numberDigitsTo : numberDigitsFrom;

                var statement = string.Empty;
                var sqlParameters = new List<ISqlQueryParameter>();

                if (!filterSectionSqlGeneratorParams.FilterSectionModel.TextFrom.IsNullOrWhiteSpace())
                {
                    // Parsed with this bound's own digit count; the named parameter travels in the
                    // same fragment as the statement that references it.
                    var documentNumberFrom = CreateSqlQueryParameter(() => GetDocumentNumber(filterSectionSqlGeneratorParams.FilterSectionModel.TextFrom, numberDigitsFrom), "DocumentNumberFrom");
                    statement = AddSqlStatement(statement, $" ({GetDocumentSerialNumber(filterSectionSqlGeneratorParams, numberDigits)} >= {documentNumberFrom.Name})");
                    sqlParameters.Add(documentNumberFrom);
                }

                if (!filterSectionSqlGeneratorParams.FilterSectionModel.TextTo.IsNullOrWhiteSpace())
                {
                    var documentNumberTo = CreateSqlQueryParameter(() => GetDocumentNumber(filterSectionSqlGeneratorParams.FilterSectionModel.TextTo, numberDigitsTo), "DocumentNumberTo");
                    statement = AddSqlStatement(statement, $" ({GetDocumentSerialNumber(filterSectionSqlGeneratorParams, numberDigits)} <= {documentNumberTo.Name})");
                    sqlParameters.Add(documentNumberTo);
                }

                // With both bounds, the two comparisons are combined through AddSqlStatement into
                // one fragment carrying both parameters.
                yield return new SqlFragment(statement, sqlParameters);
            }
        }

        /// <summary>
        /// Builds SQL that reads the last numberDigits characters of DocumentNumber as an integer.
        /// Because substr is 1-based, the start is length - (numberDigits - 1). Example:
        /// "FV2024001" (length 9) with 5 digits starts at 5 and yields "24001", cast to 24001.
        /// </summary>
        private string GetDocumentSerialNumber(DocumentFilterSectionSqlGeneratorParams<TextFromToFilterSectionModel> filterSectionSqlGeneratorParams, int numberDigits)
        {
            return $"cast(substr({filterSectionSqlGeneratorParams.EntityTableInfo.TableAlias}." +
                   $"{nameof(IDocument.DocumentNumber)}," +
                   $" length({filterSectionSqlGeneratorParams.EntityTableInfo.TableAlias}.{nameof(IDocument.DocumentNumber)}) - {numberDigits - 1}, {numberDigits}) as int)";
        }

        /// <summary>
        /// Walks backwards from the last character, stopping at the first non-digit or after
        /// MaxNumberDigits characters. "AB12" gives 2, "FV2024001" gives 5, and null or empty gives
        /// 0.
        /// </summary>
        private int GetNumberDigits(string fullDocumentNumber)
        {
            if (fullDocumentNumber.IsNullOrEmpty())
            {
                return 0;
            }

            var numberDigits = 0;
            for (int i = 1; i <= MaxNumberDigits; i++)
            {
                if (fullDocumentNumber.Length < i || !char.IsDigit(fullDocumentNumber[fullDocumentNumber.Length - i]))
                {
                    break;
                }

                numberDigits = i;
            }

            return numberDigits;
        }

        private int GetDocumentNumber(string fullDocumentNumber, int numberDigits)
        {
            // Reads the last numberDigits characters. With zero digits the substring is empty,
            // TryParse fails and the result is 0, as it is for any unparsable text.
            int.TryParse(fullDocumentNumber.Substring(fullDocumentNumber.Length - numberDigits, numberDigits), out var documentNumber);

            return documentNumber;
        }
    }
}
