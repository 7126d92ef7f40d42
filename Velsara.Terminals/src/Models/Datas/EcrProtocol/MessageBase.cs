/*
 * Reads ASCII fields out of a raw ECR terminal frame and maps code text to enum members through
 * their Description attributes. A field is either fixed-width or ended by the FS control byte. The
 * readers that take the index by ref move a cursor the caller holds, so a parser must call them in
 * frame order, and each read starts where the previous one stopped.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using Velsara.Terminals.Extensions;
using Velsara.Terminals.Utils;

namespace Velsara.Terminals.Models.Datas.EcrProtocol
{
    internal abstract class MessageBase
    {
        /// <summary>
        /// Reads a field that ends at the FS byte and moves the cursor past that byte. The FS may
        /// sit at most maxLength bytes after startIndex. With startIndex 4 and maxLength 19, an FS
        /// at index 23 is accepted, while a field that runs on to index 24 throws DataException.
        /// </summary>
        protected string ConvertVariableNumberBytesToString(byte[] data, ref int startIndex, int maxLength)
        {
            var endIndex = 0;
            for (var i = startIndex; i < data.Length; i++)
            {
                if (i - startIndex > maxLength)
                    throw new DataException($"{nameof(ConvertVariableNumberBytesToString)}. The data has the wrong length or the end symbol is missing.");

                if (data[i] == StandardControlBytes.ControlByteFs)
                {
                    endIndex = i - startIndex;
                    break;
                }
            }

            var returnValue = ConvertBytesToString(data, startIndex, endIndex);
            startIndex = startIndex + endIndex + 1;
            return returnValue;
        }

        protected string ConvertBytesToString(byte[] data, int startIndex, int length)
        {
            var slice = new byte[length];
            Array.Copy(data, startIndex, slice, 0, slice.Length);
            return slice.ToAsciiString();
        }

        protected string ConvertBytesToString(byte[] data, ref int startIndex, int length)
        {
            var slice = new byte[length];
            Array.Copy(data, startIndex, slice, 0, slice.Length);
            startIndex = startIndex + length;
            return slice.ToAsciiString();
        }

        /// <summary>
        /// Parses the slice as integer text and returns -1 instead of throwing when it is not a
        /// number.
        /// </summary>
        protected int ConvertBytesToInt(byte[] data, int startIndex, int length)
        {
            var slice = new byte[length];
            Array.Copy(data, startIndex, slice, 0, slice.Length);

            var value = slice.ToAsciiString();
            return Int32.TryParse(value, out var number) ? number : -1;
        }

        /// <summary>
        /// Finds the enum field whose DescriptionAttribute text equals enumDescription exactly and
        /// returns that member by its name. When no field matches it throws ArgumentException,
        /// which CardServiceResponseData turns into a DataException.
        /// </summary>
        protected TEnum ConvertToEnum<TEnum>(string enumDescription) where TEnum : struct, Enum
        {
            foreach (var enumProperty in typeof(TEnum).GetTypeInfo().DeclaredFields.Where(x => x.CustomAttributes.Any()))
            {
                if (enumProperty.GetCustomAttributes(typeof(DescriptionAttribute), false).FirstOrDefault() is DescriptionAttribute attr && attr.Description == enumDescription)
                {
                    if (Enum.TryParse(enumProperty.Name, out TEnum enumValue))
                        return enumValue;
                }
            }

            throw new ArgumentException($"{nameof(ConvertToEnum)}. {enumDescription} value not included in {typeof(TEnum)}");
        }

        /// <summary>
        /// Pads on the left with zeros up to numberOfPlaces, so 42 with 5 gives 00042. A number
        /// that is already longer, such as 123456 with 4, comes back unchanged.
        /// </summary>
        protected string CompleteNumberWithZeroFromLeft(int number, int numberOfPlaces)
        {
            var numberString = number.ToString();
            var length = numberOfPlaces - numberString.Length;
            var zeroString = string.Empty;
            for (var i = 0; i < length; i++)
                zeroString += "0";

            return zeroString + numberString;
        }
    }
}
