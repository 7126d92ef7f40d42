/*
 * An advance invoice liquidation that cannot be deleted once the advance invoice has been
 * deducted.
 */
namespace Pohoda.Core.DataModels.Liquidations
{
    using System.Runtime.Serialization;
    using SQLite;

    public class AdvanceInvoiceLiquidation : Liquidation
    {
        #region  Public Properties and Indexers
        /// <summary>
        /// Both the base condition and the deduction flag must allow deletion.
        /// </summary>
        public override bool IsDeleteable => base.IsDeleteable && !this.IsAdvanceInvoiceDeducted;

        /// <summary>
        /// The flag is neither stored by SQLite nor serialized, so it must be set at runtime after
        /// loading.
        /// </summary>
        [Ignore]
        [IgnoreDataMember]
        public bool IsAdvanceInvoiceDeducted { get; set; }
        #endregion
    }
}
