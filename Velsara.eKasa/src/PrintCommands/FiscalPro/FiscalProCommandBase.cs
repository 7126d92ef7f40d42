/*
 * Builds outgoing command text and parses the replies for a family of printer commands. The text
 * sent for a command is its runtime class name, followed by any parameters that subclasses append
 * through the Convert…ToString helpers, with no separator between them. A reply arrives as a
 * string. A single character is a return code, while longer text is data that a subclass splits
 * with SplitResponseData and converts field by field with the ConvertResponseValueTo… helpers.
 * Parsing failures are raised as EkasaException with an EkasaPrintErrorTypeEnum, so callers can
 * tell empty, unparseable and unconvertible replies apart.
 */
using Velsara.Common.Extensions;
using Velsara.eKasa.DataModels.Enums;
using Velsara.eKasa.Exceptions;
using Velsara.eKasa.PrintResponses.FiscalPro;
using System;
using System.Globalization;
using System.Linq;

namespace Velsara.eKasa.PrintCommands.FiscalPro
{
    /// <summary>
    /// A subclass that takes no parameters and gets a one-character reply needs no overrides: the
    /// bare class name is sent, and the base parser reads the return code.
    /// </summary>
    internal abstract class FiscalProCommandBase : CommandBase
    {
        /// <summary>
        /// By default only the command name is sent; overriders append their parameters directly
        /// after it, so FPAYI with index 3 yields FPAYI3.
        /// </summary>
        public virtual string GetCommandWithParameters()
        {
            return GetCommandName();
        }

        /// <summary>
        /// Uses the runtime type's simple name, so renaming a subclass changes the command sent to
        /// the printer, and a subclass of a subclass sends its own name.
        /// </summary>
        public string GetCommandName()
        {
            return GetType().Name;
        }

        /// <summary>
        /// Default Guid formatting gives 32 hex digits in 8-4-4-4-12 groups joined by hyphens, 36
        /// characters in all.
        /// </summary>
        protected string ConvertGuidToString(Guid data)
        {
            return data.ToString();
        }

        /// <summary>
        /// A null input yields an empty string instead of an exception, and longer text keeps only
        /// its first length characters, so ABCDEFGHIJK with length 10 becomes ABCDEFGHIJ.
        /// </summary>
        protected string ConvertStringToString(string data, int length)
        {
            if (data == null)
            {
                return string.Empty;
            }

            return data.Length <= length ? data : data.Substring(0, length);
        }

        protected string ConvertBooleanToString(bool data)
        {
            return data ? "1" : "0";
        }

        protected string ConvertIntToString(int data)
        {
            return data.ToString();
        }

        /// <summary>
        /// Builds a custom numeric format of integerPlaceCount-1 '#' signs, one '0', a point and
        /// decimalPlaceCount zeros; for 10 and 2 that is #########0.00. Only the final integer 0 is
        /// mandatory, so 5 prints as 5.00 without zero padding, and the '#' signs set no upper
        /// limit on integer digits. The value is rounded to decimalPlaceCount places, so 1.234
        /// becomes 1.23.
        /// </summary>
        protected string ConvertDecimalToString(
            decimal data, int integerPlaceCount, int decimalPlaceCount)
        {
            var format = string.Empty;

            // With a count of zero no integer placeholder is added, so the format starts at the
            // point and 0.5 prints as .50.
            if (integerPlaceCount > 0)
            {
                format +=
                    string.Concat(Enumerable.Repeat('#', integerPlaceCount - 1)) +
                    "0";
            }

            format += ".";
            format += string.Concat(Enumerable.Repeat('0', decimalPlaceCount));

            // ToString uses the current culture, whose decimal separator may be a comma, and
            // Replace turns it into a point, so 12,30 becomes 12.30. The format has no group
            // separator, so no other comma can appear.
            return data.ToString(format).Replace(',', '.');
        }

        /// <summary>
        /// Base parser for commands whose only reply is one return-code character; a subclass that
        /// expects data must override it, or its longer reply raises ErrorUnknownResponse.
        /// </summary>
        public virtual FiscalProResponseWithData ParseFiscalProResponse(string responseData)
        {
            ThrowExceptionIfResponseNotExists(responseData);

            if (responseData.Length > 1)
            {
                throw new EkasaException(
                    EkasaPrintErrorTypeEnum.ErrorUnknownResponse,
                    "Response data has more than one byte. Probably not implemented method for parse response data.");
            }

            return new FiscalProResponseWithData
            {
                FiscalProReturnCode = GetFiscalProReturnCodeFromResponse(responseData[0])
            };
        }

        /// <summary>
        /// Data-returning overrides call this first. A one-character reply is taken as a return
        /// code and returned for the caller to pass straight back, while a null result means the
        /// reply is data still to be split. Null or empty input throws before either case.
        /// </summary>
        protected FiscalProResponseWithData CheckIfContainsResponseCode(string responseData)
        {
            ThrowExceptionIfResponseNotExists(responseData);

            // Any other length, such as a list of newline-separated fields, is left to the caller
            // to split.
            if (responseData.Length != 1)
            {
                return null;
            }

            return new FiscalProResponseWithData
            {
                FiscalProReturnCode = GetFiscalProReturnCodeFromResponse(responseData[0])
            };
        }

        /// <summary>
        /// The character's numeric code is the enum value: a reply character with code 6 maps to
        /// the member whose value is 6 if one is defined, and codes the enum does not define throw
        /// ErrorUnknownResponse.
        /// </summary>
        protected FiscalProReturnCode GetFiscalProReturnCodeFromResponse(char responseData)
        {
            if (!Enum.IsDefined(typeof(FiscalProReturnCode), (int)responseData))
            {
                throw new EkasaException(
                    EkasaPrintErrorTypeEnum.ErrorUnknownResponse,
                    $"Undefined return code received from printer (byte {(int)responseData}).");
            }

            return (FiscalProReturnCode)responseData;
        }

        /// <summary>
        /// Shared guard that turns both null and empty replies into ErrorEmptyResponse, so later
        /// code can index responseData[0].
        /// </summary>
        protected void ThrowExceptionIfResponseNotExists(string responseData)
        {
            if (responseData == null)
            {
                throw new EkasaException(
                    EkasaPrintErrorTypeEnum.ErrorEmptyResponse, $"Response data is null.");
            }

            if (responseData.Length == 0)
            {
                throw new EkasaException(
                    EkasaPrintErrorTypeEnum.ErrorEmptyResponse, $"Response data is empty.");
            }
        }

        /// <summary>
        /// Splits on divider (newline by default, backslash for some commands) and checks the field
        /// count against an inclusive range. String.Split keeps empty fields, so two adjacent
        /// dividers yield an empty value between them and a trailing divider adds an empty last
        /// value. With bounds of 6 and 6, both five and seven fields throw ErrorParseResponse.
        /// </summary>
        protected string[] SplitResponseData(
            string responseData,
            int expectedValueCountMinimum,
            int expectedValueCountMaximum,
            char divider = '\n')
        {
            try
            {
                var parsedData = responseData.Split(divider);

                if (parsedData.Length < expectedValueCountMinimum ||
                    parsedData.Length > expectedValueCountMaximum)
                {
                    throw new EkasaException(
                        EkasaPrintErrorTypeEnum.ErrorParseResponse,
                        $"Error during parse response data '{responseData}'. Expected " +
                        $"number of values from {expectedValueCountMinimum} to " +
                        $"{expectedValueCountMaximum} and is {parsedData.Length}.");
                }

                return parsedData;
            }
            catch (EkasaException)
            {
                // The count error thrown above already carries its error type, so it passes
                // through as it is and is not wrapped by the general handler below.
                throw;
            }
            catch (Exception exception)
            {
                // Any other exception, such as Split on a null reply, is wrapped as
                // ErrorParseResponse, with the raw reply in MpohodaMessage and the original
                // exception as the inner exception.
                throw new EkasaException(exception.Message, exception)
                {
                    PrintErrorType = EkasaPrintErrorTypeEnum.ErrorParseResponse,
                    MpohodaMessage = $"Error during parse response data '{responseData}'.",
                };
            }
        }

        /// <summary>
        /// Runs the same checks as ThrowExceptionIfResponseNotExists on a single split field, so a
        /// null or empty field reports ErrorEmptyResponse instead of a conversion error.
        /// </summary>
        protected void ThrowExceptionIfConvertingValueNotExists(string responseValue)
        {
            if (responseValue == null)
            {
                throw new EkasaException(
                    EkasaPrintErrorTypeEnum.ErrorEmptyResponse,
                    $"Converting value is null.");
            }

            if (responseValue.Length == 0)
            {
                throw new EkasaException(
                    EkasaPrintErrorTypeEnum.ErrorEmptyResponse,
                    $"Converting value is empty.");
            }
        }

        /// <summary>
        /// An empty field means no value here, so it returns null instead of throwing; any other
        /// value is parsed as strictly as in ConvertResponseValueToInt.
        /// </summary>
        protected int? ConvertResponseValueToNullableInt(string responseValue)
        {
            if (responseValue.IsNullOrEmpty())
            {
                return null;
            }

            return ConvertResponseValueToInt(responseValue);
        }

        protected int ConvertResponseValueToInt(string responseValue)
        {
            ThrowExceptionIfConvertingValueNotExists(responseValue);

            // TryParse uses the default integer style and the current culture, so surrounding
            // whitespace and a leading sign are accepted (" -7 " gives -7), but "4.2" or "12a"
            // throws ErrorConvertResponseData.
            if (!int.TryParse(responseValue, out var intResponse))
            {
                throw new EkasaException(
                    EkasaPrintErrorTypeEnum.ErrorConvertResponseData,
                    $"{nameof(ConvertResponseValueToInt)}() - casting failed for {responseValue} text.");
            }

            return intResponse;
        }

        protected bool ConvertResponseValueToBool(string responseValue)
        {
            ThrowExceptionIfConvertingValueNotExists(responseValue);

            // Goes through the integer parser, so "01" counts as 1 and gives true. Any other
            // number, such as 2, falls through to the exception below, and text that is not a
            // number fails inside the integer conversion.
            var intResponse = ConvertResponseValueToInt(responseValue);

            if (intResponse == 1)
            {
                return true;
            }

            if (intResponse == 0)
            {
                return false;
            }

            throw new EkasaException(
                EkasaPrintErrorTypeEnum.ErrorConvertResponseData,
                $"{nameof(ConvertResponseValueToBool)}() - casting failed for {responseValue} text.");
        }

        protected decimal ConvertResponseValueToDecimal(string responseValue)
        {
            ThrowExceptionIfConvertingValueNotExists(responseValue);

            // Commas become dots before parsing with the invariant culture, so "21,00" and "21.00"
            // are both read as 21 regardless of the current culture.
            responseValue = responseValue.Replace(',', '.');

            // NumberStyles.Number also allows a sign and surrounding whitespace, and on failure
            // the message shows the value after the comma replacement.
            var result = decimal.TryParse(
                responseValue, NumberStyles.Number, CultureInfo.InvariantCulture, out var decimalResult);
            if (!result)
            {
                throw new EkasaException(
                    EkasaPrintErrorTypeEnum.ErrorConvertResponseData,
                    $"{nameof(ConvertResponseValueToDecimal)}() - casting failed for {responseValue} text.");
            }

            return decimalResult;
        }

        /// <summary>
        /// Unlike the other converters, this one accepts an empty field and returns it as it is;
        /// only null throws, and it does so as ErrorConvertResponseData, not ErrorEmptyResponse.
        /// </summary>
        protected string ConvertResponseValueToString(string responseValue)
        {
            if (responseValue == null)
            {
                throw new EkasaException(
                    EkasaPrintErrorTypeEnum.ErrorConvertResponseData,
                    $"{nameof(ConvertResponseValueToString)}() - input data is null.");
            }

            return responseValue;
        }

        /// <summary>
        /// An empty field yields null; any other value goes through the date rules below.
        /// </summary>
        protected DateTime? ConvertResponseValueToNullableDate(string responseValue)
        {
            if (responseValue.IsNullOrEmpty())
            {
                return null;
            }

            return ConvertResponseValueToDate(responseValue);
        }

        protected DateTime ConvertResponseValueToDate(string responseValue)
        {
            ThrowExceptionIfConvertingValueNotExists(responseValue);

            // An eight-character value must match yyyyMMdd exactly. If it does not, the exception
            // is wrapped as ErrorConvertResponseData and the general parser below is not tried.
            if (responseValue.Length == 8)
            {
                try
                {
                    return DateTime.ParseExact(
                        responseValue,
                        "yyyyMMdd",
                        CultureInfo.CurrentCulture);
                }
                catch(Exception exception)
                {
                    throw new EkasaException(exception.Message, exception)
                    {
                        PrintErrorType = EkasaPrintErrorTypeEnum.ErrorConvertResponseData,
                        MpohodaMessage = $"{nameof(ConvertResponseValueToDate)}() - Error during parse response value '{responseValue}'.",
                    };
                }
            }

            // Values of other lengths fall back to DateTime.TryParse with the current culture, so
            // the accepted formats depend on machine settings; only when that also fails is the
            // yyyyMMdd message raised.
            if(DateTime.TryParse(responseValue, out var result))
            {
                return result;
            }

            throw new EkasaException(
                EkasaPrintErrorTypeEnum.ErrorConvertResponseData,
                $"{nameof(ConvertResponseValueToDate)}() - casting value '{responseValue}'" +
                $" has not length of 8. " +
                $"Expected date format yyyyMMdd.");
        }
    }
}
