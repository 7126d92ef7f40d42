/*
 * Validates and resolves date variables in document template text by handing the work to an
 * injected reader and processor. The three text validators parse with the same supported list (the
 * Date, DueDate and TaxDate resource entries) and allow a format section. The tax date validator
 * accepts only the Date entry and uses the mode without a format section, the same mode
 * GetDocumentTemplateTaxDate passes to the processor. GetTransformedText hands non-blank text and
 * the named source dates to the processor. The service keeps no state besides the two
 * collaborators.
 */
using System;
using System.Collections.Generic;
using Velsara.Common.Util;
using Velsara.DependencyInjection;
using Velsara.DocumentTemplateVariables.VariableDefinition;
using Velsara.DocumentTemplateVariables.VariableDefinition.Models;
using Velsara.DocumentTemplateVariables.VariableDefinition.Enums;
using Velsara.DocumentTemplateVariables.Resources;

namespace Velsara.DocumentTemplateVariables.Services
{
    [StwDi.Transient]
    public class DocumentTemplateVariablesService : IDocumentTemplateVariablesService
    {
        #region Constructors

        public DocumentTemplateVariablesService(IDocumentTemplateVariableProcessor variableDefinitionProcessor, IDocumentTemplateVariableReader variableDefinitionReader)
        {
            this.variableDefinitionParser = variableDefinitionProcessor;
            this.variableDefinitionReader = variableDefinitionReader;
        }

        #endregion Constructors

        #region Private Properties

        /// <summary>
        /// Processor used for both GetDate and GetText.
        /// </summary>
        private readonly IDocumentTemplateVariableProcessor variableDefinitionParser ;
        private readonly IDocumentTemplateVariableReader variableDefinitionReader;

        #endregion Private Properties

        #region Services

        public bool IsDocumentTemplateTextValid(string text)
        {
            // Only IsOk of the reader's result is used; the parsed definitions are discarded.
            var verifyResult = variableDefinitionReader.ParseVariableDefinitions(GetSupportedTextVariables(), VariableDefinitionTypeEnum.SourceVariableAndFunctionAndFormat, text);
            return verifyResult.IsOk;
        }

        public bool IsDocumentTemplateItemTextValid(string text)
        {
            // Same supported list and parsing mode as the template text check, so item text and
            // template text are accepted on identical rules.
            var verifyResult = variableDefinitionReader.ParseVariableDefinitions(GetSupportedTextVariables(), VariableDefinitionTypeEnum.SourceVariableAndFunctionAndFormat, text);
            return verifyResult.IsOk;
        }

        public bool IsDocumentTemplateNoteValid(string note)
        {
            // Notes are checked under the same rules as template text.
            var verifyResult = variableDefinitionReader.ParseVariableDefinitions(GetSupportedTextVariables(), VariableDefinitionTypeEnum.SourceVariableAndFunctionAndFormat, note);
            return verifyResult.IsOk;
        }

        public bool IsDocumentTemplateTaxDateDefinitionValid(string text)
        {
            // Tax date definitions may reference only the Date entry and use the mode without a
            // format section, matching the mode GetDocumentTemplateTaxDate passes to the
            // processor.
            var verifyResult = variableDefinitionReader.ParseVariableDefinitions(GetSupportedDateTaxVariables(), VariableDefinitionTypeEnum.SourceVariableAndFunction, text);
            return verifyResult.IsOk;
        }

        public DateTime? GetDocumentTemplateTaxDate(VariableDefinitionSourceValue<DateTime> variableSourceValue, string text)
        {
            // Returns the processor's nullable result directly; no validation runs here, so
            // callers can check IsDocumentTemplateTaxDateDefinitionValid beforehand.
            return variableDefinitionParser.GetDate(VariableDefinitionTypeEnum.SourceVariableAndFunction, variableSourceValue, text);
        }

        public string GetTransformedText(List<VariableDefinitionSourceValue<DateTime>> sourceVariables, string text)
        {
            // Null, empty or whitespace-only text is returned as is without calling the processor,
            // so a null input yields null.
            if (string.IsNullOrWhiteSpace(text)) return text;

            return variableDefinitionParser.GetText(sourceVariables, text);
        }

        #endregion Services

        #region Private Methods

        /// <summary>
        /// A new list is built on each call, so changes the reader makes to it do not carry into
        /// later validations.
        /// </summary>
        private List<string> GetSupportedTextVariables()
        {
            return new List<string>
            {
                DocumentTemplate.DocumentTemplateDateVariable_Date,
                DocumentTemplate.DocumentTemplateDateVariable_DueDate,
                DocumentTemplate.DocumentTemplateDateVariable_TaxDate
            };
        }

        /// <summary>
        /// Tax date definitions can reference only the Date resource entry.
        /// </summary>
        private List<string> GetSupportedDateTaxVariables()
        {
            return new List<string>
            {
                DocumentTemplate.DocumentTemplateDateVariable_Date
            };
        }

        #endregion Private Methods
    }
}
