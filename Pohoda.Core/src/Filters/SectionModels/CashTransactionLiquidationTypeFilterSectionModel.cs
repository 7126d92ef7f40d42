/*
 * A filter section with two flags choosing whether liquidations and cash transactions are
 * included. It counts as default, and as empty, only when both flags are set.
 */
namespace Pohoda.Core.Filters.SectionModels
{
    public class CashTransactionLiquidationTypeFilterSectionModel : FilterSectionModelBase
    {
        private bool isLiquidation;
        private bool isCashTransaction;

        public bool IsLiquidation 
        {
            get => isLiquidation;
            set
            {
                if (isLiquidation == value)
                {
                    return;
                }

                isLiquidation = value;
                RaisePropertyChanged(nameof(IsLiquidation));
            }
        }

        public bool IsCashTransaction
        {
            get => isCashTransaction;
            set
            {
                if (isCashTransaction == value)
                {
                    return; 
                }

                isCashTransaction = value;
                RaisePropertyChanged(nameof(IsCashTransaction));
            }
        }
        
        /// <summary>
        /// Both flags must be true, e.g. IsLiquidation true with IsCashTransaction false is not
        /// default.
        /// </summary>
        public override bool IsDefault() => IsLiquidation && IsCashTransaction;

        /// <summary>
        /// This section has no state beyond its default state, so empty and default mean the same
        /// here.
        /// </summary>
        public override bool IsEmpty() => IsDefault();
    }    
}
