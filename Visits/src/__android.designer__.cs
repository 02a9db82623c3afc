#pragma warning disable 1591

namespace Visits
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource
	{
		static Resource()
		{
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public static void UpdateIdValues()
		{
		}
		
		public partial class Attribute
		{
			
			// aapt resource value: 0x7f010001
			public const int cameraBearing = 2130771969;
			
			// aapt resource value: 0x7f010002
			public const int cameraTargetLat = 2130771970;
			
			// aapt resource value: 0x7f010003
			public const int cameraTargetLng = 2130771971;
			
			// aapt resource value: 0x7f010004
			public const int cameraTilt = 2130771972;
			
			// aapt resource value: 0x7f010005
			public const int cameraZoom = 2130771973;
			
			// aapt resource value: 0x7f010000
			public const int mapType = 2130771968;
			
			// aapt resource value: 0x7f010006
			public const int uiCompass = 2130771974;
			
			// aapt resource value: 0x7f010007
			public const int uiRotateGestures = 2130771975;
			
			// aapt resource value: 0x7f010008
			public const int uiScrollGestures = 2130771976;
			
			// aapt resource value: 0x7f010009
			public const int uiTiltGestures = 2130771977;
			
			// aapt resource value: 0x7f01000a
			public const int uiZoomControls = 2130771978;
			
			// aapt resource value: 0x7f01000b
			public const int uiZoomGestures = 2130771979;
			
			// aapt resource value: 0x7f01000c
			public const int useViewLifecycle = 2130771980;
			
			// aapt resource value: 0x7f01000d
			public const int zOrderOnTop = 2130771981;
			
			static Attribute()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
		}
		
		public partial class Color
		{
			
			// aapt resource value: 0x7f060001
			public const int default_background_color = 2131099649;
			
			// aapt resource value: 0x7f060002
			public const int gradient_cell_text = 2131099650;
			
			// aapt resource value: 0x7f060000
			public const int red = 2131099648;
			
			static Color()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
		}
		
		public partial class Drawable
		{
			
			// aapt resource value: 0x7f020000
			public const int about = 2130837504;
			
			// aapt resource value: 0x7f020001
			public const int about_selected = 2130837505;
			
			// aapt resource value: 0x7f020002
			public const int about_unselected = 2130837506;
			
			// aapt resource value: 0x7f020003
			public const int card_panel = 2130837507;
			
			// aapt resource value: 0x7f020004
			public const int disclosure_arrow = 2130837508;
			
			// aapt resource value: 0x7f020005
			public const int gradient_cell = 2130837509;
			
			// aapt resource value: 0x7f020006
			public const int gradient_cell_bottom = 2130837510;
			
			// aapt resource value: 0x7f020007
			public const int gradient_cell_top = 2130837511;
			
			// aapt resource value: 0x7f020008
			public const int Icon = 2130837512;
			
			// aapt resource value: 0x7f020009
			public const int list = 2130837513;
			
			// aapt resource value: 0x7f02000a
			public const int list_selected = 2130837514;
			
			// aapt resource value: 0x7f02000b
			public const int list_unselected = 2130837515;
			
			// aapt resource value: 0x7f02000c
			public const int map = 2130837516;
			
			// aapt resource value: 0x7f02000d
			public const int map_pin = 2130837517;
			
			// aapt resource value: 0x7f02000e
			public const int map_selected = 2130837518;
			
			// aapt resource value: 0x7f02000f
			public const int map_unselected = 2130837519;
			
			// aapt resource value: 0x7f020010
			public const int search_bar_icon = 2130837520;
			
			// aapt resource value: 0x7f020011
			public const int splash_image = 2130837521;
			
			// aapt resource value: 0x7f020012
			public const int toolbar_background = 2130837522;
			
			// aapt resource value: 0x7f020013
			public const int toolbar_button = 2130837523;
			
			// aapt resource value: 0x7f020014
			public const int toolbar_button_normal = 2130837524;
			
			// aapt resource value: 0x7f020015
			public const int toolbar_button_pressed = 2130837525;
			
			// aapt resource value: 0x7f020016
			public const int toolbar_divider = 2130837526;
			
			// aapt resource value: 0x7f020017
			public const int visitorinfo = 2130837527;
			
			// aapt resource value: 0x7f020018
			public const int visitorinfo_selected = 2130837528;
			
			// aapt resource value: 0x7f020019
			public const int visitorinfo_unselected = 2130837529;
			
			static Drawable()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
		}
		
		public partial class Id
		{
			
			// aapt resource value: 0x7f04000b
			public const int about_button = 2130968587;
			
			// aapt resource value: 0x7f040007
			public const int cancelButton = 2130968583;
			
			// aapt resource value: 0x7f040010
			public const int innerFrame = 2130968592;
			
			// aapt resource value: 0x7f04000f
			public const int lhs_fragment_frame = 2130968591;
			
			// aapt resource value: 0x7f04000d
			public const int lhs_popup_panel = 2130968589;
			
			// aapt resource value: 0x7f04000e
			public const int lhs_title = 2130968590;
			
			// aapt resource value: 0x7f040005
			public const int map = 2130968581;
			
			// aapt resource value: 0x7f040000
			public const int none = 2130968576;
			
			// aapt resource value: 0x7f040001
			public const int normal = 2130968577;
			
			// aapt resource value: 0x7f04000c
			public const int rhs_fragment_frame = 2130968588;
			
			// aapt resource value: 0x7f040009
			public const int rhs_title = 2130968585;
			
			// aapt resource value: 0x7f040002
			public const int satellite = 2130968578;
			
			// aapt resource value: 0x7f040006
			public const int searchBox = 2130968582;
			
			// aapt resource value: 0x7f04000a
			public const int show_side_panel_button = 2130968586;
			
			// aapt resource value: 0x7f040008
			public const int splashImage = 2130968584;
			
			// aapt resource value: 0x7f040004
			public const int tab_container = 2130968580;
			
			// aapt resource value: 0x7f040003
			public const int terrain = 2130968579;
			
			// aapt resource value: 0x7f040011
			public const int textview = 2130968593;
			
			// aapt resource value: 0x7f040012
			public const int webView1 = 2130968594;
			
			static Id()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
		}
		
		public partial class Layout
		{
			
			// aapt resource value: 0x7f030000
			public const int CentreCell = 2130903040;
			
			// aapt resource value: 0x7f030001
			public const int CentreGroupCell = 2130903041;
			
			// aapt resource value: 0x7f030002
			public const int CentresList = 2130903042;
			
			// aapt resource value: 0x7f030003
			public const int Main = 2130903043;
			
			// aapt resource value: 0x7f030004
			public const int Map = 2130903044;
			
			// aapt resource value: 0x7f030005
			public const int SearchBar = 2130903045;
			
			// aapt resource value: 0x7f030006
			public const int Splash = 2130903046;
			
			// aapt resource value: 0x7f030007
			public const int SplitViewFragment = 2130903047;
			
			// aapt resource value: 0x7f030008
			public const int VisitorInfo = 2130903048;
			
			// aapt resource value: 0x7f030009
			public const int VisitorInfoCell = 2130903049;
			
			// aapt resource value: 0x7f03000a
			public const int WebView = 2130903050;
			
			static Layout()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
		}
		
		public partial class String
		{
			
			// aapt resource value: 0x7f05001d
			public const int About = 2131034141;
			
			// aapt resource value: 0x7f050017
			public const int AboutTabTitle = 2131034135;
			
			// aapt resource value: 0x7f05000c
			public const int ApplicationName = 2131034124;
			
			// aapt resource value: 0x7f05001e
			public const int Cancel = 2131034142;
			
			// aapt resource value: 0x7f05001b
			public const int CentreInfo = 2131034139;
			
			// aapt resource value: 0x7f05001a
			public const int Centres = 2131034138;
			
			// aapt resource value: 0x7f05000f
			public const int ContactEmailBody = 2131034127;
			
			// aapt resource value: 0x7f05000e
			public const int ContactEmailSubject = 2131034126;
			
			// aapt resource value: 0x7f05000d
			public const int ContactEmailTo = 2131034125;
			
			// aapt resource value: 0x7f050013
			public const int DetailsPageTitle = 2131034131;
			
			// aapt resource value: 0x7f050019
			public const int FirstRunMessage = 2131034137;
			
			// aapt resource value: 0x7f050014
			public const int ListTabTitle = 2131034132;
			
			// aapt resource value: 0x7f050015
			public const int MapTabTitle = 2131034133;
			
			// aapt resource value: 0x7f050012
			public const int ShareEmailBody = 2131034130;
			
			// aapt resource value: 0x7f050011
			public const int ShareEmailSubject = 2131034129;
			
			// aapt resource value: 0x7f050010
			public const int ShareEmailTo = 2131034128;
			
			// aapt resource value: 0x7f05001c
			public const int VisitorInfo = 2131034140;
			
			// aapt resource value: 0x7f050016
			public const int VisitorInfoTabTitle = 2131034134;
			
			// aapt resource value: 0x7f050018
			public const int Welcome = 2131034136;
			
			// aapt resource value: 0x7f05000b
			public const int assetLanguageCode = 2131034123;
			
			// aapt resource value: 0x7f050006
			public const int common_google_play_services_enable_button = 2131034118;
			
			// aapt resource value: 0x7f050005
			public const int common_google_play_services_enable_text = 2131034117;
			
			// aapt resource value: 0x7f050004
			public const int common_google_play_services_enable_title = 2131034116;
			
			// aapt resource value: 0x7f050003
			public const int common_google_play_services_install_button = 2131034115;
			
			// aapt resource value: 0x7f050001
			public const int common_google_play_services_install_text_phone = 2131034113;
			
			// aapt resource value: 0x7f050002
			public const int common_google_play_services_install_text_tablet = 2131034114;
			
			// aapt resource value: 0x7f050000
			public const int common_google_play_services_install_title = 2131034112;
			
			// aapt resource value: 0x7f050009
			public const int common_google_play_services_unknown_issue = 2131034121;
			
			// aapt resource value: 0x7f05000a
			public const int common_google_play_services_update_button = 2131034122;
			
			// aapt resource value: 0x7f050008
			public const int common_google_play_services_update_text = 2131034120;
			
			// aapt resource value: 0x7f050007
			public const int common_google_play_services_update_title = 2131034119;
			
			static String()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
		}
		
		public partial class Style
		{
			
			// aapt resource value: 0x7f070000
			public const int CardPanel = 2131165184;
			
			// aapt resource value: 0x7f070001
			public const int Theme_Splash = 2131165185;
			
			// aapt resource value: 0x7f070002
			public const int gradient_cell_text = 2131165186;
			
			// aapt resource value: 0x7f070003
			public const int list_separator = 2131165187;
			
			// aapt resource value: 0x7f070004
			public const int toolbar_button = 2131165188;
			
			static Style()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
		}
		
		public partial class Styleable
		{
			
			// aapt resource value: 1
			public const int MapAttrs_cameraBearing = 1;
			
			// aapt resource value: 2
			public const int MapAttrs_cameraTargetLat = 2;
			
			// aapt resource value: 3
			public const int MapAttrs_cameraTargetLng = 3;
			
			// aapt resource value: 4
			public const int MapAttrs_cameraTilt = 4;
			
			// aapt resource value: 5
			public const int MapAttrs_cameraZoom = 5;
			
			// aapt resource value: 0
			public const int MapAttrs_mapType = 0;
			
			// aapt resource value: 6
			public const int MapAttrs_uiCompass = 6;
			
			// aapt resource value: 7
			public const int MapAttrs_uiRotateGestures = 7;
			
			// aapt resource value: 8
			public const int MapAttrs_uiScrollGestures = 8;
			
			// aapt resource value: 9
			public const int MapAttrs_uiTiltGestures = 9;
			
			// aapt resource value: 10
			public const int MapAttrs_uiZoomControls = 10;
			
			// aapt resource value: 11
			public const int MapAttrs_uiZoomGestures = 11;
			
			// aapt resource value: 12
			public const int MapAttrs_useViewLifecycle = 12;
			
			// aapt resource value: 13
			public const int MapAttrs_zOrderOnTop = 13;
			
			public static int[] MapAttrs = new int[] {
					2130771968,
					2130771969,
					2130771970,
					2130771971,
					2130771972,
					2130771973,
					2130771974,
					2130771975,
					2130771976,
					2130771977,
					2130771978,
					2130771979,
					2130771980,
					2130771981};
			
			static Styleable()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
		}
	}
}
#pragma warning restore 1591
