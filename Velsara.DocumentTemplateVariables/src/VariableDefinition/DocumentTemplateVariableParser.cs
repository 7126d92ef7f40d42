/*
 * Splits text into its top-level brace-delimited variables and returns each one's source text,
 * braces included, with the absolute indexes of its opening and closing brace. GetVariables jumps
 * from one '{' to the next and asks GetVariableEndPosition for the matching '}'. That method
 * counts nesting depth, so nested braces stay inside their outer variable. Any unmatched '{' fails
 * the whole result with an empty list.
 */
namespace Velsara.DocumentTemplateVariables.VariableDefinition
{
    using System.Collections.Generic;

    using Common.Extensions;
    using Common.Util;
    using static DependencyInjection.StwDi;
    using Models;

    [Transient]
    public class DocumentTemplateVariableParser : IDocumentTemplateVariableParser
    {
        /// <summary>
        /// Text with no '{' gives IsOk true and an empty list. A stray '}' outside a variable is
        /// skipped, because the search only looks for '{'.
        /// </summary>
        public CommonOperationResult<List<DocumentTemplateVariable>> GetVariables(string text) 
        {
            text = text.EmptyIfNull();

            var result = new List<DocumentTemplateVariable>();

            var firstVariableStartPosition = text.IndexOf('{');
            // startIndex holds the absolute position in text of the start of remainingText, which
            // is cut shorter on each pass.
            var startIndex = firstVariableStartPosition;
            var all = true;
            if (firstVariableStartPosition > -1)
            {
                var isEndOfVariable = true;
                var remainingText = text.Substring(firstVariableStartPosition);
                while (isEndOfVariable)
                {
                    var currentVariableEndPosition = GetVariableEndPosition(remainingText);

                    if (currentVariableEndPosition > -1)
                    {
                        // For "a{x}b{y}" the first pass sees "{x}b{y}" and the end position is 1.
                        // That gives source text "{x}", StartIndex 1 and EndIndex 3, the index of
                        // the closing brace.
                        result.Add(new DocumentTemplateVariable
                        {
                            DefinitionSourceText = remainingText.Substring(0, currentVariableEndPosition + 2),
                            StartIndex = startIndex,
                            EndIndex = startIndex + currentVariableEndPosition + 1
                        });
                        
                        // Moves past the closing brace and then past the literal text before the
                        // next '{'. In the example startIndex becomes 4, then 5.
                        startIndex += currentVariableEndPosition + 2;
                        remainingText = remainingText.Substring(currentVariableEndPosition + 2);
                        
                        firstVariableStartPosition = remainingText.IndexOf('{');

                        startIndex += firstVariableStartPosition;

                        if (firstVariableStartPosition > -1)
                        {
                            remainingText = remainingText.Substring(firstVariableStartPosition);
                        }
                        else
                        {
                            isEndOfVariable = false;
                        }
                    }
                    else
                    {
                        // An unclosed variable discards every variable found so far, not only the
                        // last one.
                        all = false;
                        result.Clear();
                        isEndOfVariable = false;
                    }
                }
            }

            return new CommonOperationResult<List<DocumentTemplateVariable>>
            {
                IsOk = all,
                Value = result
            };
        }

        /// <summary>
        /// Expects text to start with '{' and counts the returned index in text without that first
        /// character. The matching '}' is therefore at the result plus one, which is why the caller
        /// adds 1 and 2. Returns -1 when depth never drops back to zero.
        /// </summary>
        private static int GetVariableEndPosition(string text)
        {
            var remainingText = text.Substring(1);
            var internalNestings = 1;
            for (int i = 0; i < remainingText.Length; i++)
            {
                var current = remainingText[i];

                if (current == '{')
                {
                    internalNestings += 1;
                }
                if (current == '}')
                {
                    internalNestings -= 1;
                }

                if (internalNestings == 0)
                {
                    return i;
                }
            }

            return -1;
        }
    }
}
