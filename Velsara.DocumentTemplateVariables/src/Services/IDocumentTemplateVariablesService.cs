/*
 * Contract for validating template text, item text, notes and tax date definitions, and for
 * resolving a tax date or rewriting text from named source dates.
 */
using Velsara.DocumentTemplateVariables.VariableDefinition.Models;
using System;
using System.Collections.Generic;

namespace Velsara.DocumentTemplateVariables.Services
{
    public interface IDocumentTemplateVariablesService
    {
        bool IsDocumentTemplateTextValid(string text);
        bool IsDocumentTemplateItemTextValid(string text);
        bool IsDocumentTemplateNoteValid(string note);
        bool IsDocumentTemplateTaxDateDefinitionValid(string text);

        DateTime? GetDocumentTemplateTaxDate(VariableDefinitionSourceValue<DateTime> variableSourceValue, string text);

        string GetTransformedText(List<VariableDefinitionSourceValue<DateTime>> sourceVariables, string text);
    }
}
