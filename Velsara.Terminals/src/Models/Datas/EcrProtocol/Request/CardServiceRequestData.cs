/*
 * Builds the ASCII payload of an ECR card-service request for a sale or a reversal. The payload is
 * a series of FS-separated fields: reference number, expiry, currency with amount, reversal system
 * number, flow flag, language, and an optional variable symbol.
 */
using System;
using System.Text;
using Velsara.Common.Extensions;
using Velsara.Terminals.Enums.Ecr;
using Velsara.Terminals.Utils;

namespace Velsara.Terminals.Models.Datas.EcrProtocol.Request
{
	internal class CardServiceRequestData : RequestDataBase
	{
		public EcrCardServiceReferenceNumberEnum EcrCardServiceReferenceNumber { get; set; }

		public decimal TotalAmount { get; set; }

		public string DocumentNumber { get; set; }

		public string VariableSymbol { get; set; }

		public string SystemNumberForReversalOperation { get; set; }

		public override string GetRequestDataInAscii()
		{
			// Only sales are checked: a sale of zero or less throws before any text is built,
			// while a reversal may carry any amount.
			if (TotalAmount <= decimal.Zero &&
				EcrCardServiceReferenceNumber.In(EcrCardServiceReferenceNumberEnum.Sale))
			{
				throw new ArgumentException("The amount paid must not be negative.");
			}

			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append(GetReferenceNumber());
			stringBuilder.Append((char)StandardControlBytes.ControlByteFs);
			stringBuilder.Append(RequestFieldExpirationDateInAscii);
			stringBuilder.Append((char)StandardControlBytes.ControlByteFs);
			// Currency and amount share one field with no separator, so 12.50 gives "01" followed
			// by "1250".
			stringBuilder.Append(RequestFieldCurrencyCodeInAscii);
			stringBuilder.Append(GetAmountAsString(TotalAmount));
			stringBuilder.Append((char)StandardControlBytes.ControlByteFs);
			// A null or empty value leaves this field empty, which puts two FS bytes in a row.
			stringBuilder.Append(SystemNumberForReversalOperation);
			stringBuilder.Append((char)StandardControlBytes.ControlByteFs);
			stringBuilder.Append(RequestFieldTransactionFlowFlagInAscii);
			stringBuilder.Append((char)StandardControlBytes.ControlByteFs);
			stringBuilder.Append(RequestFieldLanguageCodeInAscii);
			// When present, the variable symbol adds its own FS and field before the final FS;
			// otherwise the payload ends with the language field and then FS.
			AppendVariableSymbolIfExists(stringBuilder);
			stringBuilder.Append((char)StandardControlBytes.ControlByteFs);
			return stringBuilder.ToString();
		}

		protected string GetReferenceNumber()
		{
			// Any type other than Sale or Reversal is rejected, and the text sent is the enum
			// value's description.
			if (EcrCardServiceReferenceNumber.NotIn(
				EcrCardServiceReferenceNumberEnum.Sale,
				EcrCardServiceReferenceNumberEnum.Reversal))
			{
				throw new ArgumentException("Illegal card service transaction type.");
			}

			return EcrCardServiceReferenceNumber.GetDescription();
		}

		private void AppendVariableSymbolIfExists(StringBuilder stringBuilder)
		{
			if (VariableSymbol.IsNullOrWhiteSpace())
			{
				return;
			}

			stringBuilder.Append((char)StandardControlBytes.ControlByteFs);
			stringBuilder.Append(VariableSymbol);
		}
	}
}
