/*
 * Transaction type data field that converts between TransactionTypeEnum and the two-character
 * codes in TransactionTypeConstants. For a request, it sets the enum and writes the code. For a
 * response, the base stores the received data, and FieldData is then mapped back to the enum. Any
 * value outside the five known types throws NotImplementedException in either direction.
 */
using Velsara.Terminals.Constants;
using Velsara.Terminals.Exceptions;
using Velsara.Terminals.Extensions;
using Velsara.Terminals.Constants.BProtocol;
using Velsara.Terminals.Utils;
using System;
using TransactionTypeConstants = Velsara.Terminals.Constants.BProtocol.TransactionTypeConstants;

namespace Velsara.Terminals.Models.DataFields.BProtocol
{
	[FieldId(Constants.BProtocol.FieldIds.TransactionTypeFid)]
	internal class TransactionTypeField : DefinedDataField
	{
		#region Internal Properties

		internal TransactionTypeEnum TransactionType { get; set; }

		#endregion

		#region Internal Methods

		internal void SetRequestValue(TransactionTypeEnum transactionType)
		{
			// The property is assigned before the switch. If an unsupported type then throws,
			// TransactionType already holds the new value while the field data is unchanged.
			this.TransactionType = transactionType;

			string transactionTypeForSetting = null;

			switch (transactionType)
			{
				case TransactionTypeEnum.NormalPurchase:
					transactionTypeForSetting = TransactionTypeConstants.NormalPurchase;
					break;

				case TransactionTypeEnum.Reversal:
					transactionTypeForSetting = TransactionTypeConstants.Reversal;
					break;

				case TransactionTypeEnum.GetAppInfo:
					transactionTypeForSetting = TransactionTypeConstants.GetAppInfo;
					break;

				case TransactionTypeEnum.Passivate:
					transactionTypeForSetting = TransactionTypeConstants.Passivate;
					break;

				case TransactionTypeEnum.GetLastTransaction:
					transactionTypeForSetting = TransactionTypeConstants.GetLastTransaction;
					break;

				default: throw new NotImplementedException();
			}

			this.SetFieldData(transactionTypeForSetting);
		}

		internal override void SetResponseData(byte[] data)
		{
			// The base call comes first so that the switch reads FieldData after the received
			// bytes are applied. Example: the bytes of 82 map to GetLastTransaction.
			base.SetResponseData(data);

			TransactionTypeEnum transactionType;

			switch (this.FieldData)
			{
				case TransactionTypeConstants.NormalPurchase:
					transactionType = TransactionTypeEnum.NormalPurchase;
					break;

				case TransactionTypeConstants.Reversal:
					transactionType = TransactionTypeEnum.Reversal;
					break;

				case TransactionTypeConstants.GetAppInfo:
					transactionType = TransactionTypeEnum.GetAppInfo;
					break;

				case TransactionTypeConstants.Passivate:
					transactionType = TransactionTypeEnum.Passivate;
					break;

				case TransactionTypeConstants.GetLastTransaction:
					transactionType = TransactionTypeEnum.GetLastTransaction;
					break;

				// An unknown code throws and leaves TransactionType at its previous value.
				default:
					throw new NotImplementedException();
			}

			this.TransactionType = transactionType;
		}
		#endregion
	}
}
