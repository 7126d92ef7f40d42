/*
 * Length check that counts each bare line feed as two characters, so text with lone newlines is
 * measured as if every newline were a carriage return and line feed pair. Null and empty strings
 * pass. The error message is ErrorMessageString formatted with the member name and MaximumLength.
 */
using System.ComponentModel.DataAnnotations;
using Velsara.Common.Util;

namespace Pohoda.Core.DataModels.Validation
{
    public class StringWithNewlineLengthValidation : ValidationAttribute
    {
        public int MaximumLength { get; set; }

        public StringWithNewlineLengthValidation(int maximumLength)
        {
            MaximumLength = maximumLength;
        }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            var stringValue = value as string;
            if (stringValue == null || stringValue == string.Empty)
            {
                return ValidationResult.Success;
            }

            var newlineCount = GetSimpleNewLineCount(stringValue);
            // For example, "ab\ncd" has Length 5 plus one bare newline, giving 6, and "ab\r\ncd"
            // has Length 6 with no bare newline, also giving 6.
            var currentValueLength = stringValue.Length + newlineCount;
            if (currentValueLength <= MaximumLength)
            {
                return ValidationResult.Success;
            }
            else
            {
                return new ValidationResult(string.Format(ErrorMessageString, validationContext.MemberName, MaximumLength), Enumerables.Create(validationContext.MemberName));
            }
        }

        /// <summary>
        /// A line feed counts unless the character before it is a carriage return; a line feed at
        /// index 0 always counts.
        /// </summary>
        private int GetSimpleNewLineCount(string text)
        {
            var chars = text.ToCharArray();
            if (chars.Length == 0)
            {
                return 0;
            }

            var simpleNewlineCount = 0;
            for (int i = 0; i < chars.Length; i++)
            {
                if (i == 0)
                {
                    if (chars[i] == '\n')
                    {
                        simpleNewlineCount++;
                    }
                    continue;
                }

                var lastChar = chars[i - 1];
                if (lastChar == '\r')
                {
                    continue;
                }
                if (chars[i] == '\n')
                {
                    simpleNewlineCount++;
                }
            }
            return simpleNewlineCount;
        }
    }
}
