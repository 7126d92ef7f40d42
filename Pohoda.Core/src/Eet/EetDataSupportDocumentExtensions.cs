using System.Linq;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Eet
{
    public static class EetDataSupportDocumentExtensions
    {
        /// <summary>
        /// Only a coupon item with a negative total with VAT counts as coupon usage; a coupon with
        /// a zero or positive total is ignored.
        /// </summary>
        public static bool IsWithCouponUsage(this IEetDataSupportDocument document) => document.GetItemsWithEetItemType().Any(x => x.EetItemType == EetItemTypeEnum.Coupon && x.TotalPriceWithVat < decimal.Zero);

        /// <summary>
        /// Metoda, která u všech položek daného dokladu nastaví EetItemType na NotSet. Metodu je vhodné volat u již ekonomicky 
        /// účetního dokladu, kdy nechceme mít na něm žadné EET (KKP) informace.
        /// </summary>
        public static void SetAllItemsEetTypeToNotSet(this IEetDataSupportDocument document)
        {
            document.GetItemsWithEetItemType().ForEach(item => item.EetItemType = EetItemTypeEnum.NotSet);
        }
    }
}
