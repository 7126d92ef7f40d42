/*
 * Received order row that maps its stored integer status to an order status and colors its price
 * by it, using a separate color for unfinished orders past their end date.
 */
namespace Pohoda.Core.DataTypes.TransferGridRow
{
    using System;
    using System.Drawing;
    using Pohoda.Core.Constants;
    using Pohoda.Core.DataModels.Enums;

    public class UnfinishedReceivedOrderTransferGridRow : DocumentTransferGridRowBase
    {
        public int? OrderStatusValue { get; set; }

        public OrderStatusEnum OrderStatus
        {
            get
            {
                // Null or 0 means unfinished, 1 partially finished, 2 finished and 3 permanent
                // order. Any other value throws NotImplementedException, which GridPriceColor
                // passes on because it reads this property.
                if (OrderStatusValue == null || OrderStatusValue == 0)
                {
                    return OrderStatusEnum.Unfinished;
                }

                if (OrderStatusValue == 2)
                {
                    return OrderStatusEnum.Finished;
                }

                if (OrderStatusValue == 1)
                {
                    return OrderStatusEnum.PartiallyFinished;
                }

                if (OrderStatusValue == 3)
                {
                    return OrderStatusEnum.PermanentOrder;
                }

                throw new NotImplementedException();
            }
        }

        public override Color GridPriceColor
        {
            get
            {
                switch (OrderStatus)
                {
                    case OrderStatusEnum.Unfinished:
                        // Compares date parts only, against the local system date from
                        // DateTime.Now. Because the comparison is strict, a DateTo of today is
                        // still current and one of yesterday is past its end date, while a null
                        // DateTo is never past.
                        if (DateTo.HasValue && DateTo.Value.Date < DateTime.Now.Date)
                        {
                            return Colors.DocumentPrice.ByDocumentStatus.UnfinishedAfterEndDate;
                        }

                        return Colors.DocumentPrice.ByDocumentStatus.Unfinished;
                    case OrderStatusEnum.PartiallyFinished:
                        return Colors.DocumentPrice.ByDocumentStatus.PartiallyFinished;
                    case OrderStatusEnum.Finished:
                        return Colors.DocumentPrice.ByDocumentStatus.Finished;
                    case OrderStatusEnum.PermanentOrder:
                        return Colors.DocumentPrice.ByDocumentStatus.PermanentOrder;
                    default:
                        return base.GridPriceColor;
                }
            }
        }
    }
}
