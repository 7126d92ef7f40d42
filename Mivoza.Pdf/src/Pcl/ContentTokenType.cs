namespace Mivoza.Pdf.Pcl
{
	/// <summary>
	/// Values run 0 to 23 in the same order and names as the first 24 members of PclFontId, so
	/// casting between the two keeps the names lined up.
	/// </summary>
	internal enum ContentTokenType
	{
		Integer,
		Real,
		Reference,
		True,
		False,
		Trailer,
		Obj,
		EndObj,
		Null,
		Stream,
		EndStream,
		StartXref,
		Xref,
		Operator,
		EndOfInput,
		Invalid,
		DictionaryStart,
		DictionaryEnd,
		ArrayStart,
		ArrayEnd,
		ProcedureStart,
		ProcedureEnd,
		Name,
		String
	}
}
