/*
 * Shared colour constants for list rows, grouped by what they describe: document price by document
 * or payment status, item quantity by delivery state, and certificate validity by expiry. All of
 * them are fully opaque ARGB values. They are static readonly fields because Color is a struct and
 * cannot be declared const.
 */
using System.Drawing;

namespace Pohoda.Core.Constants
{
    /// <summary>
    /// Colors of prices, quantities and certificate dates in lists, by the state they show.
    /// </summary>
    public static class Colors
    {
        /// <summary>
        /// GeneralBlackColor's value is reused for Unfinished and Unpaid, and SecondaryText's value
        /// is reused for Rejected.
        /// </summary>
        public static readonly Color GeneralBlackColor = Color.FromArgb(255, 33, 33, 33);
        public static readonly Color SecondaryText = Color.FromArgb(255, 117, 117, 117);

        public static class DocumentPrice
        {
            public static class ByDocumentStatus
            {
                public static readonly Color Unfinished = Color.FromArgb(255, 33, 33, 33);
                /// <summary>
                /// The same value also marks Overdue, NothingDelivered and CertificateIsExpired.
                /// Each field is set on its own, so changing one leaves the matching ones
                /// unchanged.
                /// </summary>
                public static readonly Color UnfinishedAfterEndDate = Color.FromArgb(255, 211, 47, 47);
                public static readonly Color PartiallyFinished = Color.FromArgb(255, 245, 124, 0);
                /// <summary>
                /// Finished, Paid and FullyDelivered share this value, and PartiallyFinished,
                /// PartiallyDelivered and CertificateWillSoonExpire share the value set just above.
                /// </summary>
                public static readonly Color Finished = Color.FromArgb(255, 56, 142, 60);
                public static readonly Color PermanentOrder = Color.FromArgb(255, 25, 118, 210);
                public static readonly Color SentForApproval = Color.FromArgb(255, 123, 31, 162);
                public static readonly Color Rejected = Color.FromArgb(255, 117, 117, 117);
            }

            public static class ByPaymentStatus
            {
                public static readonly Color Unpaid = Color.FromArgb(255, 33, 33, 33);
                public static readonly Color Paid = Color.FromArgb(255, 56, 142, 60);
                public static readonly Color Overdue = Color.FromArgb(255, 211, 47, 47);
            }
        }

        public static class DocumentItemQuantity
        {
            public static readonly Color NothingDelivered = Color.FromArgb(255, 211, 47, 47);
            public static readonly Color PartiallyDelivered = Color.FromArgb(255, 245, 124, 0);
            public static readonly Color FullyDelivered = Color.FromArgb(255, 56, 142, 60);
        }

        public static class EetValidTo
        {
            public static readonly Color CertificateWillSoonExpire = Color.FromArgb(255, 245, 124, 0);
            public static readonly Color CertificateIsExpired = Color.FromArgb(255, 211, 47, 47);
        }
    }
}
