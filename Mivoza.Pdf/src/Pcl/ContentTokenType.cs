namespace Mivoza.Pdf.Pcl
{
	/// <summary>
	/// Values run 0 to 23 in the same order as the first 24 members of PclFontId, but the two
	/// enums are unrelated: the names differ and no code casts between them.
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
