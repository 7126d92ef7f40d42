/*
 * Output format of a variable: the format text and the markers whose spans the formatter replaces
 * with date parts, highest Order first.
 */
using System.Collections.Generic;

namespace Velsara.DocumentTemplateVariables.VariableDefinition.Models
{
    public class VariableDefinitionOutputFormatSection
    {
        #region Properties

        public string SourceText { get; set; }
        public List<VariableDefinitionOutputFormatMarker> Markers { get; set; }

        #endregion Properties
    }
}
