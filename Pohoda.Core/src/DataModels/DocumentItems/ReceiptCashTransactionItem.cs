/*
 * A receipt cash-transaction item that adds no members of its own and maps, through the SQLite
 * Table attribute, to the CashTransactionItem table.
 */
using SQLite;
using Velsara.Common.Attributes;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using System.ComponentModel.DataAnnotations;
using Pohoda.Core.DataModels.Enums;

namespace Pohoda.Core.DataModels.DocumentItems
{
    [Table("CashTransactionItem")]
    public class ReceiptCashTransactionItem : CashTransactionItem
    {
    }
}
