/*
 * Exposes the icon resource names for the issued offer and sale voucher grids as instance
 * properties.
 */
using Pohoda.Core.Util;

namespace Pohoda.Core.Constants
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public class LocalizedIconNames
    {
        public string IssuedOfferGrid => "ic_grid_issuedoffer";

        public string SaleVoucherGrid => "ic_grid_salevoucher";
    }
}
