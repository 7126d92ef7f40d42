/*
 * The fixed set of issue slip statuses shown in a combo box. Each status has a constant Guid, so
 * saved selections can be matched by Id. The display names reuse the order status strings.
 */
namespace Pohoda.Core.DataModels.GeneralListItems
{
    using System;
    using System.Collections.Generic;

    using Pohoda.Core.DataModels.Enums;

    public class IssueSlipStatusComboItem : DocumentStatusComboItemBase<IssueSlipStatusEnum>
    {
        public IssueSlipStatusComboItem(IssueSlipStatusEnum documentStatus, string name, Guid id) : base(documentStatus, name, id)
        {
        }

        /// <summary>
        /// The Guids are constants, because equality in the base class depends on them.
        /// </summary>
        public static readonly IssueSlipStatusComboItem Unfinished = new IssueSlipStatusComboItem(IssueSlipStatusEnum.Unfinished, SharedStrings.OrderStatusUnfinished,  Guid.Parse("db55bedf-a979-46d8-89b4-31d51c533e9f"));

        public static readonly IssueSlipStatusComboItem PartiallyFinished = new IssueSlipStatusComboItem(IssueSlipStatusEnum.PartiallyFinished, SharedStrings.OrderStatusPartiallyFinished,  Guid.Parse("d0d6f2ec-6a27-48ee-95d4-341f42032e04"));

        public static readonly IssueSlipStatusComboItem Finished = new IssueSlipStatusComboItem(IssueSlipStatusEnum.Finished, SharedStrings.OrderStatusFinished, Guid.Parse("774e3a1a-f917-46e1-9726-e7e25ab5d6bd"));

        /// <summary>
        /// Static initializers run in the order they appear in the source, so this list must stay
        /// below the three items. Moved above them, it would be filled with nulls.
        /// </summary>
        public static List<IssueSlipStatusComboItem> Values = new List<IssueSlipStatusComboItem> { Unfinished, PartiallyFinished, Finished };
    }
}
