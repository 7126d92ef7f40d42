/*
 * Mplus handshake request that carries no payload, so only the function name is sent.
 */
namespace Velsara.Terminals.Models.Requests.Mplus
{
	internal class MplusHandshakeTerminalRequest : MplusTerminalRequestBase
	{
		private const string UriFunctionNameConst = "handshake_v3";

		public override string OperationName => UriFunctionNameConst;

		public override string UriFunctionName => UriFunctionNameConst;

		/// <summary>
		/// Null makes GetDataForSend leave out the data part.
		/// </summary>
		protected override object GetDataForRequest() => null;
	}
}
