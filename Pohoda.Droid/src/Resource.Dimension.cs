// The dimensions that the given code named by number keep that number here; build/resource_designer.py makes
// the other Resource.Dimension constants from Resources/values/dimens.xml.
namespace Pohoda.Droid
{
	public partial class Resource
	{
		public partial class Dimension
		{
			// MainMenuFragment.OnCreateView: the menu rows' zero margin
			public const int global_margin_zero = 2131099796;
		}
	}
}
