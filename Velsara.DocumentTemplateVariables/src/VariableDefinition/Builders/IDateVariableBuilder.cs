/*
 * Contract for applying a parsed settings section to a source date to produce the resulting date.
 */
using System;
using Velsara.DocumentTemplateVariables.VariableDefinition.Models;

namespace Velsara.DocumentTemplateVariables.VariableDefinition.Builders
{
    public interface IDateVariableBuilder
    {
        DateTime BuildDate(VariableDefinitionSourceValueSettingsSection sourceValueSettingsSection, DateTime date);
    }
}
