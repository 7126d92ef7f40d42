/*
 * Status query whose request payload is an empty string.
 */
namespace Velsara.Terminals.Models.Datas.EcrProtocol.Request
{
	internal class StatusInformationRequestData : RequestDataBase
	{
		public override string GetRequestDataInAscii()
		{
			return string.Empty;
		}
	}
}
