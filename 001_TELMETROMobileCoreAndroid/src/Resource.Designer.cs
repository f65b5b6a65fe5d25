#pragma warning disable 1591

[assembly: global::System.Reflection.AssemblyVersionAttribute("1.0.0.0")]

namespace TELMETRO.Mobile.Core.Android
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource
	{
		static Resource()
		{
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public Resource()
		{
		}
		
		public partial class Animation
		{
			
			// aapt resource value: 0x7f040000
			public static int fade_in = 2130968576;
			
			// aapt resource value: 0x7f040001
			public static int fade_out = 2130968577;
			
			// aapt resource value: 0x7f040002
			public static int hyperspace_in = 2130968578;
			
			// aapt resource value: 0x7f040003
			public static int hyperspace_out = 2130968579;
			
			// aapt resource value: 0x7f040004
			public static int push_bottom_in = 2130968580;
			
			// aapt resource value: 0x7f040005
			public static int push_bottom_out = 2130968581;
			
			// aapt resource value: 0x7f040006
			public static int push_left_in = 2130968582;
			
			// aapt resource value: 0x7f040007
			public static int push_left_out = 2130968583;
			
			// aapt resource value: 0x7f040008
			public static int push_right_in = 2130968584;
			
			// aapt resource value: 0x7f040009
			public static int push_right_out = 2130968585;
			
			// aapt resource value: 0x7f04000a
			public static int push_top_in = 2130968586;
			
			// aapt resource value: 0x7f04000b
			public static int push_top_out = 2130968587;
			
			// aapt resource value: 0x7f04000c
			public static int scale_from_corner_in = 2130968588;
			
			// aapt resource value: 0x7f04000d
			public static int scale_from_corner_out = 2130968589;
			
			static Animation()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Animation()
			{
			}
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
		
		public partial class Color
		{
			
			// aapt resource value: 0x7f050002
			public static int black = 2131034114;
			
			// aapt resource value: 0x7f050004
			public static int blue = 2131034116;
			
			// aapt resource value: 0x7f05000a
			public static int dark_blue = 2131034122;
			
			// aapt resource value: 0x7f05000e
			public static int dark_gray = 2131034126;
			
			// aapt resource value: 0x7f05000b
			public static int dark_green = 2131034123;
			
			// aapt resource value: 0x7f05000c
			public static int dark_red = 2131034124;
			
			// aapt resource value: 0x7f05000d
			public static int dark_yellow = 2131034125;
			
			// aapt resource value: 0x7f050005
			public static int gold = 2131034117;
			
			// aapt resource value: 0x7f050003
			public static int gray = 2131034115;
			
			// aapt resource value: 0x7f050006
			public static int green = 2131034118;
			
			// aapt resource value: 0x7f050007
			public static int lime_green = 2131034119;
			
			// aapt resource value: 0x7f050001
			public static int transparent = 2131034113;
			
			// aapt resource value: 0x7f050009
			public static int red = 2131034121;
			
			// aapt resource value: 0x7f050000
			public static int white = 2131034112;
			
			// aapt resource value: 0x7f050008
			public static int yellow = 2131034120;
			
			static Color()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color()
			{
			}
		}
		
		public partial class Drawable
		{
			
			// aapt resource value: 0x7f020000
			public static int img_obtelio_icon = 2130837504;
			
			// aapt resource value: 0x7f020001
			public static int img_exclamation = 2130837505;
			
			// aapt resource value: 0x7f020002
			public static int img_info = 2130837506;
			
			// aapt resource value: 0x7f020003
			public static int shape_toaster = 2130837507;
			
			static Drawable()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable()
			{
			}
		}
		
		public partial class Id
		{
			
			// aapt resource value: 0x7f060002
			public static int imgExclamation = 2131099650;
			
			// aapt resource value: 0x7f060003
			public static int imgInfo = 2131099651;
			
			// aapt resource value: 0x7f060001
			public static int layoutMsg = 2131099649;
			
			// aapt resource value: 0x7f060000
			public static int layoutToaster = 2131099648;
			
			// aapt resource value: 0x7f060004
			public static int txtMsg = 2131099652;
			
			static Id()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id()
			{
			}
		}
		
		public partial class Layout
		{
			
			// aapt resource value: 0x7f030000
			public static int view_new_toaster = 2130903040;
			
			// aapt resource value: 0x7f030001
			public static int view_toaster = 2130903041;
			
			static Layout()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout()
			{
			}
		}
		
		public partial class Style
		{
			
			// aapt resource value: 0x7f090008
			public static int Theme_PadraoNovo = 2131296264;
			
			static Style()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style()
			{
			}
		}
	}
}
#pragma warning restore 1591
