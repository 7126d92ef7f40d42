/*
 * Contract for finding the variables in text and returning each one's source text and positions,
 * wrapped in an operation result.
 */
using System.Collections.Generic;
using Velsara.Common.Util;
using Velsara.DocumentTemplateVariables.VariableDefinition.Models;

namespace Velsara.DocumentTemplateVariables.VariableDefinition
{
    public interface IDocumentTemplateVariableParser
    {
        CommonOperationResult<List<DocumentTemplateVariable>> GetVariables(string text);
    }
}
