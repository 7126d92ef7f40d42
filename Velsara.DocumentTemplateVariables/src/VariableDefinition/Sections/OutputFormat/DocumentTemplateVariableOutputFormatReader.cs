/*
 * Checks a quoted output-format fragment and turns it into a section of date format markers. The
 * surrounding quotes are removed and the injected parser splits the inner text into brace
 * variables. Each variable must be one of a fixed set of date tokens. Every failure returns the
 * same error result.
 */
namespace Velsara.DocumentTemplateVariables.VariableDefinition.Sections.OutputFormat
{
    using System.Collections.Generic;
    using System.Linq;

    using Common.Util;
    using static DependencyInjection.StwDi;
    using Models;

    [Transient]
    public class DocumentTemplateVariableOutputFormatReader : IDocumentTemplateVariableOutputFormatReader
    {
        private readonly IDocumentTemplateVariableParser variableParser;

        public DocumentTemplateVariableOutputFormatReader(IDocumentTemplateVariableParser variableParser)
        {
            this.variableParser = variableParser;
        }

        public CommonOperationResult<VariableDefinitionOutputFormatSection> Read(string variableFragment)
        {
            // This one error result is returned by every rejecting branch below.
            var result = CommonOperationResult.Error<VariableDefinitionOutputFormatSection>("Invalid validation");

            if (string.IsNullOrWhiteSpace(variableFragment))
            {
                return result;
            }

            if (variableFragment.Length < 2)
            {
                return result;
            }

            var first = variableFragment.First();
            var last = variableFragment.Last();

            if (first != '"' || last != '"')
            {
                return result;
            }

            // Marker indexes are counted in this unquoted text. It is also stored as the section's
            // SourceText, so the literal text between markers is kept.
            var innerFragment = variableFragment.Substring(1, variableFragment.Length - 2);
            // A pair of quotes with nothing between them passes with an empty marker list.
            var variables = variableParser.GetVariables(innerFragment);
            if (variables.IsOk == false)
            {
                return result;
            }

            var detectedVariables = variables.Value;
            var counter = 0;
            var sectionDefinition =
                new List<VariableDefinitionOutputFormatMarker>();

            foreach (var detectedVariable in detectedVariables)
            {
                var firstChar = detectedVariable.DefinitionSourceText.First();
                var lastChar = detectedVariable.DefinitionSourceText.Last();

                if (firstChar != '{' || lastChar != '}')
                {
                    return result;
                }

                var innerVariable = detectedVariable.DefinitionSourceText.Substring(1, detectedVariable.DefinitionSourceText.Length - 2);

                if (IsInnerFragmentValidFormatFragment(innerVariable) == false)
                {
                    return result;
                }

                // For "{dd}.{mm}.{yyyy}" the markers are dd at 0 to 3, mm at 5 to 8 and yyyy at 10
                // to 15. Their Order values are 0, 1 and 2, in order of appearance.
                var variableDefinition = new VariableDefinitionOutputFormatMarker()
                {
                    Order = counter++,
                    Variable = innerVariable,
                    StartIndex = detectedVariable.StartIndex,
                    EndIndex = detectedVariable.EndIndex
                };

                sectionDefinition.Add(variableDefinition);
            }
           
            return
                CommonOperationResult.Ok(
                    new VariableDefinitionOutputFormatSection
                    {
                        Markers = sectionDefinition,
                        SourceText = innerFragment
                    },
                    null);
        }

        /// <summary>
        /// Matching is exact and case sensitive. So "MM" is rejected, and so is "{{dd}}", whose
        /// inner text is "{dd}".
        /// </summary>
        private bool IsInnerFragmentValidFormatFragment(string innerFragment)
        {
            if (innerFragment == "mm" 
                || innerFragment == "m"
                || innerFragment == "mmmm"
                || innerFragment == "yyyy"
                || innerFragment == "yy"
                || innerFragment == "q"
                || innerFragment == "dd"
                || innerFragment == "d")
            {
                return true;
            }

            return false;
        }
    }
}
