/*
 * Response-only field "J" that exposes the received field text as CardBrand, with no request
 * setter.
 */
using Velsara.Terminals.Utils;

namespace Velsara.Terminals.Models.DataFields.BProtocol
{
	/// <summary>
	/// Card brand
	/// </summary>
	[FieldId("J")]
	internal class CardBrandField : DefinedDataField
	{
		internal string CardBrand { get; private set; }

		internal override void SetResponseData(byte[] data)
		{
			base.SetResponseData(data);
			CardBrand = FieldData;
		}
	}
}
