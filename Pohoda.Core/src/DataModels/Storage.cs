using SQLite;
using Velsara.Common.Extensions;
using System;
using System.Runtime.Serialization;

namespace Pohoda.Core.DataModels
{
    /// <summary>
    /// Skladové místo
    /// </summary>
    public class Storage : PhSyncableEntityBase
    {
        private string code;

        /// <summary>
        /// Příznak dostupnosti skladu k výdeji
        /// </summary>
        public bool OfferTo { get; set; }

        /// <summary>
        /// Id skladu
        /// </summary>
        public int? StoreId { get; set; }

        /// <summary>
        /// Kód skladu
        /// </summary>
        public string Code
        {
            get => code;
            set
            {
                if (code == value)
                {
                    return;
                }

                code = value;
                // This works as in SellingPrice: the indexed normalized code follows Code and
                // raises its own change notification.
                CodeNormalized = code.NormalizeForSearch();
                RaisePropertyChanged(nameof(Code));
                RaisePropertyChanged(nameof(CodeNormalized));
            }
        }


        /// <summary>
        /// Normalizovaný kód skladu
        /// </summary>
        [IgnoreDataMember]
        [Indexed]
        public string CodeNormalized { get; set; }

        /// <summary>
        /// Název skladu
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// GUID nadřazeného skladu
        /// </summary>
        [Indexed]
        public Guid? ParentId { get; set; }

        /// <summary>
        /// GUID Hlavního skladu
        /// </summary>
        public Guid? MainWarehouseGuid { get; set; }


        /// <summary>
        /// This is kept as a stored flag on the record, so deleted warehouses stay in the table and
        /// queries must filter them out.
        /// </summary>
        public bool IsDeleted { get; set; }

        /// <summary>
        /// Povolení záporného množství ve skladu
        /// </summary>
        public bool? IsNegativeStockQuantityAllowed { get; set; }
    }
}
