/*
 * The fixed set of order statuses shown in a combo box. Five items map onto OrderStatusEnum.
 * Unfinished and UnfinishedAfterEndDate both carry OrderStatusEnum.Unfinished and are told apart
 * only by Guid and caption, so the enum value alone cannot recover the chosen item.
 */
namespace Pohoda.Core.DataModels.GeneralListItems
{
    using System;
    using System.Collections.Generic;

    using Pohoda.Core.DataModels.Enums;

    public class OrderStatusComboItem : DocumentStatusComboItemBase<OrderStatusEnum>
    {
        public OrderStatusComboItem(OrderStatusEnum documentStatus, string name, Guid id) : base(documentStatus, name, id)
        {
        }

        public static readonly OrderStatusComboItem Unfinished = new OrderStatusComboItem(OrderStatusEnum.Unfinished, SharedStrings.OrderStatusUnfinished, Guid.Parse("783e550a-aa6b-4055-8f8b-d3aa470ed83a"));

        /// <summary>
        /// This item shares OrderStatusEnum.Unfinished with Unfinished. The separate Guid keeps the
        /// two items unequal.
        /// </summary>
        public static readonly OrderStatusComboItem UnfinishedAfterEndDate = new OrderStatusComboItem(OrderStatusEnum.Unfinished, SharedStrings.OrderStatusUnfinishedAfterEndDate, Guid.Parse("62551e07-83e4-4fbe-a9e9-9e47eae79b58"));

        public static readonly OrderStatusComboItem PartiallyFinished = new OrderStatusComboItem(OrderStatusEnum.PartiallyFinished, SharedStrings.OrderStatusPartiallyFinished, Guid.Parse("1dc4c6a4-e4d1-49c8-a1e3-b67c15dea86f"));

        public static readonly OrderStatusComboItem Finished = new OrderStatusComboItem(OrderStatusEnum.Finished, SharedStrings.OrderStatusFinished, Guid.Parse("a0f4a0bd-3a0f-4d23-ac39-09f1ea2e1932"));

        public static readonly OrderStatusComboItem PermanentOrder = new OrderStatusComboItem(OrderStatusEnum.PermanentOrder, SharedStrings.OrderStatusPermanentOrder, Guid.Parse("862e2ffb-db77-4f27-82ad-5c30258d6643"));

        /// <summary>
        /// The list must stay below the item fields, because static initializers run in textual
        /// order.
        /// </summary>
        public static List<OrderStatusComboItem> Values = new List<OrderStatusComboItem> { Unfinished, UnfinishedAfterEndDate, PartiallyFinished, Finished, PermanentOrder };
    }
}
