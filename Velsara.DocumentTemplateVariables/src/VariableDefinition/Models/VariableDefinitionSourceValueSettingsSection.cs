/*
 * Steps for building a date; DateVariableBuilder returns the truncated source date unchanged when
 * the whole section is null.
 */
using System.Collections.Generic;

namespace Velsara.DocumentTemplateVariables.VariableDefinition.Models
{
    public class VariableDefinitionSourceValueSettingsSection
    {
        #region Properties

        public List<VariableDefinitionSourceValueSettings> SourceValueSettingsCollection { get; set; }

        #endregion Properties
    }
}
