/*
 * Base for ECR requests that supplies fixed field values and converts an amount to whole minor
 * units for the ASCII payload.
 */
namespace Velsara.Terminals.Models.Datas.EcrProtocol.Request
{
	internal abstract class RequestDataBase : MessageDataBase
	{
		public readonly string RequestFieldCurrencyCodeInAscii = "01";
		public readonly string RequestFieldLanguageCodeInAscii = "01";
		public readonly string RequestFieldTransactionFlowFlagInAscii = "01";
		public readonly string RequestFieldExpirationDateInAscii = "0000";

		public abstract string GetRequestDataInAscii();

		protected string GetAmountAsString(decimal data)
		{
			// Multiplies by 100 and drops any fraction toward zero, so 12.345 becomes 1234 and
			// -1.005 becomes -100.
			decimal amountInSmallestDenomination = decimal.Truncate(data * 100);
			return amountInSmallestDenomination.ToString("");
		}
	}
}
