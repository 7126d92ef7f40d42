/*
 * Contract for replacing one variable definition inside template text with its formatted date.
 */
using Velsara.DocumentTemplateVariables.VariableDefinition.Models;
using System;

namespace Velsara.DocumentTemplateVariables.VariableDefinition.Builders
{
    public interface ITextVariableBuilder
    {
        string BuildText(DateTime sourceDate, DocumentTemplateVariableDefinition variableDefinition, string sourceText);
    }
}
