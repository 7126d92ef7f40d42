/*
 * Replaces one variable's span in template text with its date, rendered by the injected output
 * formatter from the definition's output format section.
 */
using Velsara.DependencyInjection;
using Velsara.DocumentTemplateVariables.VariableDefinition.Models;
using Velsara.DocumentTemplateVariables.VariableDefinition.Sections.OutputFormat;
using System;

namespace Velsara.DocumentTemplateVariables.VariableDefinition.Builders
{
    [StwDi.Transient]
    public class TextVariableBuilder : ITextVariableBuilder
    {
        private readonly IDocumentTemplateVariableOutputFormatter variableOutputFormatter;

        public TextVariableBuilder(IDocumentTemplateVariableOutputFormatter variableOutputFormatter)
        {
            this.variableOutputFormatter = variableOutputFormatter;
        }

        public string BuildText(DateTime sourceDate, DocumentTemplateVariableDefinition variableDefinition, string sourceText)
        {
            var replacedText = variableOutputFormatter.GetText(variableDefinition.OutputFormatSection, sourceDate);
            // The span includes EndIndex, so the kept text resumes at EndIndex + 1, and nothing
            // follows if EndIndex is at or past the end. For "Due {x} now" with StartIndex 4 and
            // EndIndex 6, the kept parts are "Due " and " now".
            var afterText = sourceText.Length > variableDefinition.EndIndex ? sourceText.Substring(variableDefinition.EndIndex + 1) : string.Empty;

            // A replacement longer or shorter than the span shifts every later index in the
            // returned text.
            return sourceText.Substring(0, variableDefinition.StartIndex) + replacedText + afterText;
        }
    }
}
