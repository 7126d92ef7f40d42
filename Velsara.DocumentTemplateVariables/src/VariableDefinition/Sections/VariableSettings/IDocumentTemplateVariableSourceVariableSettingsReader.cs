/*
 * Contract for parsing a settings fragment into the steps that adjust a source date, wrapped in an
 * operation result.
 */
using Velsara.Common.Util;
using Velsara.DocumentTemplateVariables.VariableDefinition.Models;

namespace Velsara.DocumentTemplateVariables.VariableDefinition.Sections.VariableSettings
{
    public interface IDocumentTemplateVariableSourceVariableSettingsReader
    {
        CommonOperationResult<VariableDefinitionSourceValueSettingsSection> Read(string variableFragment);
    }
}
