/*
 * Reversal request made of the transaction type, the approval code, and then a customer-data field
 * carrying pre-authorization data as a subfield.
 */
using Velsara.Terminals.Constants;
using Velsara.Terminals.Interfaces;
using Velsara.Terminals.Models.DataFields.BProtocol;
using Velsara.Terminals.Models.DataFields.BProtocol.Subfields;

namespace Velsara.Terminals.Models.Datas.BProtocol
{
	internal class ReversalData : RequestData
	{
		internal override TransactionTypeEnum TransactionType => TransactionTypeEnum.Reversal;

		/// <summary>
		/// The call order here decides the serialization order. GpeReversalData overrides this
		/// sequence, reuses SetApprovalCodeField and adds an amount instead of the pre-auth
		/// container.
		/// </summary>
		internal virtual void Initialize(IReversalTerminalData reversalTerminalData)
		{
			Initialize();
			SetApprovalCodeField(reversalTerminalData);
			SetPaymentAuthorizationDataField(reversalTerminalData);
		}

		protected void SetApprovalCodeField(IReversalTerminalData reversalTerminalData)
		{
			ApprovalCodeField approvalCodeField = new ApprovalCodeField();
			approvalCodeField.SetRequestValue(reversalTerminalData.ApprovalCode);
			DataFields.Add(approvalCodeField);
		}

		private void SetPaymentAuthorizationDataField(IReversalTerminalData reversalTerminalData)
		{
			// Pre-auth data is sent on every reversal built here, wrapped in field 9 in the same
			// way as the partial-approval subfield.
			PreAuthDataField preAuthDataField = new PreAuthDataField();
			preAuthDataField.SetRequestValue(reversalTerminalData.PaymentAuthorizationData);

			CustomerDataField customerDataField = new CustomerDataField();
			customerDataField.SetRequestValue(preAuthDataField);
			DataFields.Add(customerDataField);
		}
	}
}
