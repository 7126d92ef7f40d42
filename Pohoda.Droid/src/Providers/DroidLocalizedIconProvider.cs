/*
 * Maps a localized icon name to a Czech or Slovak drawable resource id, choosing the table by
 * ApplicationLocale.IsSlovak on each call. Both tables are filled once, and LocalizedIconNames is
 * resolved lazily from the MvvmCross container and cached in a static field.
 */
using MvvmCross;
using Pohoda.Core;
using Pohoda.Core.Constants;
using Pohoda.Core.Licencing;
using Pohoda.Core.Util;
using System.Collections.Generic;

namespace Pohoda.Droid.Providers
{
	[IocRegisterIncludingInterfacesAsSingleton]
	public class DroidLocalizedIconProvider
	{
		private static LocalizedIconNames localizedIconNames;

		private static readonly Dictionary<string, int> IconResourcesCz;

		private static readonly Dictionary<string, int> IconResourcesSk;

		private static LocalizedIconNames LocalizedIconNames => localizedIconNames ?? (localizedIconNames = Mvx.IoCProvider.Resolve<LocalizedIconNames>());

		public int GetIcon(string iconName)
		{
			if (!ApplicationLocale.IsSlovak)
			{
				// A name missing from the table throws KeyNotFoundException from the dictionary
				// indexer.
				return IconResourcesCz[iconName];
			}
			return IconResourcesSk[iconName];
		}

		/// <summary>
		/// The keys come from the container-resolved LocalizedIconNames, so it must be registered
		/// before this type is first used.
		/// </summary>
		static DroidLocalizedIconProvider()
		{
			Dictionary<string, int> dictionary = new Dictionary<string, int>();
			dictionary.Add(LocalizedIconNames.IssuedOfferGrid, Resource.Drawable.ic_issued_offer_cz);
			dictionary.Add(LocalizedIconNames.SaleVoucherGrid, Resource.Drawable.ic_sale_voucher_cz);
			IconResourcesCz = dictionary;
			dictionary = new Dictionary<string, int>();
			dictionary.Add(LocalizedIconNames.IssuedOfferGrid, Resource.Drawable.ic_issued_offer_sk);
			dictionary.Add(LocalizedIconNames.SaleVoucherGrid, Resource.Drawable.ic_sale_voucher_sk);
			IconResourcesSk = dictionary;
		}
	}
}
