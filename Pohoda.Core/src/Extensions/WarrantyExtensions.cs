using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Core.Extensions
{
    public static class WarrantyExtensions
    {
        /// <summary>
        /// Copies warranty support data from <paramref name="copyFromItem"/> to <paramref name="copyToItem"/>.
        /// </summary>
        /// <param name="copyToItem">Target <see cref="IWarrantySupport"/>.</param>
        /// <param name="copyFromItem">Source <see cref="IWarrantySupport"/></param>
        public static void CopyWarrantyFrom(this IWarrantySupport copyToItem, IWarrantySupport copyFromItem)
        {
            // Unit and length are copied together so the length is never read against a different
            // unit. A null source throws here before the target is touched.
            copyToItem.WarrantyUnit = copyFromItem.WarrantyUnit;
            copyToItem.WarrantyLength = copyFromItem.WarrantyLength;
        }
    }
}
