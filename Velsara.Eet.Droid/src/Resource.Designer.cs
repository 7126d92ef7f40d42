#pragma warning disable 1591

namespace Velsara.Eet.Droid
{
	/// <summary>
	/// A helpful resource class which maintains a non-constant mapping between logical names for app resources and their numeric identifiers
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource
	{
		static Resource()
		{
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}

		public partial class Attribute
		{
			static Attribute()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Attribute()
			{
			}
		}

		public partial class String
		{
			
			// aapt resource value: 0x7f0d0000
			public static int ApplicationName = 2130771968;
			
			// aapt resource value: 0x7f0d0001
			public static int Hello = 2130771969;
			static String()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private String()
			{
			}
		}
	}
}
#pragma warning restore 1591
