using System;
using System.Globalization;
using System.Linq;
using Velsara.Common.Extensions;
using Velsara.eKasa.DataModels.Enums;
using Velsara.eKasa.Exceptions;
using Velsara.eKasa.PrintResponses.FiskalPro;


// ReSharper disable once CheckNamespace
namespace Velsara.eKasa.PrintCommands.FiskalPro 
{
    /// <summary>
    /// Base for every FiskalPro command. The class name is sent as the command name, so renaming a
    /// subclass changes what goes to the printer.
    /// </summary>
    internal abstract class FiskalProCommandBase : CommandBase
    {
        /// <summary>
        /// Return command with parameters
        /// </summary>
        /// <returns>Command with parameters</returns>
        public virtual string GetCommandWithParameters()
        {
            return GetCommandName();
        }

        /// <summary>
        /// Get FiskalPro command
        /// </summary>
        /// <returns>FiskalPro command</returns>
        public string GetCommandName()
        {
            // The runtime type name is used, so a subclass named FTCLOSE sends "FTCLOSE".
            return GetType().Name;
        }

        /// <summary>
        /// Convert unique identifier to string
        /// </summary>
        /// <param name="data">Unique identifier</param>
        /// <returns>Unique identifier as string</returns>
        protected string ConvertGuidToString(Guid data)
        {
            return data.ToString();
        }

        /// <summary>
        /// Convert string up to specified length
        /// </summary>
        /// <param name="data">Input string data</param>
        /// <param name="length">Specified length</param>
        /// <returns>String with specified length</returns>
        protected string ConvertStringToString(string data, int length)
        {
            if (data == null)
            {
                return string.Empty;
            }

            return data.Length <= length ? data : data.Substring(0, length);
        }

        /// <summary>
        /// Convert bool to string according to FiskalPro protocol
        /// </summary>
        /// <param name="data">Bool data</param>
        /// <returns>Bool as string</returns>
        protected string ConvertBooleanToString(bool data)
        {
            // The protocol sends flags as the digits 1 and 0.
            return data ? "1" : "0";
        }

        /// <summary>
        /// Convert int to string
        /// </summary>
        /// <param name="data">Int data</param>
        /// <returns>Int as string</returns>
        protected string ConvertIntToString(int data)
        {
            return data.ToString();
        }

        /// <summary>
        /// Convert decimal to string with specified number of decimal places
        /// </summary>
        /// <param name="data">Decimal data</param>
        /// <param name="integerPlaceCount">Number of integer places</param>
        /// <param name="decimalPlaceCount">Number of decimal places</param>
        /// <returns>Decimal value as string</returns>
        protected string ConvertDecimalToString(decimal data, int integerPlaceCount, int decimalPlaceCount)
        {
            var decimalFormatter = "";
            decimalFormatter += string.Concat(Enumerable.Repeat('#', integerPlaceCount));
            decimalFormatter += ".";
            decimalFormatter += string.Concat(Enumerable.Repeat('0', decimalPlaceCount));

            // ToString uses the current culture, so a culture with a decimal comma produces
            // "12,50". The Replace call turns that into the dot the printer expects.
            return data.ToString(decimalFormatter).Replace(',', '.');
        }

        #region Parse FiscalPro response

        /// <summary>
        /// parse FiskalPro response and return printer return code
        /// </summary>
        /// <param name="responseData">FiskalPro response</param>
        /// <returns>FiskalPro return code</returns>
        public virtual FiskalProResponseWithData ParseFiscalProResponse(string responseData)
        {
            ThrowExceptionIfResponseNotExists(responseData);

            if (responseData.Length > 1)
            {
                throw new EkasaException(EkasaPrintErrorTypeEnum.ErrorUnknownResponse, "Response data has more than one byte. Probably not implemented method for parse response data.");
            }

            return new FiskalProResponseWithData {FiskalProReturnCode = GetFiskalProReturnCodeFromResponse(responseData[0])};
        }

        /// <summary>
        /// Check if FiskalPro response contains return code<br/>
        /// If contains informs printer which sends only return code
        /// </summary>
        /// <param name="responseData">FiskalPro response</param>
        /// <returns>Response with return code otherwise null</returns>
        protected FiskalProResponseWithData CheckIfContainsResponseCode(string responseData)
        {
            ThrowExceptionIfResponseNotExists(responseData);

            if (responseData.Length == 1)
            {
                return new FiskalProResponseWithData
                {
                    FiskalProReturnCode = GetFiskalProReturnCodeFromResponse(responseData[0])
                };
            }

            return null;
        }

        /// <summary>
        /// Get FiskalPro return code from response character
        /// </summary>
        /// <param name="responseData">FiskalPro response character</param>
        protected FiskalProReturnCode GetFiskalProReturnCodeFromResponse(char responseData)
        {
            if (!Enum.IsDefined(typeof(FiskalProReturnCode), (int) responseData))
            {
                throw new EkasaException(EkasaPrintErrorTypeEnum.ErrorUnknownResponse, $"Undefined return code received from printer (byte {(int) responseData}).");
            }

            return (FiskalProReturnCode) responseData;
        }

        /// <summary>
        /// Throw ekasa exception if response not exists
        /// </summary>
        /// <param name="responseData">FiskalPro response</param>
        protected void ThrowExceptionIfResponseNotExists(string responseData)
        {
            if (responseData == null)
            {
                throw new EkasaException(EkasaPrintErrorTypeEnum.ErrorEmptyResponse, "Response data is null.");
            }
            if (responseData.Length == 0)
            {
                throw new EkasaException(EkasaPrintErrorTypeEnum.ErrorEmptyResponse, "Response data is empty.");
            }
        }

        /// <summary>
        /// Split response by divider and check if splitted data have correct number of items
        /// </summary>
        /// <param name="responseData">FiskalPro response</param>
        /// <param name="expectedValueCount">Expected value when splitting</param>
        /// <param name="divider">Character that splits</param>
        /// <returns>Splitted response</returns>
        protected string[] SplitResponseData(string responseData, int expectedValueCount, char divider = '\n')
        {
            try
            {
                var splittedData = responseData.Split(new[] { divider });

                if (splittedData.Length != expectedValueCount)
                {
                    throw new EkasaException(EkasaPrintErrorTypeEnum.ErrorParseResponse, $"Error during parse response data '{responseData}'. Expected number of values {expectedValueCount} and is {splittedData.Length}.");
                }

                return splittedData;
            }
            catch (Exception exception)
            {
                // The count-mismatch exception is also caught here and wrapped again, so callers
                // always see ErrorParseResponse with the raw reply in the message.
                throw new EkasaException(exception.Message, exception) { PrintErrorType = EkasaPrintErrorTypeEnum.ErrorParseResponse, MpohodaMessage = "Error during parse response data '" + responseData + "'." };
            }
        }
         
        /// <summary>
        /// Throw ekasa exception if converting value not exists
        /// </summary>
        /// <param name="responseValue">Converting value</param>
        protected void ThrowExceptionIfConvertingValueNotExists(string responseValue)
        {
            if (responseValue == null)
            {
                throw new EkasaException(EkasaPrintErrorTypeEnum.ErrorEmptyResponse, "Converting value is null.");
            }
            if (responseValue.Length == 0)
            {
                throw new EkasaException(EkasaPrintErrorTypeEnum.ErrorEmptyResponse, "Converting value is empty.");
            }
        }

        /// <summary>
        /// Convert response value to nullable integer
        /// </summary>
        /// <param name="responseValue">Response value as string</param>
        /// <returns>Response value as nullable integer</returns>
        protected int? ConvertResponseValueToNullableInt(string responseValue)
        {
            if (responseValue.IsNullOrEmpty())
            {
                return null;
            }
            return ConvertResponseValueToInt(responseValue);
        }

        /// <summary>
        /// Convert response value to integer
        /// </summary>
        /// <param name="responseValue">Response value as string</param>
        /// <returns>Response value as integer</returns>
        protected int ConvertResponseValueToInt(string responseValue)
        {
            ThrowExceptionIfConvertingValueNotExists(responseValue);

            int responseValueToInt;
            // Uses the current culture's integer parsing. Text with spaces inside or decimals,
            // such as "1.0", is rejected.
            if (int.TryParse(responseValue, out responseValueToInt))
            {
                return responseValueToInt;
            }

            throw new EkasaException(EkasaPrintErrorTypeEnum.ErrorConvertResponseData, $"ConvertResponseValueToInt() - casting failed for {responseValue} text.");
        }

        /// <summary>
        /// Convert response value to bool
        /// </summary>
        /// <param name="responseValue">Response value as string</param>
        /// <returns>Response value as bool</returns>
        protected bool ConvertResponseValueToBool(string responseValue)
        {
            ThrowExceptionIfConvertingValueNotExists(responseValue);

            var responseValueToInt = ConvertResponseValueToInt(responseValue);

            if (responseValueToInt == 1)
            {
                return true;
            }
            if (responseValueToInt == 0)
            {
                return false;
            }

            throw new EkasaException(EkasaPrintErrorTypeEnum.ErrorConvertResponseData, $"ConvertResponseValueToBool() - casting failed for {responseValue} text.");
        }

        /// <summary>
        /// Convert response value to decimal
        /// </summary>
        /// <param name="responseValue">Response value as string</param>
        /// <returns>Response value as decimal</returns>
        protected decimal ConvertResponseValueToDecimal(string responseValue)
        {
            ThrowExceptionIfConvertingValueNotExists(responseValue);

            // The comma is changed to a dot and the value parsed with the invariant culture, so
            // "21,00" and "21.00" both give 21. A value with thousands separators will not parse
            // as intended.
            responseValue = responseValue.Replace(',', '.');

            decimal responseValueToDecimal;
            if (decimal.TryParse(responseValue, NumberStyles.Number, CultureInfo.InvariantCulture, out responseValueToDecimal))
            {
                return responseValueToDecimal;
            }

            throw new EkasaException(EkasaPrintErrorTypeEnum.ErrorConvertResponseData, $"ConvertResponseValueToDecimal() - casting failed for {responseValue} text.");
        }

        /// <summary>
        /// Convert response value to string
        /// </summary>
        /// <param name="responseValue">Response value as string</param>
        /// <returns>Response value as string</returns>
        protected string ConvertResponseValueToString(string responseValue)
        {
            if (responseValue == null)
            {
                throw new EkasaException(EkasaPrintErrorTypeEnum.ErrorConvertResponseData, $"ConvertResponseValueToString() - input data is null.");
            }
            return responseValue;
        }

        /// <summary>
        /// Convert response value to nullable date
        /// </summary>
        /// <param name="responseValue">Response value as string</param>
        /// <returns>Response value as nullable date</returns>
        protected DateTime? ConvertResponseValueToNullableDate(string responseValue)
        {
            if (responseValue.IsNullOrEmpty())
            {
                return null;
            }

            return ConvertResponseValueToDate(responseValue);
        }

        /// <summary>
        /// Convert response value to date<br/>
        /// Response value do not have to be in format yyyyMMdd
        /// </summary>
        /// <param name="responseValue">Response value as string</param>
        /// <returns>Response value as date time</returns>
        protected DateTime ConvertResponseValueToDate(string responseValue)
        {
            ThrowExceptionIfConvertingValueNotExists(responseValue);

            if (responseValue.Length != 8)
            {
                DateTime result;
                if (DateTime.TryParse(responseValue, out result))
                {
                    return result;
                }

                throw new EkasaException(EkasaPrintErrorTypeEnum.ErrorConvertResponseData, $"ConvertResponseValueToDate() - casting value '{responseValue}' has not length of 8. Expected date format yyyyMMdd.");
            }

            try
            {
                // An eight-character value that does not fit yyyyMMdd throws here and does not
                // fall back to the free-form parse.
                return DateTime.ParseExact(responseValue, "yyyyMMdd", CultureInfo.CurrentCulture);
            }
            catch (Exception exception)
            {
                throw new EkasaException(exception.Message, exception) { PrintErrorType = EkasaPrintErrorTypeEnum.ErrorConvertResponseData, MpohodaMessage = "ConvertResponseValueToDate() - Error during parse response value '" + responseValue + "'." };
            }
        }

        #endregion

    }
}
