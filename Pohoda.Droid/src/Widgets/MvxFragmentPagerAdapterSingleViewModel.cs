/*
 * ViewPager2 adapter that builds each page from a fixed list of FragmentInfo entries. It creates a
 * page's fragment once through the activity's FragmentFactory, caches it on the entry and hands it
 * the entry's prepared view model. CheckFragmentsForErrors walks the cached fragments in order and
 * jumps to the first page that reports a problem. If no page does, it shows an alert chosen from
 * an error dictionary.
 */
using System.Collections.Generic;
using System.Linq;
using AndroidX.Fragment.App;
using AndroidX.ViewPager2.Adapter;
using AndroidX.ViewPager2.Widget;
using Pohoda.Core.Services;
using Pohoda.Droid.Views.Fragments;
using MvvmCross;
using MvvmCross.ViewModels;
using Java.Lang;
using Velsara.Common.Extensions;

namespace Pohoda.Droid.Widgets
{
	public class MvxFragmentPagerAdapterSingleViewModel : FragmentStateAdapter
	{
		private readonly FragmentFactory fragmentFactory;
		private readonly System.Collections.Generic.IList<FragmentInfo> fragmentInfos;

		public override int ItemCount
		{
			get
			{
				return this.fragmentInfos.Count;
			}
		}

		public MvxFragmentPagerAdapterSingleViewModel(FragmentActivity fragmentActivity, System.Collections.Generic.IEnumerable<FragmentInfo> fragments) : base(fragmentActivity)
		{
			this.fragmentFactory = fragmentActivity.SupportFragmentManager.FragmentFactory;

			// Copied to an array, so the page count and order are fixed at construction.
			this.fragmentInfos = fragments.ToArray<FragmentInfo>();
		}

		public override Fragment CreateFragment(int p0)
		{
			var fragmentInfo = this.fragmentInfos[p0];
			// When ViewPager2 asks for a page again, it gets the same fragment and view model
			// back.
			if (fragmentInfo.CachedFragment != null)
			{
				return fragmentInfo.CachedFragment;
			}

			var type = Class.FromType(fragmentInfo.FragmentType);

			// The fragment is created by class name through the factory and then given the entry's
			// view model directly, so its type must implement IMvxView for the cast to succeed.
			fragmentInfo.CachedFragment = this.fragmentFactory.Instantiate(type.ClassLoader, type.Name);

			((MvvmCross.Views.IMvxView)fragmentInfo.CachedFragment).ViewModel = fragmentInfo.ViewModel;

			return fragmentInfo.CachedFragment;
		}

		public class FragmentInfo
		{
			public FragmentInfo(string title, System.Type fragmentType, MvxViewModel viewModel)
			{
				Title = title;
				FragmentType = fragmentType;
				ViewModel = viewModel;
			}

			public string Title { get; }
			public System.Type FragmentType { get; }
			public Fragment CachedFragment { get; set; }
			public MvxViewModel ViewModel { get; }
		}

		public async System.Threading.Tasks.Task CheckFragmentsForErrors(ViewPager2 viewPager, System.Collections.Generic.Dictionary<string, string> errorDictionary, string prioritizedErrorKey = null)
		{
			for (var i = 0; i < ItemCount; ++i)
			{
				// Pages never created have no cached fragment and are skipped. The first page
				// whose check returns true is selected with a smooth scroll, and no alert is
				// shown.
				var fragment = fragmentInfos[i].CachedFragment as IDetailCheckableFragment;
				if (fragment != null && await fragment.CheckFragmentForErrors())
				{
					viewPager.SetCurrentItem(i, true);
					return;
				}
			}
			string errorToDisplay = string.Empty;
			if (errorDictionary.Count > 0)
			{
				// A prioritized key's message is used when present. If that message is blank or
				// missing, or no key is given, the first entry's value is used instead.
				errorToDisplay = prioritizedErrorKey.IsNullOrWhiteSpace() ? errorDictionary.FirstOrDefault().Value : errorDictionary.GetValueOrDefault(prioritizedErrorKey);
				errorToDisplay = errorToDisplay.IsNullOrWhiteSpace() ? errorDictionary.FirstOrDefault().Value : errorToDisplay;
			}

			// With an empty dictionary, the alert is still shown, carrying an empty message.
			await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertAsync(errorToDisplay);
		}
	}
}
