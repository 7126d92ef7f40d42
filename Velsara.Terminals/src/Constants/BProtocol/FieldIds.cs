/*
 * Single-character ids that tag data fields in this protocol's messages; FieldId attributes such
 * as the one on TransactionTypeField refer to them.
 */
namespace Velsara.Terminals.Constants.BProtocol
{
	internal class FieldIds
	{
		#region Data field id's

		internal const string Amount1Fid = "B";
		internal const string CurrencyCodeFid = "I";
		internal const string ApprovalCodeFid = "F";
		internal const string CardBrandFid = "J";
		internal const string PrimaryAccountNumberFid = "P";
		internal const string ResponseCodeFid = "R";
		internal const string InvoiceNumber1Fid = "S";
		internal const string TransactionTypeFid = "T";
		/// <summary>
		/// Ids are case-sensitive, so a lower-case letter is a different id from its upper-case
		/// form.
		/// </summary>
		internal const string ServerMessageFid = "g";
		internal const string SequenceIdFid = "i";
		internal const string CustomerDataFid = "9";

		#endregion
	}
}
