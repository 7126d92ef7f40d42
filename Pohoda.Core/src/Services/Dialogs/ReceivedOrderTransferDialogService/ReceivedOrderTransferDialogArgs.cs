/*
 * Arguments for the received order transfer dialog. The received order and issue slip include
 * options each have a current value, a default value and an enabled flag.
 */
namespace Pohoda.Core.Services.Dialogs.ReceivedOrderTransferDialogService
{
	public class ReceivedOrderTransferDialogArgs : DialogArgsBase
	{
		public bool CheckBoxIncludeReceivedOrderValue { get; set; }
		public bool CheckBoxIncludeIssueSlipValue { get; set; }
		
		public bool CheckBoxIncludeReceivedOrderDefaultValue { get; set; }
		public bool CheckBoxIncludeIssueSlipDefaultValue { get; set; }

		public bool CheckBoxIncludeReceivedOrderEnabled { get; set; }
		public bool CheckBoxIncludeIssueSlipEnabled { get; set; }
	}
}
