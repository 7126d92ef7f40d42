/*
 * Dialog arguments for picking a cash register: a date and the selected register id.
 */
using System;

namespace Pohoda.Core.Services.Dialogs
{
	public class PickCashRegisterDialogArgs : DialogArgsBase
	{
		public DateTime Date { get; set; }
		public Guid SelectedCashRegisterId { get; set; }
	}
}
