/*
 * Chooses the dialog icon for each related-document choice as a drawable resource id. Most ids are
 * fixed numbers, while the sale voucher picks a Czech or Slovak drawable by
 * ApplicationLocale.IsSlovak.
 */
using Pohoda.Core.Constants;
using Pohoda.Core.Licencing;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums;
using Pohoda.Core.Util;
using System;

namespace Pohoda.Droid.Services.Dialogs.IconProviders
{
	[IocRegisterIncludingInterfacesAsSingleton]
	public class DroidOpenRelatedDocumentChoiceIconProvider : DroidChoiceIconProviderBase<ItemDetailChoiceEnum>
	{
		protected override int GetIcon(ItemDetailChoiceEnum choice)
		{
			switch (choice)
			{
				case (ItemDetailChoiceEnum.Contact):
					return 2131165463;
				case (ItemDetailChoiceEnum.ReceivedOrder):
					return 2131165293;
				case (ItemDetailChoiceEnum.IssuedOffer):
					return 2131165399;
				case (ItemDetailChoiceEnum.IssueSlip):
					return 2131165411;
				case (ItemDetailChoiceEnum.IssuedOrder):
					return 2131165304;
				case (ItemDetailChoiceEnum.IssuedInvoice):
					return 2131165404;
				case (ItemDetailChoiceEnum.SaleVoucher):
					{
						if (!ApplicationLocale.IsSlovak)
						{
							return Resource.Drawable.ic_sale_voucher_cz;
						}
						return Resource.Drawable.ic_sale_voucher_sk;
					}
				case (ItemDetailChoiceEnum.InternalMovement):
					return 2131165475;
				case (ItemDetailChoiceEnum.Store):
					return 2131165474;
				case (ItemDetailChoiceEnum.Commission):
					return 2131165472;
				// Any choice not listed here throws, so each newly added enum member needs its own
				// case.
				default:
					throw new Exception("Unable to determine icon");
			}
		}
	}
}
