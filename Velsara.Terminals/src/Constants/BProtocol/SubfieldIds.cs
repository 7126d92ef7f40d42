/*
 * Ids for subfields; P equals a data field id but is used here through subfield classes such as
 * PartialApprovementField.
 */
namespace Velsara.Terminals.Constants.BProtocol
{
	internal class SubfieldIds
	{
		#region Subfield data field id

		internal const string PartialApprovementFid = "P";
		internal const string PreAuthDataFid = "p";

		#endregion
	}
}
