/*
 * Contract for rendering a date as text according to an output format section, which may be null.
 */
using System;
using Velsara.DocumentTemplateVariables.VariableDefinition.Models;

namespace Velsara.DocumentTemplateVariables.VariableDefinition.Sections.OutputFormat
{
    public interface IDocumentTemplateVariableOutputFormatter
    {
        string GetText(VariableDefinitionOutputFormatSection variableOutputSection, DateTime date);
    }
}
