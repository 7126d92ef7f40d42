/*
 * Validates the placeholders found in a template text and turns each into a definition with its
 * order, position and up to three sections. ParseVariableDefinitions asks the injected parser for
 * brace-delimited placeholders. It hands each one to TryParseVariable, which strips the braces,
 * splits on ';' and offers every piece to the source-name, settings and output-format readers in
 * turn. For the SourceVariableAndFunction type, AreVariableDefinitionsForDateTaxValid also checks
 * the finished list. Every failure returns the same error result, so callers get either every
 * placeholder parsed or no definitions at all.
 */
namespace Velsara.DocumentTemplateVariables.VariableDefinition
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Common.Util;
    using static DependencyInjection.StwDi;
    using Enums;
    using Models;
    using Resources;
    using Sections.OutputFormat;
    using Sections.SourceVariable;
    using Sections.VariableSettings;

    /// <summary>
    /// Turns placeholders into definitions. Each must split into at most three ';'-separated
    /// sections, each section kind at most once.
    /// </summary>
    [Transient]
    public class DocumentTemplateVariableReader : IDocumentTemplateVariableReader
    {
        private readonly IDocumentTemplateVariableParser variableParser;
        private readonly IVariableDefinitionSourceVariableSectionReader sourceVariableSectionReader;
        private readonly IDocumentTemplateVariableSourceVariableSettingsReader sourceVariableSettingsReader;
        private readonly IDocumentTemplateVariableOutputFormatReader variableOutputSectionReader;

        public DocumentTemplateVariableReader(
            IDocumentTemplateVariableParser variableParser,
            IVariableDefinitionSourceVariableSectionReader sourceVariableSectionReader,
            IDocumentTemplateVariableSourceVariableSettingsReader variableSettingsReader,
            IDocumentTemplateVariableOutputFormatReader variableOutputSectionReader)
        {
            this.variableParser = variableParser;
            this.sourceVariableSectionReader = sourceVariableSectionReader;
            this.sourceVariableSettingsReader = variableSettingsReader;
            this.variableOutputSectionReader = variableOutputSectionReader;
        }

        public CommonOperationResult<List<DocumentTemplateVariableDefinition>> ParseVariableDefinitions(
            List<string> supportedVariables,
            VariableDefinitionTypeEnum variableDefinitionType,
            string text)
        {
            // One error object is built up front and returned from every failure path, so its
            // message never says which check failed.
            var result = CommonOperationResult.Error<List<DocumentTemplateVariableDefinition>>("Invalid validation");
            var success = true;

            var variableDefinitions = new List<DocumentTemplateVariableDefinition>();
            var variables = variableParser.GetVariables(text);
            if (variables.IsOk == false)
            {
                // A parser failure means an unclosed brace, so no definitions are returned at all.
                return result;
            }

            // Text with no '{' gives an ok, empty list here, so such text passes unless the
            // single-variable type check below rejects it.
            var parsedVariables = variables.Value;
            var counter = 0;
            foreach (var parsedVariable in parsedVariables)
            {
                var variableDefinition =
                    new DocumentTemplateVariableDefinition
                    {
                        Order = counter++,
                        StartIndex = parsedVariable.StartIndex,
                        EndIndex = parsedVariable.EndIndex,
                        SourceText = parsedVariable.DefinitionSourceText
                    };

                // TryParseVariable fills the section properties of variableDefinition in place, so
                // a definition is added only after all its pieces were accepted.
                if (TryParseVariable(supportedVariables, variableDefinition) == false)
                {
                    success = false;
                    // Stops at the first invalid placeholder; the later checks still run but the
                    // result is an error either way.
                    break;
                }

                variableDefinitions.Add(variableDefinition);
            }

            // For the single source variable type the whole text must be exactly one placeholder,
            // or empty.
            if (variableDefinitionType == VariableDefinitionTypeEnum.SourceVariableAndFunction
                && AreVariableDefinitionsForDateTaxValid(text, variableDefinitions) == false)
            {
                return result;
            }

            // Also reached when the loop broke early: a shortened list may pass the
            // single-variable check, but this flag still forces the error.
            if (success == false)
            {
                return result;
            }

            return
                CommonOperationResult.OkWithValue(variableDefinitions);
        }

        private bool AreVariableDefinitionsForDateTaxValid(
            string sourceText,
            List<DocumentTemplateVariableDefinition> variableDefinitions)
        {
            // Empty or null text is valid with no placeholder; any other text without one is
            // rejected.
            if (variableDefinitions.Count == 0)
            {
                // This branch is also taken when the first placeholder failed TryParseVariable,
                // since the list is then empty while the text is not.
                if (string.IsNullOrEmpty(sourceText) == false)
                {
                    return false;
                }

                return true;
            }

            // Two placeholders such as "{a}{b}" are rejected even if each is valid alone.
            if (variableDefinitions.Count > 1)
            {
                return false;
            }

            var singleVariableDefinition = variableDefinitions.Single();
            // A placeholder with no source section passes; one with a source name passes only if
            // that name equals the DocumentTemplateDateVariable_Date resource value.
            if (singleVariableDefinition.SourceValueSection != null
                && singleVariableDefinition.SourceValueSection.VariableName != DocumentTemplate.DocumentTemplateDateVariable_Date)
            {
                return false;
            }

            // Any text before the brace, as in " {x}" with StartIndex 1, is rejected.
            if (singleVariableDefinition.StartIndex != 0)
            {
                return false;
            }

            // The placeholder must end at the last character of the whole text, so this compares
            // against the text's length.
            if (singleVariableDefinition.EndIndex < sourceText.Length - 1)
            {
                // Example: for "{x;d+1}" the parser gives EndIndex 6 and the length is 7, so 6 < 6
                // is false and the check passes; one trailing space makes the length 8 and fails
                // it.
                return false;
            }

            return true;
        }

        private bool TryParseVariable(
            List<string> supportedVariables,
            DocumentTemplateVariableDefinition variableDefinition)
        {
            var text = variableDefinition.SourceText;
            var success = true;

            var first = text.First();
            var last = text.Last();

            if (first != '{' || last != '}')
            {
                return false;
            }
            
            // Strips the outer braces; ';' inside a quoted output format would also split here.
            var elements = text.Substring(1, text.Length - 2).Split(';');

            // Example: "{a;b;c;d}" splits into four pieces and fails here.
            if (elements.Length > 3)
            {
                return false;
            }

            // Any exception from a section reader, such as LINQ's Any on a null supportedVariables
            // list, becomes a false result instead of propagating.
            try
            {
                foreach (var element in elements)
                {
                    // Sections are tried in a fixed order: source name, then settings, then output
                    // format. A fragment matching a supported name is never read as settings.
                    var sourceVariable = sourceVariableSectionReader.Read(supportedVariables, element);
                    
                    if (sourceVariable.IsOk)
                    {
                        if (variableDefinition.SourceValueSection != null)
                        {
                            // A second piece naming a source, as in "{x;x}", rejects the
                            // placeholder; the settings and output sections below follow the same
                            // rule.
                            return false;
                        }

                        variableDefinition.SourceValueSection = sourceVariable.Value;
                        continue;
                    }

                    var settingsSection = sourceVariableSettingsReader.Read(element);
                    if (settingsSection.IsOk)
                    {
                        if (variableDefinition.SourceValueSettingsSection != null)
                        {
                            // Several settings must share one piece joined by ',', as in
                            // "d+1,m-2"; putting them in two ';' pieces fails here.
                            return false;
                        }

                        variableDefinition.SourceValueSettingsSection = settingsSection.Value;
                        continue;
                    }
                    
                    var outputSection = variableOutputSectionReader.Read(element);
                    if (outputSection.IsOk)
                    {
                        if (variableDefinition.OutputFormatSection != null)
                        {
                            return false;
                        }

                        variableDefinition.OutputFormatSection = outputSection.Value;
                        continue;
                    }

                    // A piece that none of the three readers accepts, such as an unquoted word
                    // that is not a supported name, fails the placeholder.
                    return false;
                }
            }
            catch (Exception)
            {
                success = false;
            }

            return success;
        }
    }
}
