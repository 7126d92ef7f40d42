/*
 * Extends the document copy flow for sale vouchers. For any SaleVoucherType other than
 * SaleVoucher, partner, delivery, items, selling price list and order data are removed before
 * cloning, so the copy starts without them.
 */
using System.Collections.Generic;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Extensions;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.Messenger;
using Pohoda.Core.ViewModels.Documents.SaleVoucher;

namespace Pohoda.Core.Services.CopyEntity.Documents
{
    public class SaleVoucherCopyService : DocumentCopyServiceBase<SaleVoucher, SaleVoucherViewModel, SaleVoucherNumericalSerie>
    {
        protected override void BeforeCopy()
        {
            base.BeforeCopy();

            if (this.Entity.SaleVoucherType == SaleVoucherType.SaleVoucher)
            {
                return;
            }

            // These edits change the entity that was passed to CopyEntity, because BeforeCopy runs
            // on this.Entity before Copy clones it.
            this.Entity.ClearBusinessPartnerInfo();
            this.Entity.ClearDeliveryAddressInfo();
            this.Entity.Items = new List<SaleVoucherItem>();
            // The selling price list is reset by a messenger broadcast tagged with the SaleVoucher
            // type.
            Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new ClearSellingPriceListMessage(this, typeof(SaleVoucher)));
            this.Entity.SellingPriceType = null;
            this.Entity.DateOrder = null;
            this.Entity.NumberOrder = null;
        }
    }
}
