/*
 * Contract for parsing a format fragment into an output format section, wrapped in an operation
 * result.
 */
using Velsara.Common.Util;
using Velsara.DocumentTemplateVariables.VariableDefinition.Models;

namespace Velsara.DocumentTemplateVariables.VariableDefinition.Sections.OutputFormat
{
    public interface IDocumentTemplateVariableOutputFormatReader
    {
        CommonOperationResult<VariableDefinitionOutputFormatSection> Read(string variableFragment);
    }
}
