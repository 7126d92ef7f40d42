/*
 * Converts between bytes and strings for terminal messages. The text form of message data replaces
 * zero bytes with + and decodes every other byte on its own. It uses the encoding chosen for the
 * terminal type, or ASCII when none is chosen.
 */
using System;
using System.Text;

namespace Velsara.Terminals.Extensions
{
	internal static class TerminalExtensions
	{
		private const int EncodingWin1250 = 1250;
		private const int Encoding88592 = 28592;

		/// <summary>
		/// Example: {0x41, 0x00, 0x42} with a null encoding gives A+B. Null or empty input gives an
		/// empty string.
		/// </summary>
		internal static string ToAsciiStringCheckNull(this byte[] bytes, Encoding encoding)
		{
			if (bytes == null || bytes.Length == 0)
			{
				return string.Empty;
			}

			string stringResult = string.Empty;

			for (int i = 0; i < bytes.Length; i++)
			{
				if (bytes[i] == 0)
				{
					stringResult += "+";
				}
				else
				{
					if (encoding != null)
					{
						stringResult += encoding.GetString(bytes, i, 1);
					}
					else
					{
						stringResult += Encoding.ASCII.GetString(bytes, i, 1);
					}
				}
			}

			return stringResult;
		}

		internal static string ToAsciiString(this byte[] asciiBytes)
		{
			if (asciiBytes == null || asciiBytes.Length == 0)
			{
				return string.Empty;
			}

			return Encoding.ASCII.GetString(asciiBytes);
		}

		/// <summary>
		/// Null or empty input gives an empty array rather than null.
		/// </summary>
		internal static byte[] ToAsciiBytes(this string asciiString)
		{
			if (string.IsNullOrEmpty(asciiString))
			{
				return new byte[0];
			}

			return Encoding.ASCII.GetBytes(asciiString);
		}

		internal static string GetAllMessageDataAsString(this byte[] allData, Enums.PaymentTerminalTypeEnum paymentTerminalType)
		{
			var encoding = GetEncoding(paymentTerminalType);

			return allData.ToAsciiStringCheckNull(encoding);
		}

		/// <summary>
		/// Two terminal types map to code page 1250 and one to 28592. All other types get null,
		/// which sends ToAsciiStringCheckNull to ASCII. If Encoding.GetEncoding throws, the
		/// exception is swallowed and null is returned as well.
		/// </summary>
		internal static Encoding GetEncoding(Enums.PaymentTerminalTypeEnum paymentTerminalType)
		{
			try
			{
				switch (paymentTerminalType)
				{
					case Enums.PaymentTerminalTypeEnum.IngenicoUnicredit:
					case Enums.PaymentTerminalTypeEnum.IngenicoMoneta:

						return Encoding.GetEncoding(EncodingWin1250);

					case Enums.PaymentTerminalTypeEnum.PaxCsob:
					{
						return Encoding.GetEncoding(Encoding88592);
					}

					default:
					{
						return null;
					}
				}
			}
			catch (Exception)
			{
			}

			return null;
		}
	}
}
