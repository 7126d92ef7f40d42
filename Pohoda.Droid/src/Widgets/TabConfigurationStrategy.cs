/*
 * Gives each TabLayout tab the title at the same position in a list copied at construction; a
 * position past the list's end throws.
 */
using System.Linq;
using Android.Content;
using Google.Android.Material.Tabs;
using Java.Lang;

namespace Pohoda.Droid.Widgets
{
	public class TabConfigurationStrategy : Object, TabLayoutMediator.ITabConfigurationStrategy
	{
		private readonly System.Collections.Generic.IEnumerable<string> tabTitles;

		public TabConfigurationStrategy(System.Collections.Generic.IEnumerable<string> titles)
		{
			this.tabTitles = titles.ToArray<string>();
		}

		public void OnConfigureTab(TabLayout.Tab p0, int p1)
		{
			p0.SetText(this.tabTitles.ElementAt<string>(p1));
		}
	}
}
