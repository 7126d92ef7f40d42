/*
 * Contract for resolving variables: GetDate computes one date from a single source value under a
 * parsing mode, and GetText replaces variables in text using named source dates.
 */
using System;
using System.Collections.Generic;

using Velsara.DocumentTemplateVariables.VariableDefinition.Enums;
using Velsara.DocumentTemplateVariables.VariableDefinition.Models;

namespace Velsara.DocumentTemplateVariables.VariableDefinition
{
    public interface IDocumentTemplateVariableProcessor
    {
        DateTime? GetDate(VariableDefinitionTypeEnum variableDefinitionType, VariableDefinitionSourceValue<DateTime> variableSourceValue, string text);
        string GetText(List<VariableDefinitionSourceValue<DateTime>> sourceVariables, string text);
    }
}
