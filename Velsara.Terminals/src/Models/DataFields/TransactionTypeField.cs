/*
 * Translates between TransactionTypeEnum and the two-character codes in TransactionTypeConstants,
 * writing the code for requests and reading it back from responses. RequestData puts this field
 * first in every request. NormalPurchaseRequest compares the parsed value against the expected
 * type.
 */
using System;
using Velsara.Terminals.Constants;
using Velsara.Terminals.Extensions;
using Velsara.Terminals.Utils;

namespace Velsara.Terminals.Models.DataFields
{
    [FieldId(Constants.FieldIds.TransactionTypeFid)]
    class TransactionTypeField : DefinedDataField
    {
        internal TransactionTypeEnum TransactionType { get; set; }

        /// <summary>
        /// For example NormalPurchase writes "00". An enum value without a case throws
        /// NotImplementedException before any field data is set, although TransactionType has
        /// already been assigned.
        /// </summary>
        internal void SetRequestValue(TransactionTypeEnum transactionType)
        {
            TransactionType = transactionType;

            string transaction;
            switch (transactionType)
            {
                case TransactionTypeEnum.NormalPurchase:
                    transaction = TransactionTypeConstants.NormalPurchase;
                    break;
                case TransactionTypeEnum.GetAppInfo:
                    transaction = TransactionTypeConstants.GetAppInfo;
                    break;
                case TransactionTypeEnum.Passivate:
                    transaction = TransactionTypeConstants.Passivate;
                    break;
                case TransactionTypeEnum.GetLastTransaction:
                    transaction = TransactionTypeConstants.GetLastTransaction;
                    break;
                default:
                    throw new NotImplementedException();
            }
            SetFieldData(transaction);
        }

        internal override void SetResponseData(byte[] data)
        {
            base.SetResponseData(data);

            TransactionTypeEnum transactionType;
            // Matching is exact on the whole payload: "82" gives GetLastTransaction, but "082" or
            // an unknown code throws NotImplementedException. That exception leaves this method
            // and therefore DataField.ParseDataField.
            switch (FieldData)
            {
                case TransactionTypeConstants.NormalPurchase:
                    transactionType = TransactionTypeEnum.NormalPurchase;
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
                default:
                    throw new NotImplementedException();
            }
            TransactionType = transactionType;
        }
    }
}
