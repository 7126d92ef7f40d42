using Velsara.Terminals.Interfaces;
using Velsara.Terminals.Models.DataFields.BProtocol;

namespace Velsara.Terminals.Models.Datas.BProtocol.Gpe
{
	/// <summary>
	/// Reversal that sends the amount and approval code, with no customer data field.
	/// </summary>
	internal class GpeReversalData : ReversalData
	{
		internal Amount1Field Amount1Field { get; private set; }

		/// <summary>
		/// This order puts the type field first, then the amount and approval code, in the output.
		/// </summary>
		internal override void Initialize(IReversalTerminalData reversalTerminalData)
		{
			Initialize();
			SetAmount1Field(reversalTerminalData);
			SetApprovalCodeField(reversalTerminalData);
		}

		private void SetAmount1Field(IReversalTerminalData reversalTerminalData)
		{
			Amount1Field = new Amount1Field();
			Amount1Field.SetRequestValue(reversalTerminalData.TotalAmount);
			DataFields.Add(Amount1Field);
		}
	}
}
