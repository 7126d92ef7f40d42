/*
 * Wraps one payment type as a grid row with two display flags: whether the sale-voucher icon
 * shows, read from feature detection on every get, and whether the row is the company default,
 * which notifies bindings only when its value actually changes.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.Util;

namespace Pohoda.Core.ViewModels.Settings
{
    public class PaymentTypeGridRowViewModel : GridRowViewModelBase<PaymentType>
    {
        /// <summary>
        /// Not tied to the row's data, so every row gives the same answer.
        /// </summary>
        public bool IsUsedInSaleVoucherIconVisible
        {
            get { return AppFeatureDetection.IsSaleVoucherSupported; }
        }

        private bool isDefaultForCompany;
        public bool IsDefaultForCompany {
            get { return isDefaultForCompany; }
            set
            {
                if (isDefaultForCompany == value)
                {
                    return;
                }
                isDefaultForCompany = value;

                RaisePropertyChanged(() => IsDefaultForCompany);
            }
        }

        public PaymentTypeGridRowViewModel(PaymentType data) : base(data)
        {
           
        }

    }
}
