/*
 * Contract for parsing the source variable fragment of a definition against the supported variable
 * names, returning the referenced name in an operation result.
 */
using System.Collections.Generic;

using Velsara.Common.Util;
using Velsara.DocumentTemplateVariables.VariableDefinition.Models;

namespace Velsara.DocumentTemplateVariables.VariableDefinition.Sections.SourceVariable
{
    public interface IVariableDefinitionSourceVariableSectionReader
    {
        CommonOperationResult<VariableDefinitionSourceValueSection> Read(List<string> supportedVariables, string variableFragment);
    }
}
