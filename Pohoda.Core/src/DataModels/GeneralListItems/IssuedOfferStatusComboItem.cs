/*
 * The fixed set of issued offer statuses shown in a combo box. Seven items map onto
 * OfferStatusEnum. Unfinished and UnfinishedAfterEndDate share the same enum value and differ only
 * by name and Guid, so code that needs to tell them apart must compare the items or their Ids, not
 * DocumentStatus. Most display names reuse the order status strings.
 */
namespace Pohoda.Core.DataModels.GeneralListItems
{
    using System;
    using System.Collections.Generic;

    using Pohoda.Core.DataModels.Enums;

    public class IssuedOfferStatusComboItem : DocumentStatusComboItemBase<OfferStatusEnum>
    {
        public IssuedOfferStatusComboItem(OfferStatusEnum documentStatus, string name, Guid id) : base(documentStatus, name, id)
        {
        }

        public static readonly IssuedOfferStatusComboItem Unfinished = new IssuedOfferStatusComboItem(OfferStatusEnum.Unfinished, SharedStrings.OrderStatusUnfinished, Guid.Parse("b5e09d9c-1284-4e9d-abde-756b776c420b"));

        /// <summary>
        /// This item carries OfferStatusEnum.Unfinished like the item above it. It is told apart
        /// only by its own Guid and its after-end-date caption.
        /// </summary>
        public static readonly IssuedOfferStatusComboItem UnfinishedAfterEndDate = new IssuedOfferStatusComboItem(OfferStatusEnum.Unfinished, SharedStrings.OfferStatusUnfinishedAfterEndDate, Guid.Parse("0945b15d-4e0e-43f6-aae5-16c3ff401553"));

        public static readonly IssuedOfferStatusComboItem SentForApproval = new IssuedOfferStatusComboItem(OfferStatusEnum.SentForApproval, SharedStrings.OfferStatusSentForApproval, Guid.Parse("27362217-66f4-46b8-aa72-d59d6ee8372b"));

        public static readonly IssuedOfferStatusComboItem PartiallyFinished = new IssuedOfferStatusComboItem(OfferStatusEnum.PartiallyFinished, SharedStrings.OrderStatusPartiallyFinished, Guid.Parse("9c9fa502-b9c3-44c7-9845-114d2481814a"));

        public static readonly IssuedOfferStatusComboItem Rejected = new IssuedOfferStatusComboItem(OfferStatusEnum.Rejected, SharedStrings.OfferStatusRejected, Guid.Parse("aec5b171-c849-44bb-a46c-95e0bc8ad3a2"));

        public static readonly IssuedOfferStatusComboItem Finished = new IssuedOfferStatusComboItem(OfferStatusEnum.Finished, SharedStrings.OrderStatusFinished, Guid.Parse("15a5098d-1f1f-4696-97a5-3ebf476ba64b"));

        /// <summary>
        /// This item uses the permanent-order caption for the PermanentDocument status.
        /// </summary>
        public static readonly IssuedOfferStatusComboItem PermanentDocument = new IssuedOfferStatusComboItem(OfferStatusEnum.PermanentDocument, SharedStrings.OrderStatusPermanentOrder, Guid.Parse("866a4455-9be1-484f-ad80-b5c06fd3cd55"));

        /// <summary>
        /// The list order is the combo box order. The list must stay below the item fields, because
        /// static initializers run in textual order.
        /// </summary>
        public static List<IssuedOfferStatusComboItem> Values = new List<IssuedOfferStatusComboItem>
                {
                    Unfinished,
                    UnfinishedAfterEndDate,
                    SentForApproval,
                    PartiallyFinished,
                    Rejected,
                    Finished,
                    PermanentDocument
                };
    }
}
