/*
 * Builds purchase requests by appending fields in a fixed order: transaction type, amount,
 * currency, and then, when enabled, a customer-data container holding the partial-approval
 * subfield.
 */
using Velsara.Terminals.Interfaces;
using Velsara.Terminals.Models.DataFields.BProtocol;
using Velsara.Terminals.Models.DataFields.BProtocol.Subfields;

namespace Velsara.Terminals.Models.Datas.BProtocol
{
	internal abstract class PurchaseDataBase : RequestData
	{
		internal Amount1Field Amount1Field { get; private set; }

		public virtual void Initialize(IPurchaseTerminalData purchaseTerminalData)
		{
			// The type field must come first. Each call appends without clearing, so calling
			// Initialize twice duplicates every field.
			Initialize();
			SetAmount1Field(purchaseTerminalData);
			SetCurrencyCodeField();
			SetPartialApprovementField(purchaseTerminalData);
		}

		private void SetAmount1Field(IPurchaseTerminalData purchaseTerminalData)
		{
			Amount1Field = new Amount1Field();
			Amount1Field.SetRequestValue(purchaseTerminalData.TotalAmount);
			DataFields.Add(Amount1Field);
		}

		private void SetCurrencyCodeField()
		{
			CurrencyCodeField currencyCodeField = new CurrencyCodeField();
			currencyCodeField.SetRequestValue();
			DataFields.Add(currencyCodeField);
		}

		private void SetPartialApprovementField(IPurchaseTerminalData purchaseTerminalData)
		{
			// When partial approval is disabled, no customer-data field is sent at all.
			if (!purchaseTerminalData.IsPartialApprovementEnabled)
			{
				return;
			}

			PartialApprovementField partialApprovementField = new PartialApprovementField();
			partialApprovementField.SetRequestValue();

			// The subfield is not added to DataFields directly; it is wrapped so it serializes
			// after GS inside field 9.
			CustomerDataField customerDataField = new CustomerDataField();
			customerDataField.SetRequestValue(partialApprovementField);
			DataFields.Add(customerDataField);
		}
	}
}
