/*
 * Single-character identifiers that tag each data field on the wire. DataField reads the first
 * byte of a field as its id and looks it up among these values, and the FieldId attribute attaches
 * them to field classes.
 */
namespace Velsara.Terminals.Constants
{
    class FieldIds
    {
        internal const string Amount1Fid = "B";
        internal const string CurrencyCodeFid = "I";
        internal const string ApprovalCodeFid = "F";
        internal const string CardBrandFid = "J";
        internal const string PrimaryAccountNumberFid = "P";
        internal const string ResponseCodeFid = "R";
        internal const string InvoiceNumber1Fid = "S";
        internal const string TransactionTypeFid = "T";
        internal const string ServerMessageFid = "g";
        internal const string SequenceIdFid = "i";
        internal const string CustomerDataFid = "9";

    }
}
