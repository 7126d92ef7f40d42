/*
 * Issue slip row whose stored integer status is mapped to an issue slip status, which in turn
 * picks the grid price color.
 */
namespace Pohoda.Core.DataTypes.TransferGridRow
{
    using System;
    using System.Drawing;
    using Pohoda.Core.Constants;
    using Pohoda.Core.DataModels.Enums;

    public class UnfinishedIssueSlipTransferGridRow : DocumentTransferGridRowBase
    {
        /// <summary>
        /// Raw status as stored; read it through IssueSlipStatus to get the mapped value.
        /// </summary>
        public int? IssueSlipStatusValue { get; set; }

        public IssueSlipStatusEnum IssueSlipStatus
        {
            get
            {
                // Null and 0 both mean unfinished, 1 means partially finished and 2 means
                // finished. Any other value throws NotImplementedException, and so does
                // GridPriceColor, because it reads this property.
                if (IssueSlipStatusValue == null || IssueSlipStatusValue == 0)
                {
                    return IssueSlipStatusEnum.Unfinished;
                }

                if (IssueSlipStatusValue == 2)
                {
                    return IssueSlipStatusEnum.Finished;
                }

                if (IssueSlipStatusValue == 1)
                {
                    return IssueSlipStatusEnum.PartiallyFinished;
                }

                throw new NotImplementedException();
            }
        }

        public override Color GridPriceColor
        {
            get
            {
                // Each status maps to its document-status color; any other value uses the base
                // black.
                switch (IssueSlipStatus)
                {
                    case IssueSlipStatusEnum.Unfinished:
                        return Colors.DocumentPrice.ByDocumentStatus.Unfinished;
                    case IssueSlipStatusEnum.PartiallyFinished:
                        return Colors.DocumentPrice.ByDocumentStatus.PartiallyFinished;
                    case IssueSlipStatusEnum.Finished:
                        return Colors.DocumentPrice.ByDocumentStatus.Finished;
                    default:
                        return base.GridPriceColor;
                }
            }
        }
    }
}
