/*
 * Contract for parsing every variable definition in text against a list of supported variable
 * names and a parsing mode; the service checks only IsOk of the result when validating template
 * text.
 */
using System.Collections.Generic;

using Velsara.Common.Util;
using Velsara.DocumentTemplateVariables.VariableDefinition.Enums;
using Velsara.DocumentTemplateVariables.VariableDefinition.Models;

namespace Velsara.DocumentTemplateVariables.VariableDefinition
{
    public interface IDocumentTemplateVariableReader
    {
        CommonOperationResult<List<DocumentTemplateVariableDefinition>> ParseVariableDefinitions(List<string> supportedVariables,
                                                                                                 VariableDefinitionTypeEnum variableDefinitionType,
                                                                                                 string text);
    }
}
