namespace Velsara.DocumentTemplateVariables.VariableDefinition.Models
{
    /// <summary>
    /// One variable read from a text: where it stands (EndIndex inclusive), its own text, and the
    /// sections read from it. A missing section is null.
    /// </summary>
    public class DocumentTemplateVariableDefinition
    {
        #region Properties

        public int Order { get; set; }
        public int StartIndex { get; set; }
        public int EndIndex { get; set; }
        public string SourceText { get; set; }
        public VariableDefinitionSourceValueSection SourceValueSection { get; set; }
        public VariableDefinitionSourceValueSettingsSection SourceValueSettingsSection { get; set; }
        public VariableDefinitionOutputFormatSection OutputFormatSection { get; set; }

        #endregion Properties
    }
}
