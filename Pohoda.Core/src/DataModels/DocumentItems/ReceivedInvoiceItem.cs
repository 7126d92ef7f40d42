/*
 * A received-invoice line that extends the shared invoice item with two settings: a flag recording
 * whether the user changed the VAT by hand, and the target of the item's transfer. Both setters
 * ignore an unchanged value; otherwise they store the value and raise a change notification.
 */
using Velsara.Common.Attributes;
using System.ComponentModel.DataAnnotations;
using Pohoda.Core.DataModels.Validation.Common;

namespace Pohoda.Core.DataModels.DocumentItems
{
    public class ReceivedInvoiceItem : InvoiceItemBase, IVatModifiedByUserSupport
    {
        /// <summary>
        /// Backing value for Transferred, restricted by the RangeEnum attribute on that property.
        /// </summary>
        private Enums.TransferTypeEnum transferred;

	    public bool IsVatModifiedByUser
        {
            get
            {
                return isVatModifiedByUser;
            }
            set
            {
                if (isVatModifiedByUser == value)
                {
                    return;
                }

                isVatModifiedByUser = value;
                RaisePropertyChanged();
            }
        }
        
        [DisplayResourceManager]
        [RangeEnum(typeof(Enums.TransferTypeEnum))]
        /// <summary>
        /// Potvrzeno k převodu do: Kniha jízd, Sklady, Projekty
        /// </summary>
	    public Enums.TransferTypeEnum Transferred
        {
            get
            {
                return transferred;
            }
            set
            {
                if (transferred == value)
                {
                    return;
                }

                transferred = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// A private auto-property used as the backing store for IsVatModifiedByUser; it starts as
        /// false.
        /// </summary>
        bool isVatModifiedByUser { get; set; }
    }
}
