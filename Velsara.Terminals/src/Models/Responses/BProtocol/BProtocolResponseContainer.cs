/*
 * Response container for B-protocol terminal responses; it adds nothing to its generic base.
 */
namespace Velsara.Terminals.Models.Responses.BProtocol
{
	internal class BProtocolResponseContainer : ResponseContainerBase<BProtocolTerminalResponse>
	{
	
	}
}
