/*
 * Issued offer row that colors its price by offer status, marking unfinished offers whose end date
 * has passed with a separate color.
 */
namespace Pohoda.Core.DataTypes.TransferGridRow
{
    using System.Drawing;
    using MvvmCross;
    using Pohoda.Core.Constants;
    using Pohoda.Core.DataModels.Enums;
    using Pohoda.Core.Services;

    public class UnfinishedIssuedOfferTransferGridRow : DocumentTransferGridRowBase
    {
        public OfferStatusEnum IssuedOfferStatus { get; set; }

        public override Color GridPriceColor
        {
            get
            {
                switch (IssuedOfferStatus)
                {
                    case OfferStatusEnum.Unfinished:
                        // Compares date parts only, against today from the IDateTimeService
                        // resolved through the MvvmCross IoC provider on every read. Because the
                        // comparison is strict, a DateTo of today still counts as current, while
                        // yesterday counts as past the end date. A null DateTo never counts as
                        // past.
                        if (DateTo.HasValue && DateTo.Value.Date < Mvx.IoCProvider.Resolve<IDateTimeService>().Now.Date)
                        {
                            return Colors.DocumentPrice.ByDocumentStatus.UnfinishedAfterEndDate;
                        }

                        return Colors.DocumentPrice.ByDocumentStatus.Unfinished;
                    case OfferStatusEnum.PartiallyFinished:
                        return Colors.DocumentPrice.ByDocumentStatus.PartiallyFinished;
                    case OfferStatusEnum.Finished:
                        return Colors.DocumentPrice.ByDocumentStatus.Finished;
                    case OfferStatusEnum.SentForApproval:
                        return Colors.DocumentPrice.ByDocumentStatus.SentForApproval;
                    case OfferStatusEnum.Rejected:
                        return Colors.DocumentPrice.ByDocumentStatus.Rejected;
                    // Permanent offers reuse the permanent-order color.
                    case OfferStatusEnum.PermanentDocument:
                        return Colors.DocumentPrice.ByDocumentStatus.PermanentOrder;
                    default:
                        return base.GridPriceColor;
                }
            }
        }
    }
}
