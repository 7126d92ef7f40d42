/*
 * Total amount and document number, both settable, for terminal data.
 */
namespace Velsara.Terminals.Interfaces
{
	public interface ITerminalData
	{
		decimal TotalAmount { get; set; }

		string DocumentNumber { get; set; }
	}
}
