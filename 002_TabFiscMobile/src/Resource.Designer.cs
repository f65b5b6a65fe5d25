#pragma warning disable 1591

namespace TabFisc.Mobile {
	
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public class Resource {
		static Resource() {
			Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public static void UpdateIdValues() {
			TELMETRO.Mobile.Core.Android.Resource.Animation.fade_in = global::TabFisc.Mobile.Resource.Animation.fade_in;
			TELMETRO.Mobile.Core.Android.Resource.Animation.fade_out = global::TabFisc.Mobile.Resource.Animation.fade_out;
			TELMETRO.Mobile.Core.Android.Resource.Animation.hyperspace_in = global::TabFisc.Mobile.Resource.Animation.hyperspace_in;
			TELMETRO.Mobile.Core.Android.Resource.Animation.hyperspace_out = global::TabFisc.Mobile.Resource.Animation.hyperspace_out;
			TELMETRO.Mobile.Core.Android.Resource.Animation.push_bottom_in = global::TabFisc.Mobile.Resource.Animation.push_bottom_in;
			TELMETRO.Mobile.Core.Android.Resource.Animation.push_bottom_out = global::TabFisc.Mobile.Resource.Animation.push_bottom_out;
			TELMETRO.Mobile.Core.Android.Resource.Animation.push_left_in = global::TabFisc.Mobile.Resource.Animation.push_left_in;
			TELMETRO.Mobile.Core.Android.Resource.Animation.push_left_out = global::TabFisc.Mobile.Resource.Animation.push_left_out;
			TELMETRO.Mobile.Core.Android.Resource.Animation.push_right_in = global::TabFisc.Mobile.Resource.Animation.push_right_in;
			TELMETRO.Mobile.Core.Android.Resource.Animation.push_right_out = global::TabFisc.Mobile.Resource.Animation.push_right_out;
			TELMETRO.Mobile.Core.Android.Resource.Animation.push_top_in = global::TabFisc.Mobile.Resource.Animation.push_top_in;
			TELMETRO.Mobile.Core.Android.Resource.Animation.push_top_out = global::TabFisc.Mobile.Resource.Animation.push_top_out;
			TELMETRO.Mobile.Core.Android.Resource.Animation.scale_from_corner_in = global::TabFisc.Mobile.Resource.Animation.scale_from_corner_in;
			TELMETRO.Mobile.Core.Android.Resource.Animation.scale_from_corner_out = global::TabFisc.Mobile.Resource.Animation.scale_from_corner_out;
			TELMETRO.Mobile.Core.Android.Resource.Color.black = global::TabFisc.Mobile.Resource.Color.black;
			TELMETRO.Mobile.Core.Android.Resource.Color.blue = global::TabFisc.Mobile.Resource.Color.blue;
			TELMETRO.Mobile.Core.Android.Resource.Color.dark_blue = global::TabFisc.Mobile.Resource.Color.dark_blue;
			TELMETRO.Mobile.Core.Android.Resource.Color.dark_gray = global::TabFisc.Mobile.Resource.Color.dark_gray;
			TELMETRO.Mobile.Core.Android.Resource.Color.dark_green = global::TabFisc.Mobile.Resource.Color.dark_green;
			TELMETRO.Mobile.Core.Android.Resource.Color.dark_red = global::TabFisc.Mobile.Resource.Color.dark_red;
			TELMETRO.Mobile.Core.Android.Resource.Color.dark_yellow = global::TabFisc.Mobile.Resource.Color.dark_yellow;
			TELMETRO.Mobile.Core.Android.Resource.Color.gold = global::TabFisc.Mobile.Resource.Color.gold;
			TELMETRO.Mobile.Core.Android.Resource.Color.gray = global::TabFisc.Mobile.Resource.Color.gray;
			TELMETRO.Mobile.Core.Android.Resource.Color.green = global::TabFisc.Mobile.Resource.Color.green;
			TELMETRO.Mobile.Core.Android.Resource.Color.lime_green = global::TabFisc.Mobile.Resource.Color.lime_green;
			TELMETRO.Mobile.Core.Android.Resource.Color.red = global::TabFisc.Mobile.Resource.Color.red;
			TELMETRO.Mobile.Core.Android.Resource.Color.transparent = global::TabFisc.Mobile.Resource.Color.transparent;
			TELMETRO.Mobile.Core.Android.Resource.Color.white = global::TabFisc.Mobile.Resource.Color.white;
			TELMETRO.Mobile.Core.Android.Resource.Color.yellow = global::TabFisc.Mobile.Resource.Color.yellow;
			TELMETRO.Mobile.Core.Android.Resource.Drawable.img_obtelio_icon = global::TabFisc.Mobile.Resource.Drawable.img_obtelio_icon;
			TELMETRO.Mobile.Core.Android.Resource.Drawable.img_exclamation = global::TabFisc.Mobile.Resource.Drawable.img_exclamation;
			TELMETRO.Mobile.Core.Android.Resource.Drawable.img_info = global::TabFisc.Mobile.Resource.Drawable.img_info;
			TELMETRO.Mobile.Core.Android.Resource.Drawable.shape_toaster = global::TabFisc.Mobile.Resource.Drawable.shape_toaster;
			TELMETRO.Mobile.Core.Android.Resource.Id.imgExclamation = global::TabFisc.Mobile.Resource.Id.imgExclamation;
			TELMETRO.Mobile.Core.Android.Resource.Id.imgInfo = global::TabFisc.Mobile.Resource.Id.imgInfo;
			TELMETRO.Mobile.Core.Android.Resource.Id.layoutMsg = global::TabFisc.Mobile.Resource.Id.layoutMsg;
			TELMETRO.Mobile.Core.Android.Resource.Id.layoutToaster = global::TabFisc.Mobile.Resource.Id.layoutToaster;
			TELMETRO.Mobile.Core.Android.Resource.Id.txtMsg = global::TabFisc.Mobile.Resource.Id.txtMsg;
			TELMETRO.Mobile.Core.Android.Resource.Layout.view_new_toaster = global::TabFisc.Mobile.Resource.Layout.view_new_toaster;
			TELMETRO.Mobile.Core.Android.Resource.Layout.view_toaster = global::TabFisc.Mobile.Resource.Layout.view_toaster;
			TELMETRO.Mobile.Core.Android.Resource.Style.Theme_PadraoNovo = global::TabFisc.Mobile.Resource.Style.Theme_PadraoNovo;
			LegacyBar.Library.Resource.Attribute.background = global::TabFisc.Mobile.Resource.Attribute.background;
			LegacyBar.Library.Resource.Attribute.background_item = global::TabFisc.Mobile.Resource.Attribute.background_item;
			LegacyBar.Library.Resource.Attribute.is_bottom = global::TabFisc.Mobile.Resource.Attribute.is_bottom;
			LegacyBar.Library.Resource.Attribute.light_icons = global::TabFisc.Mobile.Resource.Attribute.light_icons;
			LegacyBar.Library.Resource.Attribute.separator = global::TabFisc.Mobile.Resource.Attribute.separator;
			LegacyBar.Library.Resource.Attribute.theme = global::TabFisc.Mobile.Resource.Attribute.theme;
			LegacyBar.Library.Resource.Attribute.title = global::TabFisc.Mobile.Resource.Attribute.title;
			LegacyBar.Library.Resource.Attribute.title_color = global::TabFisc.Mobile.Resource.Attribute.title_color;
			LegacyBar.Library.Resource.Color.Red = global::TabFisc.Mobile.Resource.Color.Red;
			LegacyBar.Library.Resource.Color.actionbar_accentcolor_black = global::TabFisc.Mobile.Resource.Color.actionbar_accentcolor_black;
			LegacyBar.Library.Resource.Color.actionbar_accentcolor_blue = global::TabFisc.Mobile.Resource.Color.actionbar_accentcolor_blue;
			LegacyBar.Library.Resource.Color.actionbar_accentcolor_darkgray = global::TabFisc.Mobile.Resource.Color.actionbar_accentcolor_darkgray;
			LegacyBar.Library.Resource.Color.actionbar_accentcolor_lightgray = global::TabFisc.Mobile.Resource.Color.actionbar_accentcolor_lightgray;
			LegacyBar.Library.Resource.Color.actionbar_background_end = global::TabFisc.Mobile.Resource.Color.actionbar_background_end;
			LegacyBar.Library.Resource.Color.actionbar_background_end_alt = global::TabFisc.Mobile.Resource.Color.actionbar_background_end_alt;
			LegacyBar.Library.Resource.Color.actionbar_background_item_pressed_end = global::TabFisc.Mobile.Resource.Color.actionbar_background_item_pressed_end;
			LegacyBar.Library.Resource.Color.actionbar_background_item_pressed_end_alt = global::TabFisc.Mobile.Resource.Color.actionbar_background_item_pressed_end_alt;
			LegacyBar.Library.Resource.Color.actionbar_background_item_pressed_start = global::TabFisc.Mobile.Resource.Color.actionbar_background_item_pressed_start;
			LegacyBar.Library.Resource.Color.actionbar_background_item_pressed_start_alt = global::TabFisc.Mobile.Resource.Color.actionbar_background_item_pressed_start_alt;
			LegacyBar.Library.Resource.Color.actionbar_background_start = global::TabFisc.Mobile.Resource.Color.actionbar_background_start;
			LegacyBar.Library.Resource.Color.actionbar_background_start_alt = global::TabFisc.Mobile.Resource.Color.actionbar_background_start_alt;
			LegacyBar.Library.Resource.Color.actionbar_maincolor_black = global::TabFisc.Mobile.Resource.Color.actionbar_maincolor_black;
			LegacyBar.Library.Resource.Color.actionbar_maincolor_blue = global::TabFisc.Mobile.Resource.Color.actionbar_maincolor_blue;
			LegacyBar.Library.Resource.Color.actionbar_maincolor_darkgray = global::TabFisc.Mobile.Resource.Color.actionbar_maincolor_darkgray;
			LegacyBar.Library.Resource.Color.actionbar_maincolor_lightgray = global::TabFisc.Mobile.Resource.Color.actionbar_maincolor_lightgray;
			LegacyBar.Library.Resource.Color.actionbar_pressedcolor_black = global::TabFisc.Mobile.Resource.Color.actionbar_pressedcolor_black;
			LegacyBar.Library.Resource.Color.actionbar_pressedcolor_blue = global::TabFisc.Mobile.Resource.Color.actionbar_pressedcolor_blue;
			LegacyBar.Library.Resource.Color.actionbar_pressedcolor_darkgray = global::TabFisc.Mobile.Resource.Color.actionbar_pressedcolor_darkgray;
			LegacyBar.Library.Resource.Color.actionbar_pressedcolor_lightgray = global::TabFisc.Mobile.Resource.Color.actionbar_pressedcolor_lightgray;
			LegacyBar.Library.Resource.Color.actionbar_separator = global::TabFisc.Mobile.Resource.Color.actionbar_separator;
			LegacyBar.Library.Resource.Color.actionbar_separator_alt = global::TabFisc.Mobile.Resource.Color.actionbar_separator_alt;
			LegacyBar.Library.Resource.Color.actionbar_separator_black = global::TabFisc.Mobile.Resource.Color.actionbar_separator_black;
			LegacyBar.Library.Resource.Color.actionbar_separator_blue = global::TabFisc.Mobile.Resource.Color.actionbar_separator_blue;
			LegacyBar.Library.Resource.Color.actionbar_separator_darkgray = global::TabFisc.Mobile.Resource.Color.actionbar_separator_darkgray;
			LegacyBar.Library.Resource.Color.actionbar_separator_lightgray = global::TabFisc.Mobile.Resource.Color.actionbar_separator_lightgray;
			LegacyBar.Library.Resource.Color.actionbar_title = global::TabFisc.Mobile.Resource.Color.actionbar_title;
			LegacyBar.Library.Resource.Color.actionbar_title_alt = global::TabFisc.Mobile.Resource.Color.actionbar_title_alt;
			LegacyBar.Library.Resource.Color.actionbar_title_black = global::TabFisc.Mobile.Resource.Color.actionbar_title_black;
			LegacyBar.Library.Resource.Color.actionbar_title_blue = global::TabFisc.Mobile.Resource.Color.actionbar_title_blue;
			LegacyBar.Library.Resource.Color.actionbar_title_darkgray = global::TabFisc.Mobile.Resource.Color.actionbar_title_darkgray;
			LegacyBar.Library.Resource.Color.actionbar_title_lightgray = global::TabFisc.Mobile.Resource.Color.actionbar_title_lightgray;
			LegacyBar.Library.Resource.Color.black = global::TabFisc.Mobile.Resource.Color.black;
			LegacyBar.Library.Resource.Color.blue = global::TabFisc.Mobile.Resource.Color.blue;
			LegacyBar.Library.Resource.Color.bottomactionbar_background_end = global::TabFisc.Mobile.Resource.Color.bottomactionbar_background_end;
			LegacyBar.Library.Resource.Color.bottomactionbar_background_item_pressed_end = global::TabFisc.Mobile.Resource.Color.bottomactionbar_background_item_pressed_end;
			LegacyBar.Library.Resource.Color.bottomactionbar_background_item_pressed_start = global::TabFisc.Mobile.Resource.Color.bottomactionbar_background_item_pressed_start;
			LegacyBar.Library.Resource.Color.bottomactionbar_background_start = global::TabFisc.Mobile.Resource.Color.bottomactionbar_background_start;
			LegacyBar.Library.Resource.Color.bottomactionbar_maincolor_black = global::TabFisc.Mobile.Resource.Color.bottomactionbar_maincolor_black;
			LegacyBar.Library.Resource.Color.bottomactionbar_maincolor_blue = global::TabFisc.Mobile.Resource.Color.bottomactionbar_maincolor_blue;
			LegacyBar.Library.Resource.Color.bottomactionbar_maincolor_darkgray = global::TabFisc.Mobile.Resource.Color.bottomactionbar_maincolor_darkgray;
			LegacyBar.Library.Resource.Color.bottomactionbar_maincolor_lightgray = global::TabFisc.Mobile.Resource.Color.bottomactionbar_maincolor_lightgray;
			LegacyBar.Library.Resource.Color.bottomactionbar_pressedcolor_black = global::TabFisc.Mobile.Resource.Color.bottomactionbar_pressedcolor_black;
			LegacyBar.Library.Resource.Color.bottomactionbar_pressedcolor_blue = global::TabFisc.Mobile.Resource.Color.bottomactionbar_pressedcolor_blue;
			LegacyBar.Library.Resource.Color.bottomactionbar_pressedcolor_darkgray = global::TabFisc.Mobile.Resource.Color.bottomactionbar_pressedcolor_darkgray;
			LegacyBar.Library.Resource.Color.bottomactionbar_pressedcolor_lightgray = global::TabFisc.Mobile.Resource.Color.bottomactionbar_pressedcolor_lightgray;
			LegacyBar.Library.Resource.Color.bottomactionbar_separator = global::TabFisc.Mobile.Resource.Color.bottomactionbar_separator;
			LegacyBar.Library.Resource.Color.bottomactionbar_title = global::TabFisc.Mobile.Resource.Color.bottomactionbar_title;
			LegacyBar.Library.Resource.Color.green = global::TabFisc.Mobile.Resource.Color.green;
			LegacyBar.Library.Resource.Color.grey = global::TabFisc.Mobile.Resource.Color.grey;
			LegacyBar.Library.Resource.Color.pager_black = global::TabFisc.Mobile.Resource.Color.pager_black;
			LegacyBar.Library.Resource.Color.pager_blue = global::TabFisc.Mobile.Resource.Color.pager_blue;
			LegacyBar.Library.Resource.Color.pager_darkgray = global::TabFisc.Mobile.Resource.Color.pager_darkgray;
			LegacyBar.Library.Resource.Color.pager_lightgray = global::TabFisc.Mobile.Resource.Color.pager_lightgray;
			LegacyBar.Library.Resource.Color.red = global::TabFisc.Mobile.Resource.Color.red;
			LegacyBar.Library.Resource.Color.white = global::TabFisc.Mobile.Resource.Color.white;
			LegacyBar.Library.Resource.Color.yellow = global::TabFisc.Mobile.Resource.Color.yellow;
			LegacyBar.Library.Resource.Dimension.actionbar_accentheight = global::TabFisc.Mobile.Resource.Dimension.actionbar_accentheight;
			LegacyBar.Library.Resource.Dimension.actionbar_height = global::TabFisc.Mobile.Resource.Dimension.actionbar_height;
			LegacyBar.Library.Resource.Dimension.actionbar_home_item_width = global::TabFisc.Mobile.Resource.Dimension.actionbar_home_item_width;
			LegacyBar.Library.Resource.Dimension.actionbar_item_height = global::TabFisc.Mobile.Resource.Dimension.actionbar_item_height;
			LegacyBar.Library.Resource.Dimension.actionbar_item_height_over = global::TabFisc.Mobile.Resource.Dimension.actionbar_item_height_over;
			LegacyBar.Library.Resource.Dimension.actionbar_item_height_overflow = global::TabFisc.Mobile.Resource.Dimension.actionbar_item_height_overflow;
			LegacyBar.Library.Resource.Dimension.actionbar_item_width = global::TabFisc.Mobile.Resource.Dimension.actionbar_item_width;
			LegacyBar.Library.Resource.Drawable.actionbar_back_indicator = global::TabFisc.Mobile.Resource.Drawable.actionbar_back_indicator;
			LegacyBar.Library.Resource.Drawable.actionbar_back_indicator_dark = global::TabFisc.Mobile.Resource.Drawable.actionbar_back_indicator_dark;
			LegacyBar.Library.Resource.Drawable.actionbar_background = global::TabFisc.Mobile.Resource.Drawable.actionbar_background;
			LegacyBar.Library.Resource.Drawable.actionbar_background_alt = global::TabFisc.Mobile.Resource.Drawable.actionbar_background_alt;
			LegacyBar.Library.Resource.Drawable.actionbar_background_black = global::TabFisc.Mobile.Resource.Drawable.actionbar_background_black;
			LegacyBar.Library.Resource.Drawable.actionbar_background_blue = global::TabFisc.Mobile.Resource.Drawable.actionbar_background_blue;
			LegacyBar.Library.Resource.Drawable.actionbar_background_darkgray = global::TabFisc.Mobile.Resource.Drawable.actionbar_background_darkgray;
			LegacyBar.Library.Resource.Drawable.actionbar_background_lightgray = global::TabFisc.Mobile.Resource.Drawable.actionbar_background_lightgray;
			LegacyBar.Library.Resource.Drawable.actionbar_btn = global::TabFisc.Mobile.Resource.Drawable.actionbar_btn;
			LegacyBar.Library.Resource.Drawable.actionbar_btn_alt = global::TabFisc.Mobile.Resource.Drawable.actionbar_btn_alt;
			LegacyBar.Library.Resource.Drawable.actionbar_btn_black = global::TabFisc.Mobile.Resource.Drawable.actionbar_btn_black;
			LegacyBar.Library.Resource.Drawable.actionbar_btn_blue = global::TabFisc.Mobile.Resource.Drawable.actionbar_btn_blue;
			LegacyBar.Library.Resource.Drawable.actionbar_btn_darkgray = global::TabFisc.Mobile.Resource.Drawable.actionbar_btn_darkgray;
			LegacyBar.Library.Resource.Drawable.actionbar_btn_lightgray = global::TabFisc.Mobile.Resource.Drawable.actionbar_btn_lightgray;
			LegacyBar.Library.Resource.Drawable.actionbar_btn_normal = global::TabFisc.Mobile.Resource.Drawable.actionbar_btn_normal;
			LegacyBar.Library.Resource.Drawable.actionbar_btn_normal_alt = global::TabFisc.Mobile.Resource.Drawable.actionbar_btn_normal_alt;
			LegacyBar.Library.Resource.Drawable.actionbar_btn_pressed = global::TabFisc.Mobile.Resource.Drawable.actionbar_btn_pressed;
			LegacyBar.Library.Resource.Drawable.actionbar_btn_pressed_alt = global::TabFisc.Mobile.Resource.Drawable.actionbar_btn_pressed_alt;
			LegacyBar.Library.Resource.Drawable.bottomactionbar_background = global::TabFisc.Mobile.Resource.Drawable.bottomactionbar_background;
			LegacyBar.Library.Resource.Drawable.bottomactionbar_background_black = global::TabFisc.Mobile.Resource.Drawable.bottomactionbar_background_black;
			LegacyBar.Library.Resource.Drawable.bottomactionbar_background_blue = global::TabFisc.Mobile.Resource.Drawable.bottomactionbar_background_blue;
			LegacyBar.Library.Resource.Drawable.bottomactionbar_background_darkgray = global::TabFisc.Mobile.Resource.Drawable.bottomactionbar_background_darkgray;
			LegacyBar.Library.Resource.Drawable.bottomactionbar_background_lightgray = global::TabFisc.Mobile.Resource.Drawable.bottomactionbar_background_lightgray;
			LegacyBar.Library.Resource.Drawable.bottomactionbar_btn = global::TabFisc.Mobile.Resource.Drawable.bottomactionbar_btn;
			LegacyBar.Library.Resource.Drawable.bottomactionbar_btn_black = global::TabFisc.Mobile.Resource.Drawable.bottomactionbar_btn_black;
			LegacyBar.Library.Resource.Drawable.bottomactionbar_btn_blue = global::TabFisc.Mobile.Resource.Drawable.bottomactionbar_btn_blue;
			LegacyBar.Library.Resource.Drawable.bottomactionbar_btn_darkgray = global::TabFisc.Mobile.Resource.Drawable.bottomactionbar_btn_darkgray;
			LegacyBar.Library.Resource.Drawable.bottomactionbar_btn_lightgray = global::TabFisc.Mobile.Resource.Drawable.bottomactionbar_btn_lightgray;
			LegacyBar.Library.Resource.Drawable.bottomactionbar_btn_normal = global::TabFisc.Mobile.Resource.Drawable.bottomactionbar_btn_normal;
			LegacyBar.Library.Resource.Drawable.bottomactionbar_btn_pressed = global::TabFisc.Mobile.Resource.Drawable.bottomactionbar_btn_pressed;
			LegacyBar.Library.Resource.Drawable.dropdown_btn_holo_dark = global::TabFisc.Mobile.Resource.Drawable.dropdown_btn_holo_dark;
			LegacyBar.Library.Resource.Drawable.dropdown_btn_holo_light = global::TabFisc.Mobile.Resource.Drawable.dropdown_btn_holo_light;
			LegacyBar.Library.Resource.Drawable.dropdown_disabled_holo_dark = global::TabFisc.Mobile.Resource.Drawable.dropdown_disabled_holo_dark;
			LegacyBar.Library.Resource.Drawable.dropdown_disabled_holo_light = global::TabFisc.Mobile.Resource.Drawable.dropdown_disabled_holo_light;
			LegacyBar.Library.Resource.Drawable.dropdown_focused_holo_dark = global::TabFisc.Mobile.Resource.Drawable.dropdown_focused_holo_dark;
			LegacyBar.Library.Resource.Drawable.dropdown_focused_holo_light = global::TabFisc.Mobile.Resource.Drawable.dropdown_focused_holo_light;
			LegacyBar.Library.Resource.Drawable.dropdown_normal_holo_dark = global::TabFisc.Mobile.Resource.Drawable.dropdown_normal_holo_dark;
			LegacyBar.Library.Resource.Drawable.dropdown_normal_holo_light = global::TabFisc.Mobile.Resource.Drawable.dropdown_normal_holo_light;
			LegacyBar.Library.Resource.Drawable.dropdown_pressed_holo_dark = global::TabFisc.Mobile.Resource.Drawable.dropdown_pressed_holo_dark;
			LegacyBar.Library.Resource.Drawable.dropdown_pressed_holo_light = global::TabFisc.Mobile.Resource.Drawable.dropdown_pressed_holo_light;
			LegacyBar.Library.Resource.Drawable.ic_action_overflow = global::TabFisc.Mobile.Resource.Drawable.ic_action_overflow;
			LegacyBar.Library.Resource.Drawable.ic_action_overflow_dark = global::TabFisc.Mobile.Resource.Drawable.ic_action_overflow_dark;
			LegacyBar.Library.Resource.Id.actionbar_actions = global::TabFisc.Mobile.Resource.Id.actionbar_actions;
			LegacyBar.Library.Resource.Id.actionbar_home = global::TabFisc.Mobile.Resource.Id.actionbar_home;
			LegacyBar.Library.Resource.Id.actionbar_home_bg = global::TabFisc.Mobile.Resource.Id.actionbar_home_bg;
			LegacyBar.Library.Resource.Id.actionbar_home_btn = global::TabFisc.Mobile.Resource.Id.actionbar_home_btn;
			LegacyBar.Library.Resource.Id.actionbar_home_is_back = global::TabFisc.Mobile.Resource.Id.actionbar_home_is_back;
			LegacyBar.Library.Resource.Id.actionbar_home_logo = global::TabFisc.Mobile.Resource.Id.actionbar_home_logo;
			LegacyBar.Library.Resource.Id.actionbar_item = global::TabFisc.Mobile.Resource.Id.actionbar_item;
			LegacyBar.Library.Resource.Id.actionbar_progress = global::TabFisc.Mobile.Resource.Id.actionbar_progress;
			LegacyBar.Library.Resource.Id.actionbar_spinner = global::TabFisc.Mobile.Resource.Id.actionbar_spinner;
			LegacyBar.Library.Resource.Id.actionbar_title = global::TabFisc.Mobile.Resource.Id.actionbar_title;
			LegacyBar.Library.Resource.Id.actionbar_title_layout = global::TabFisc.Mobile.Resource.Id.actionbar_title_layout;
			LegacyBar.Library.Resource.Id.custom = global::TabFisc.Mobile.Resource.Id.custom;
			LegacyBar.Library.Resource.Id.holo_black = global::TabFisc.Mobile.Resource.Id.holo_black;
			LegacyBar.Library.Resource.Id.holo_blue = global::TabFisc.Mobile.Resource.Id.holo_blue;
			LegacyBar.Library.Resource.Id.holo_gray = global::TabFisc.Mobile.Resource.Id.holo_gray;
			LegacyBar.Library.Resource.Id.holo_light = global::TabFisc.Mobile.Resource.Id.holo_light;
			LegacyBar.Library.Resource.Id.overflow_spinner = global::TabFisc.Mobile.Resource.Id.overflow_spinner;
			LegacyBar.Library.Resource.Id.screen = global::TabFisc.Mobile.Resource.Id.screen;
			LegacyBar.Library.Resource.Layout.actionbar = global::TabFisc.Mobile.Resource.Layout.actionbar;
			LegacyBar.Library.Resource.Layout.actionbar_item = global::TabFisc.Mobile.Resource.Layout.actionbar_item;
			LegacyBar.Library.Resource.Layout.blankspinner = global::TabFisc.Mobile.Resource.Layout.blankspinner;
			LegacyBar.Library.Resource.Layout.overflowactionbar_item = global::TabFisc.Mobile.Resource.Layout.overflowactionbar_item;
			LegacyBar.Library.Resource.Layout.spinneritem = global::TabFisc.Mobile.Resource.Layout.spinneritem;
			LegacyBar.Library.Resource.String.actionbar_activity_not_found = global::TabFisc.Mobile.Resource.String.actionbar_activity_not_found;
			LegacyBar.Library.Resource.Style.actionbar = global::TabFisc.Mobile.Resource.Style.actionbar;
			LegacyBar.Library.Resource.Style.actionbarhomeitem = global::TabFisc.Mobile.Resource.Style.actionbarhomeitem;
			LegacyBar.Library.Resource.Style.actionbarhomelogo = global::TabFisc.Mobile.Resource.Style.actionbarhomelogo;
			LegacyBar.Library.Resource.Style.actionbaritem = global::TabFisc.Mobile.Resource.Style.actionbaritem;
			LegacyBar.Library.Resource.Style.actionbarprogressbar = global::TabFisc.Mobile.Resource.Style.actionbarprogressbar;
			LegacyBar.Library.Resource.Style.clearbutton = global::TabFisc.Mobile.Resource.Style.clearbutton;
			LegacyBar.Library.Resource.Styleable.actionbar = global::TabFisc.Mobile.Resource.Styleable.actionbar;
			LegacyBar.Library.Resource.Styleable.actionbar_background = global::TabFisc.Mobile.Resource.Styleable.actionbar_background;
			LegacyBar.Library.Resource.Styleable.actionbar_background_item = global::TabFisc.Mobile.Resource.Styleable.actionbar_background_item;
			LegacyBar.Library.Resource.Styleable.actionbar_is_bottom = global::TabFisc.Mobile.Resource.Styleable.actionbar_is_bottom;
			LegacyBar.Library.Resource.Styleable.actionbar_light_icons = global::TabFisc.Mobile.Resource.Styleable.actionbar_light_icons;
			LegacyBar.Library.Resource.Styleable.actionbar_separator = global::TabFisc.Mobile.Resource.Styleable.actionbar_separator;
			LegacyBar.Library.Resource.Styleable.actionbar_theme = global::TabFisc.Mobile.Resource.Styleable.actionbar_theme;
			LegacyBar.Library.Resource.Styleable.actionbar_title = global::TabFisc.Mobile.Resource.Styleable.actionbar_title;
			LegacyBar.Library.Resource.Styleable.actionbar_title_color = global::TabFisc.Mobile.Resource.Styleable.actionbar_title_color;
		}
		
		public class Animation {
			
			public const int BtnIn = 2130968590;
			
			public const int BtnOut = 2130968591;
			
			public const int fade_in = 2130968576;
			
			public const int fade_out = 2130968577;
			
			public const int hyperspace_in = 2130968578;
			
			public const int hyperspace_out = 2130968579;
			
			public const int modal_sliding_down = 2130968592;
			
			public const int modal_sliding_up = 2130968593;
			
			public const int push_bottom_in = 2130968580;
			
			public const int push_bottom_out = 2130968581;
			
			public const int push_left_in = 2130968582;
			
			public const int push_left_out = 2130968583;
			
			public const int push_right_in = 2130968584;
			
			public const int push_right_out = 2130968585;
			
			public const int push_top_in = 2130968586;
			
			public const int push_top_out = 2130968587;
			
			public const int scale_from_corner_in = 2130968588;
			
			public const int scale_from_corner_out = 2130968589;
			
			public const int slide_in_up = 2130968594;
			
			public const int slide_out_down = 2130968595;
			
			public const int SlideInTop = 2130968596;
			
			public const int SlideOutTop = 2130968597;
			
			public const int zoom_in_activity = 2130968598;
			
			public const int zoom_out_activity = 2130968599;
			
			static Animation() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Animation() {
			}
		}
		
		public class Array {
			
			public const int RfTipoArrolado = 2131361801;
			
			public const int camposChecklist = 2131361802;
			
			public const int datas = 2131361803;
			
			public const int etapas_rf = 2131361799;
			
			public const int filtro_rf = 2131361797;
			
			public const int menu_datas = 2131361795;
			
			public const int menu_doc = 2131361793;
			
			public const int menu_foto = 2131361794;
			
			public const int ordenacao_art = 2131361796;
			
			public const int resultado_rf = 2131361800;
			
			public const int situacao_rf = 2131361798;
			
			public const int tipo_arrolado = 2131361792;
			
			static Array() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Array() {
			}
		}
		
		public class Attribute {
			
			public const int background = 2130771977;
			
			public const int background_item = 2130771978;
			
			public const int buttonSize = 2130771971;
			
			public const int circleCrop = 2130771970;
			
			public const int colorScheme = 2130771972;
			
			public const int imageAspectRatio = 2130771969;
			
			public const int imageAspectRatioAdjust = 2130771968;
			
			public const int is_bottom = 2130771980;
			
			public const int light_icons = 2130771981;
			
			public const int scopeUris = 2130771973;
			
			public const int separator = 2130771976;
			
			public const int theme = 2130771979;
			
			public const int title = 2130771974;
			
			public const int title_color = 2130771975;
			
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
		
		public class Color {
			
			public const int Red = 2131165258;
			
			public const int RowErro = 2131165280;
			
			public const int RowOutros = 2131165281;
			
			public const int RowSucesso = 2131165282;
			
			public const int actionbar_accentcolor_black = 2131165236;
			
			public const int actionbar_accentcolor_blue = 2131165244;
			
			public const int actionbar_accentcolor_darkgray = 2131165228;
			
			public const int actionbar_accentcolor_lightgray = 2131165220;
			
			public const int actionbar_background_end = 2131165204;
			
			public const int actionbar_background_end_alt = 2131165210;
			
			public const int actionbar_background_item_pressed_end = 2131165206;
			
			public const int actionbar_background_item_pressed_end_alt = 2131165212;
			
			public const int actionbar_background_item_pressed_start = 2131165205;
			
			public const int actionbar_background_item_pressed_start_alt = 2131165211;
			
			public const int actionbar_background_start = 2131165203;
			
			public const int actionbar_background_start_alt = 2131165209;
			
			public const int actionbar_maincolor_black = 2131165235;
			
			public const int actionbar_maincolor_blue = 2131165243;
			
			public const int actionbar_maincolor_darkgray = 2131165227;
			
			public const int actionbar_maincolor_lightgray = 2131165219;
			
			public const int actionbar_pressedcolor_black = 2131165237;
			
			public const int actionbar_pressedcolor_blue = 2131165245;
			
			public const int actionbar_pressedcolor_darkgray = 2131165229;
			
			public const int actionbar_pressedcolor_lightgray = 2131165221;
			
			public const int actionbar_separator = 2131165201;
			
			public const int actionbar_separator_alt = 2131165207;
			
			public const int actionbar_separator_black = 2131165239;
			
			public const int actionbar_separator_blue = 2131165247;
			
			public const int actionbar_separator_darkgray = 2131165231;
			
			public const int actionbar_separator_lightgray = 2131165223;
			
			public const int actionbar_title = 2131165202;
			
			public const int actionbar_title_alt = 2131165208;
			
			public const int actionbar_title_black = 2131165238;
			
			public const int actionbar_title_blue = 2131165246;
			
			public const int actionbar_title_darkgray = 2131165230;
			
			public const int actionbar_title_lightgray = 2131165222;
			
			public const int aviso = 2131165283;
			
			public const int black = 2131165252;
			
			public const int blue = 2131165255;
			
			public const int blue2 = 2131165269;
			
			public const int bottomactionbar_background_end = 2131165216;
			
			public const int bottomactionbar_background_item_pressed_end = 2131165217;
			
			public const int bottomactionbar_background_item_pressed_start = 2131165218;
			
			public const int bottomactionbar_background_start = 2131165215;
			
			public const int bottomactionbar_maincolor_black = 2131165240;
			
			public const int bottomactionbar_maincolor_blue = 2131165248;
			
			public const int bottomactionbar_maincolor_darkgray = 2131165232;
			
			public const int bottomactionbar_maincolor_lightgray = 2131165224;
			
			public const int bottomactionbar_pressedcolor_black = 2131165241;
			
			public const int bottomactionbar_pressedcolor_blue = 2131165249;
			
			public const int bottomactionbar_pressedcolor_darkgray = 2131165233;
			
			public const int bottomactionbar_pressedcolor_lightgray = 2131165225;
			
			public const int bottomactionbar_separator = 2131165213;
			
			public const int bottomactionbar_title = 2131165214;
			
			public const int common_action_bar_splitter = 2131165192;
			
			public const int common_google_signin_btn_text_dark = 2131165276;
			
			public const int common_google_signin_btn_text_dark_default = 2131165193;
			
			public const int common_google_signin_btn_text_dark_disabled = 2131165195;
			
			public const int common_google_signin_btn_text_dark_focused = 2131165196;
			
			public const int common_google_signin_btn_text_dark_pressed = 2131165194;
			
			public const int common_google_signin_btn_text_light = 2131165277;
			
			public const int common_google_signin_btn_text_light_default = 2131165197;
			
			public const int common_google_signin_btn_text_light_disabled = 2131165199;
			
			public const int common_google_signin_btn_text_light_focused = 2131165200;
			
			public const int common_google_signin_btn_text_light_pressed = 2131165198;
			
			public const int common_plus_signin_btn_text_dark = 2131165278;
			
			public const int common_plus_signin_btn_text_dark_default = 2131165184;
			
			public const int common_plus_signin_btn_text_dark_disabled = 2131165186;
			
			public const int common_plus_signin_btn_text_dark_focused = 2131165187;
			
			public const int common_plus_signin_btn_text_dark_pressed = 2131165185;
			
			public const int common_plus_signin_btn_text_light = 2131165279;
			
			public const int common_plus_signin_btn_text_light_default = 2131165188;
			
			public const int common_plus_signin_btn_text_light_disabled = 2131165190;
			
			public const int common_plus_signin_btn_text_light_focused = 2131165191;
			
			public const int common_plus_signin_btn_text_light_pressed = 2131165189;
			
			public const int corVerde = 2131165284;
			
			public const int corVermelho = 2131165285;
			
			public const int dark_blue = 2131165263;
			
			public const int dark_gray = 2131165267;
			
			public const int dark_green = 2131165264;
			
			public const int dark_red = 2131165265;
			
			public const int dark_yellow = 2131165266;
			
			public const int gold = 2131165261;
			
			public const int gray = 2131165260;
			
			public const int green = 2131165253;
			
			public const int grey = 2131165256;
			
			public const int grid_cel = 2131165274;
			
			public const int grid_legenda = 2131165275;
			
			public const int lbl_rotulo = 2131165273;
			
			public const int lbl_rotulo_pesquisa = 2131165272;
			
			public const int lime_green = 2131165262;
			
			public const int orange = 2131165268;
			
			public const int pager_black = 2131165242;
			
			public const int pager_blue = 2131165250;
			
			public const int pager_darkgray = 2131165234;
			
			public const int pager_lightgray = 2131165226;
			
			public const int red = 2131165254;
			
			public const int sucesso = 2131165286;
			
			public const int transparent = 2131165259;
			
			public const int txtBgColor = 2131165271;
			
			public const int txtColor = 2131165270;
			
			public const int verdeRemoanaTexto = 2131165287;
			
			public const int white = 2131165251;
			
			public const int yellow = 2131165257;
			
			static Color() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color() {
			}
		}
		
		public class Dimension {
			
			public const int actionbar_accentheight = 2131230720;
			
			public const int actionbar_height = 2131230721;
			
			public const int actionbar_home_item_width = 2131230725;
			
			public const int actionbar_item_height = 2131230722;
			
			public const int actionbar_item_height_over = 2131230726;
			
			public const int actionbar_item_height_overflow = 2131230723;
			
			public const int actionbar_item_width = 2131230724;
			
			public const int barraMargemInferior = 2131230729;
			
			public const int chkPaddingLeft = 2131230738;
			
			public const int chkTextSize = 2131230737;
			
			public const int cmdMargin = 2131230736;
			
			public const int cmdPadding = 2131230735;
			
			public const int cmdTextSize = 2131230734;
			
			public const int ddlHeight = 2131230742;
			
			public const int ddlPadding = 2131230743;
			
			public const int ddlTextSize = 2131230741;
			
			public const int frag_rf_doc_marginBottomAveriguaTpResp = 2131230744;
			
			public const int frag_rf_doc_minHeightObs = 2131230745;
			
			public const int frag_rf_lista_servicos_iconSize = 2131230747;
			
			public const int frag_rf_lista_servicos_linha_minHeight = 2131230746;
			
			public const int lblRotuloTextSize = 2131230730;
			
			public const int margemEsqDirLayout = 2131230728;
			
			public const int margemUltimoCampo = 2131230727;
			
			public const int optPaddingLeft = 2131230740;
			
			public const int optTextSize = 2131230739;
			
			public const int txtPadding = 2131230732;
			
			public const int txtTextSize = 2131230731;
			
			public const int txtTextSizeReduzido = 2131230733;
			
			public const int vConsultaDominio_linha_minHeight = 2131230748;
			
			public const int viewListaEnviaRFs_linha_minHeight = 2131230749;
			
			static Dimension() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Dimension() {
			}
		}
		
		public class Drawable {
			
			public const int actionbar_back_indicator = 2130837504;
			
			public const int actionbar_back_indicator_dark = 2130837505;
			
			public const int actionbar_background = 2130837506;
			
			public const int actionbar_background_alt = 2130837507;
			
			public const int actionbar_background_black = 2130837508;
			
			public const int actionbar_background_blue = 2130837509;
			
			public const int actionbar_background_darkgray = 2130837510;
			
			public const int actionbar_background_lightgray = 2130837511;
			
			public const int actionbar_btn = 2130837512;
			
			public const int actionbar_btn_alt = 2130837513;
			
			public const int actionbar_btn_black = 2130837514;
			
			public const int actionbar_btn_blue = 2130837515;
			
			public const int actionbar_btn_darkgray = 2130837516;
			
			public const int actionbar_btn_lightgray = 2130837517;
			
			public const int actionbar_btn_normal = 2130837518;
			
			public const int actionbar_btn_normal_alt = 2130837519;
			
			public const int actionbar_btn_pressed = 2130837520;
			
			public const int actionbar_btn_pressed_alt = 2130837521;
			
			public const int atualizar = 2130837691;
			
			public const int back = 2130837692;
			
			public const int back_white = 2130837693;
			
			public const int baseline_done_white_24dp = 2130837694;
			
			public const int bg_obtelio = 2130837522;
			
			public const int bg_obtelio_logo = 2130837523;
			
			public const int border = 2130837524;
			
			public const int bottomactionbar_background = 2130837525;
			
			public const int bottomactionbar_background_black = 2130837526;
			
			public const int bottomactionbar_background_blue = 2130837527;
			
			public const int bottomactionbar_background_darkgray = 2130837528;
			
			public const int bottomactionbar_background_lightgray = 2130837529;
			
			public const int bottomactionbar_btn = 2130837530;
			
			public const int bottomactionbar_btn_black = 2130837531;
			
			public const int bottomactionbar_btn_blue = 2130837532;
			
			public const int bottomactionbar_btn_darkgray = 2130837533;
			
			public const int bottomactionbar_btn_lightgray = 2130837534;
			
			public const int bottomactionbar_btn_normal = 2130837535;
			
			public const int bottomactionbar_btn_pressed = 2130837536;
			
			public const int btn_back = 2130837695;
			
			public const int btnArts = 2130837537;
			
			public const int btnArtsSync = 2130837538;
			
			public const int btnEmpresas = 2130837539;
			
			public const int btnEnviaRF = 2130837540;
			
			public const int btnProfissionais = 2130837541;
			
			public const int btnReletorio = 2130837542;
			
			public const int btnSair = 2130837543;
			
			public const int btnSobre = 2130837544;
			
			public const int cmd_enable = 2130837545;
			
			public const int cmd_enable2 = 2130837546;
			
			public const int cmd_enable4 = 2130837547;
			
			public const int cmd_pressed = 2130837548;
			
			public const int cmd_pressed2 = 2130837549;
			
			public const int cmd_pressed4 = 2130837550;
			
			public const int common_full_open_on_phone = 2130837551;
			
			public const int common_google_signin_btn_icon_dark = 2130837552;
			
			public const int common_google_signin_btn_icon_dark_disabled = 2130837553;
			
			public const int common_google_signin_btn_icon_dark_focused = 2130837554;
			
			public const int common_google_signin_btn_icon_dark_normal = 2130837555;
			
			public const int common_google_signin_btn_icon_dark_pressed = 2130837556;
			
			public const int common_google_signin_btn_icon_light = 2130837557;
			
			public const int common_google_signin_btn_icon_light_disabled = 2130837558;
			
			public const int common_google_signin_btn_icon_light_focused = 2130837559;
			
			public const int common_google_signin_btn_icon_light_normal = 2130837560;
			
			public const int common_google_signin_btn_icon_light_pressed = 2130837561;
			
			public const int common_google_signin_btn_text_dark = 2130837562;
			
			public const int common_google_signin_btn_text_dark_disabled = 2130837563;
			
			public const int common_google_signin_btn_text_dark_focused = 2130837564;
			
			public const int common_google_signin_btn_text_dark_normal = 2130837565;
			
			public const int common_google_signin_btn_text_dark_pressed = 2130837566;
			
			public const int common_google_signin_btn_text_light = 2130837567;
			
			public const int common_google_signin_btn_text_light_disabled = 2130837568;
			
			public const int common_google_signin_btn_text_light_focused = 2130837569;
			
			public const int common_google_signin_btn_text_light_normal = 2130837570;
			
			public const int common_google_signin_btn_text_light_pressed = 2130837571;
			
			public const int common_ic_googleplayservices = 2130837572;
			
			public const int common_plus_signin_btn_icon_dark = 2130837573;
			
			public const int common_plus_signin_btn_icon_dark_disabled = 2130837574;
			
			public const int common_plus_signin_btn_icon_dark_focused = 2130837575;
			
			public const int common_plus_signin_btn_icon_dark_normal = 2130837576;
			
			public const int common_plus_signin_btn_icon_dark_pressed = 2130837577;
			
			public const int common_plus_signin_btn_icon_light = 2130837578;
			
			public const int common_plus_signin_btn_icon_light_disabled = 2130837579;
			
			public const int common_plus_signin_btn_icon_light_focused = 2130837580;
			
			public const int common_plus_signin_btn_icon_light_normal = 2130837581;
			
			public const int common_plus_signin_btn_icon_light_pressed = 2130837582;
			
			public const int common_plus_signin_btn_text_dark = 2130837583;
			
			public const int common_plus_signin_btn_text_dark_disabled = 2130837584;
			
			public const int common_plus_signin_btn_text_dark_focused = 2130837585;
			
			public const int common_plus_signin_btn_text_dark_normal = 2130837586;
			
			public const int common_plus_signin_btn_text_dark_pressed = 2130837587;
			
			public const int common_plus_signin_btn_text_light = 2130837588;
			
			public const int common_plus_signin_btn_text_light_disabled = 2130837589;
			
			public const int common_plus_signin_btn_text_light_focused = 2130837590;
			
			public const int common_plus_signin_btn_text_light_normal = 2130837591;
			
			public const int common_plus_signin_btn_text_light_pressed = 2130837592;
			
			public const int configuracoes = 2130837696;
			
			public const int done = 2130837697;
			
			public const int dropdown_btn_holo_dark = 2130837593;
			
			public const int dropdown_btn_holo_light = 2130837594;
			
			public const int dropdown_disabled_holo_dark = 2130837595;
			
			public const int dropdown_disabled_holo_light = 2130837596;
			
			public const int dropdown_focused_holo_dark = 2130837597;
			
			public const int dropdown_focused_holo_light = 2130837598;
			
			public const int dropdown_normal_holo_dark = 2130837599;
			
			public const int dropdown_normal_holo_light = 2130837600;
			
			public const int dropdown_pressed_holo_dark = 2130837601;
			
			public const int dropdown_pressed_holo_light = 2130837602;
			
			public const int enviar = 2130837603;
			
			public const int Etapas = 2130837604;
			
			public const int fundo_actionbar = 2130837605;
			
			public const int ic_action_back = 2130837698;
			
			public const int ic_action_edit = 2130837699;
			
			public const int ic_action_information = 2130837700;
			
			public const int ic_action_overflow = 2130837606;
			
			public const int ic_action_overflow_dark = 2130837607;
			
			public const int ic_add = 2130837701;
			
			public const int ic_home = 2130837702;
			
			public const int ic_refresh_white_24dp = 2130837703;
			
			public const int ico_home = 2130837704;
			
			public const int icon_atualizacao_icon = 2130837705;
			
			public const int icon_documentos = 2130837706;
			
			public const int icon_rf_topo = 2130837707;
			
			public const int icone_arrow_back = 2130837708;
			
			public const int IconeBarraSuperiorSeta = 2130837709;
			
			public const int IconePlusCircle = 2130837710;
			
			public const int img_add = 2130837608;
			
			public const int img_anexo = 2130837609;
			
			public const int img_art = 2130837610;
			
			public const int img_calendar = 2130837611;
			
			public const int img_check = 2130837612;
			
			public const int img_chk_disabled = 2130837613;
			
			public const int img_chk_off = 2130837614;
			
			public const int img_chk_off_disabled = 2130837615;
			
			public const int img_chk_on = 2130837616;
			
			public const int img_chk_on_disabled = 2130837617;
			
			public const int img_cmd_disable = 2130837618;
			
			public const int img_cmd_enable = 2130837619;
			
			public const int img_cmd_focused = 2130837620;
			
			public const int img_cmd_pressed = 2130837621;
			
			public const int img_concluir = 2130837622;
			
			public const int img_config = 2130837623;
			
			public const int img_copy = 2130837624;
			
			public const int img_obtelio_icon = 2130837625;
			
			public const int img_obtelio_icon_toolbar = 2130837626;
			
			public const int img_obtelio_logo = 2130837627;
			
			public const int img_ddl_disable = 2130837628;
			
			public const int img_ddl_enable = 2130837629;
			
			public const int img_ddl_pressed = 2130837630;
			
			public const int img_delete = 2130837631;
			
			public const int img_diligencia = 2130837632;
			
			public const int img_dlgmov = 2130837633;
			
			public const int img_doc = 2130837634;
			
			public const int img_empresa = 2130837635;
			
			public const int img_enviar_rf = 2130837636;
			
			public const int img_enviar_rf_min = 2130837637;
			
			public const int img_exclamation = 2130837638;
			
			public const int img_foto = 2130837639;
			
			public const int img_galeria = 2130837640;
			
			public const int img_gps = 2130837641;
			
			public const int img_importado = 2130837642;
			
			public const int img_info = 2130837643;
			
			public const int img_irr = 2130837644;
			
			public const int img_leigo = 2130837645;
			
			public const int img_limpa = 2130837646;
			
			public const int img_offline = 2130837647;
			
			public const int img_online = 2130837648;
			
			public const int img_opt_off = 2130837649;
			
			public const int img_opt_on = 2130837650;
			
			public const int img_options = 2130837651;
			
			public const int img_precisaogps = 2130837652;
			
			public const int img_profissional = 2130837653;
			
			public const int img_refresh = 2130837654;
			
			public const int img_rf = 2130837655;
			
			public const int img_rf_filtro = 2130837656;
			
			public const int img_rf_lista = 2130837657;
			
			public const int img_rf_min = 2130837658;
			
			public const int img_rf_view = 2130837659;
			
			public const int img_roteiro = 2130837660;
			
			public const int img_save = 2130837661;
			
			public const int img_search = 2130837662;
			
			public const int img_search_min = 2130837663;
			
			public const int img_seta_direita = 2130837664;
			
			public const int img_sort_asc = 2130837665;
			
			public const int img_sort_desc = 2130837666;
			
			public const int img_tabfisc_obtelio = 2130837667;
			
			public const int img_tipo_obra = 2130837668;
			
			public const int img_tipo_servico = 2130837669;
			
			public const int img_txt_disable = 2130837670;
			
			public const int img_txt_enable = 2130837671;
			
			public const int img_txt_enable_focus = 2130837672;
			
			public const int img_update = 2130837673;
			
			public const int img_upload = 2130837674;
			
			public const int img_upload_mov = 2130837675;
			
			public const int img_upload_mov2 = 2130837676;
			
			public const int Logo = 2130837711;
			
			public const int mais = 2130837712;
			
			public const int novo = 2130837677;
			
			public const int save = 2130837713;
			
			public const int seta_para_baixo_32x32 = 2130837714;
			
			public const int seta_para_cima_32x32 = 2130837715;
			
			public const int shape_toaster = 2130837678;
			
			public const int state_chk = 2130837679;
			
			public const int state_cmd = 2130837680;
			
			public const int state_cmd2 = 2130837681;
			
			public const int state_cmd3 = 2130837682;
			
			public const int state_cmd4 = 2130837683;
			
			public const int state_ddl = 2130837684;
			
			public const int state_gridview = 2130837685;
			
			public const int state_opt = 2130837686;
			
			public const int state_tab = 2130837687;
			
			public const int state_txt = 2130837688;
			
			public const int state_txt_com_shape = 2130837689;
			
			public const int toaster = 2130837716;
			
			public const int transparenttransp = 2130837717;
			
			public const int voltar = 2130837690;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public class Id {
			
			public const int ART_Import_LegacyBar = 2131493387;
			
			public const int LabelStatus = 2131493388;
			
			public const int LegacyBar = 2131493389;
			
			public const int LegacyBarMovimento = 2131493390;
			
			public const int LinearLayoutAtualizacao = 2131492944;
			
			public const int LinearLayoutInclusao = 2131492942;
			
			public const int LinearLayoutRestaurar = 2131493100;
			
			public const int ProgressCircle = 2131493319;
			
			public const int RfRiv_btnPesquisar = 2131493391;
			
			public const int RfRiv_lstRivs = 2131493392;
			
			public const int RfRiv_tbIncluidas = 2131493393;
			
			public const int RfRiv_tbPlacas = 2131493394;
			
			public const int RfRiv_tbRIVs = 2131493395;
			
			public const int RfRiv_tbRiv = 2131493396;
			
			public const int RfRiv_txtART = 2131493397;
			
			public const int RfRiv_txtPlacaLetras = 2131493398;
			
			public const int RfRiv_txtPlacaNumeros = 2131493399;
			
			public const int Text = 2131493331;
			
			public const int actionBar = 2131493400;
			
			public const int actionbar = 2131493077;
			
			public const int actionbar_actions = 2131492884;
			
			public const int actionbar_home = 2131492879;
			
			public const int actionbar_home_bg = 2131492881;
			
			public const int actionbar_home_btn = 2131492882;
			
			public const int actionbar_home_is_back = 2131492883;
			
			public const int actionbar_home_logo = 2131492880;
			
			public const int actionbar_item = 2131492889;
			
			public const int actionbar_progress = 2131492886;
			
			public const int actionbar_spinner = 2131492888;
			
			public const int actionbar_title = 2131492887;
			
			public const int actionbar_title_layout = 2131492885;
			
			public const int adjust_height = 2131492864;
			
			public const int adjust_width = 2131492865;
			
			public const int auto = 2131492870;
			
			public const int barPadrao = 2131493401;
			
			public const int btObracaopesquisaCidade = 2131493402;
			
			public const int btPropPesquisaCidade = 2131493403;
			
			public const int btnAnoMais = 2131492951;
			
			public const int btnAnoMenos = 2131492957;
			
			public const int btnCancelar = 2131493404;
			
			public const int btnConcluir = 2131493213;
			
			public const int btnConfirmar = 2131492958;
			
			public const int btnDiaMais = 2131492949;
			
			public const int btnDiaMenos = 2131492955;
			
			public const int btnGerarRFs = 2131493214;
			
			public const int btnIrPara = 2131493039;
			
			public const int btnMesMais = 2131492950;
			
			public const int btnMesMenos = 2131492956;
			
			public const int btnPesquisarART = 2131493405;
			
			public const int btnPesquisarARTs = 2131493102;
			
			public const int cabecalho = 2131493406;
			
			public const int calendario1 = 2131492947;
			
			public const int calendarioLayout = 2131493407;
			
			public const int chkARTSec = 2131493355;
			
			public const int chkARTs = 2131493090;
			
			public const int chkAprovacaoMun = 2131493192;
			
			public const int chkArtSecundaria = 2131493408;
			
			public const int chkAtuacaoAgronomia = 2131493198;
			
			public const int chkAtuacaoCivil = 2131493197;
			
			public const int chkAtuacaoEletrica = 2131493200;
			
			public const int chkAtuacaoFlorestal = 2131493199;
			
			public const int chkAtuacaoGeologia = 2131493201;
			
			public const int chkAtuacaoIndustrial = 2131493203;
			
			public const int chkAtuacaoQuimica = 2131493204;
			
			public const int chkAtuacaoSeguranca = 2131493202;
			
			public const int chkAux = 2131493094;
			
			public const int chkCepRS = 2131492977;
			
			public const int chkCepSC = 2131492978;
			
			public const int chkCidadesGerar = 2131493096;
			
			public const int chkCidadesZerar = 2131493095;
			
			public const int chkDil = 2131493098;
			
			public const int chkEmpresa = 2131493093;
			
			public const int chkEmpresaComRegistro = 2131492975;
			
			public const int chkEstados = 2131493215;
			
			public const int chkFiscais = 2131492973;
			
			public const int chkLogs = 2131493097;
			
			public const int chkNumeracoes = 2131493092;
			
			public const int chkPlacaNaObra = 2131493161;
			
			public const int chkPlacaObra = 2131493196;
			
			public const int chkProf = 2131493409;
			
			public const int chkProfissionais = 2131492974;
			
			public const int chkProjetoNaObra = 2131493160;
			
			public const int chkRF = 2131493371;
			
			public const int chkRFs = 2131493091;
			
			public const int chkRIVs = 2131493089;
			
			public const int chkRf = 2131493410;
			
			public const int chkServico = 2131493370;
			
			public const int chkTipoObraServ = 2131492976;
			
			public const int chxCampo1 = 2131493411;
			
			public const int chxCampo2 = 2131493412;
			
			public const int chxCampo3 = 2131493413;
			
			public const int chxCampo4 = 2131493414;
			
			public const int chxCampoChecked = 2131493415;
			
			public const int cmdAtualizar = 2131492945;
			
			public const int cmdAutenticar = 2131492970;
			
			public const int cmdBaixar = 2131492941;
			
			public const int cmdBaixarNumeracao = 2131492984;
			
			public const int cmdCancelar = 2131492959;
			
			public const int cmdConfirma = 2131493207;
			
			public const int cmdConsultaEmp = 2131493081;
			
			public const int cmdConsultaProf = 2131493080;
			
			public const int cmdDLGs = 2131493416;
			
			public const int cmdDiligencias = 2131493085;
			
			public const int cmdDlgAddMov = 2131493417;
			
			public const int cmdDlgMov = 2131493040;
			
			public const int cmdEnviarRFs = 2131493084;
			
			public const int cmdFoto = 2131493041;
			
			public const int cmdGps = 2131493011;
			
			public const int cmdImportar = 2131493070;
			
			public const int cmdIncluir = 2131492943;
			
			public const int cmdLimpDB = 2131493418;
			
			public const int cmdLimpar = 2131493099;
			
			public const int cmdLimparDB = 2131493000;
			
			public const int cmdListaRFs = 2131493079;
			
			public const int cmdPesquisaARTs = 2131493082;
			
			public const int cmdPesquisar = 2131493068;
			
			public const int cmdPesquisarART = 2131492918;
			
			public const int cmdRestaurar = 2131493101;
			
			public const int cmdSair = 2131493087;
			
			public const int cmdSincronizaARTs = 2131493083;
			
			public const int cmdSincronizar = 2131492979;
			
			public const int cmdSobre = 2131493086;
			
			public const int cmdSync = 2131493419;
			
			public const int cmdVerificaVersao = 2131492996;
			
			public const int content_box = 2131493420;
			
			public const int custom = 2131492873;
			
			public const int customTabLayout = 2131493326;
			
			public const int dark = 2131492871;
			
			public const int ddlAcaoEspecial = 2131493220;
			
			public const int ddlArquitetonico = 2131493187;
			
			public const int ddlCamara = 2131493159;
			
			public const int ddlEstrutural = 2131493188;
			
			public const int ddlEvento = 2131493016;
			
			public const int ddlFiscais = 2131492965;
			
			public const int ddlFundacao = 2131493186;
			
			public const int ddlInstEle = 2131493189;
			
			public const int ddlInstHid = 2131493190;
			
			public const int ddlResultado = 2131493205;
			
			public const int ddlSituacaoDLG = 2131493071;
			
			public const int ddlSituacaoRF = 2131493075;
			
			public const int ddlTipoEmp = 2131493206;
			
			public const int ddlUf = 2131493155;
			
			public const int enviaRFs_listViewErro = 2131493421;
			
			public const int enviaRFs_listViewRF = 2131493422;
			
			public const int grdFotos = 2131493067;
			
			public const int hScrollARTsData = 2131492924;
			
			public const int holo_black = 2131492874;
			
			public const int holo_blue = 2131492875;
			
			public const int holo_gray = 2131492876;
			
			public const int holo_light = 2131492877;
			
			public const int horizontalScrollView = 2131493423;
			
			public const int icon_only = 2131492867;
			
			public const int imageView = 2131493424;
			
			public const int imgAprovacaoData = 2131493194;
			
			public const int imgCopiarEnderecoProprietario = 2131493239;
			
			public const int imgDataFim = 2131492903;
			
			public const int imgDataInicio = 2131492901;
			
			public const int imgDataVisita = 2131493219;
			
			public const int imgDatas = 2131492905;
			
			public const int imgDelete = 2131493314;
			
			public const int imgExclamation = 2131493323;
			
			public const int imgFoto = 2131493351;
			
			public const int imgGps = 2131493211;
			
			public const int imgImportarCep1 = 2131493249;
			
			public const int imgImportarCep2 = 2131493229;
			
			public const int imgInfo = 2131493324;
			
			public const int imgLogoOBTELIO = 2131493316;
			
			public const int imgLogoTabFisc = 2131493318;
			
			public const int imgPesquisaCidadeObra = 2131493252;
			
			public const int imgPesquisaCidadeProp = 2131493231;
			
			public const int imgPesquisaConstatacao1 = 2131493309;
			
			public const int imgPesquisaConstatacao2 = 2131493310;
			
			public const int imgPesquisaInfringencia1 = 2131493294;
			
			public const int imgPesquisaInfringencia2 = 2131493297;
			
			public const int imgPesquisaInfringencia3 = 2131493300;
			
			public const int imgPesquisaInfringencia4 = 2131493303;
			
			public const int imgPesquisaInfringencia5 = 2131493306;
			
			public const int imgPrecisaoGPS = 2131493378;
			
			public const int imgStatusEnvio = 2131493375;
			
			public const int imgTipoArrolado = 2131493381;
			
			public const int ivIntegridadeRFTablet = 2131493425;
			
			public const int layoutARTPrinc = 2131493426;
			
			public const int layoutARTsSecundarias = 2131492899;
			
			public const int layoutArtPrinc = 2131492892;
			
			public const int layoutMain = 2131492891;
			
			public const int layoutMsg = 2131493322;
			
			public const int layoutSecundario = 2131492898;
			
			public const int layoutTableARTsSecundarias = 2131493427;
			
			public const int layoutToaster = 2131493321;
			
			public const int lb_consulta = 2131493428;
			
			public const int lblAtividades = 2131492940;
			
			public const int lblBairro = 2131493330;
			
			public const int lblBairroObra = 2131492936;
			
			public const int lblCEPObra = 2131492937;
			
			public const int lblCep = 2131493327;
			
			public const int lblCidade = 2131493329;
			
			public const int lblCidadeObra = 2131492938;
			
			public const int lblContratante = 2131492931;
			
			public const int lblCpfCnpj = 2131492933;
			
			public const int lblDataFim = 2131492928;
			
			public const int lblDataInicio = 2131492927;
			
			public const int lblDataPagamento = 2131493359;
			
			public const int lblDataRegistro = 2131492926;
			
			public const int lblDescricaoART = 2131493153;
			
			public const int lblDimensao = 2131492939;
			
			public const int lblDocumento = 2131493362;
			
			public const int lblEmpresa = 2131492930;
			
			public const int lblEndereco = 2131493069;
			
			public const int lblEnderecoObra = 2131492934;
			
			public const int lblExecutanteStatus = 2131493245;
			
			public const int lblExecutanteStatus2 = 2131493262;
			
			public const int lblExecutanteStatus3 = 2131493270;
			
			public const int lblExecutanteStatus4 = 2131493276;
			
			public const int lblExecutanteStatus5 = 2131493284;
			
			public const int lblFiscal = 2131492964;
			
			public const int lblGPS = 2131493212;
			
			public const int lblInfo = 2131493002;
			
			public const int lblInfoFotos = 2131493429;
			
			public const int lblLagFoto = 2131493430;
			
			public const int lblLenObsRF = 2131493313;
			
			public const int lblLogradouro = 2131493328;
			
			public const int lblLote = 2131493368;
			
			public const int lblNomeProf = 2131492914;
			
			public const int lblNumDLG = 2131493431;
			
			public const int lblNumDlg = 2131493008;
			
			public const int lblNumObra = 2131493432;
			
			public const int lblNumRF = 2131493217;
			
			public const int lblNumeroART = 2131493356;
			
			public const int lblNumeroObra = 2131492935;
			
			public const int lblObracaoStatus = 2131493433;
			
			public const int lblObservacoes = 2131493365;
			
			public const int lblProcessoAcoes = 2131493358;
			
			public const int lblProcessos = 2131493360;
			
			public const int lblProfissional = 2131492929;
			
			public const int lblProprietario = 2131492932;
			
			public const int lblQuadra = 2131493367;
			
			public const int lblRazaoSocialEmp = 2131492916;
			
			public const int lblSenha = 2131492966;
			
			public const int lblServicos = 2131493364;
			
			public const int lblSituacao = 2131493434;
			
			public const int lblSituacaoEmp = 2131492917;
			
			public const int lblSituacaoObra = 2131493357;
			
			public const int lblStatus = 2131492989;
			
			public const int lblStatusDB = 2131492995;
			
			public const int lblTipoArrolado = 2131493154;
			
			public const int lblTipoDeART = 2131493369;
			
			public const int lblTipoDeObra = 2131493363;
			
			public const int lblTipoServico = 2131493152;
			
			public const int lblUltimaAtualizacao = 2131492919;
			
			public const int lblUnidadeMedida = 2131493366;
			
			public const int lblVersao = 2131493320;
			
			public const int lblWarningGps = 2131493435;
			
			public const int lblmsg = 2131493005;
			
			public const int legacyBar = 2131493436;
			
			public const int legacyBar1 = 2131493437;
			
			public const int legacyBarLayoutHeaderFrameLayoutBarLayout = 2131493438;
			
			public const int light = 2131492872;
			
			public const int linearLayout1 = 2131493076;
			
			public const int linearLayout2 = 2131492961;
			
			public const int linearLayout3 = 2131493078;
			
			public const int llDialog = 2131493439;
			
			public const int lsArtResult = 2131493440;
			
			public const int lstARTs = 2131492922;
			
			public const int lstDLGs = 2131493072;
			
			public const int lstDlgMov = 2131493007;
			
			public const int lstEmps = 2131493208;
			
			public const int lstErros = 2131493074;
			
			public const int lstLog = 2131492946;
			
			public const int lstRFs = 2131493073;
			
			public const int lstRIVs = 2131493292;
			
			public const int lstResultado = 2131493003;
			
			public const int lstServicos = 2131493506;
			
			public const int mainLayout = 2131492920;
			
			public const int menu_sort_art_asc = 2131493385;
			
			public const int menu_sort_art_desc = 2131493386;
			
			public const int mnuAtivaSetaParaBaixo = 2131493441;
			
			public const int mnuAtivaSetaParaCima = 2131493442;
			
			public const int none = 2131492866;
			
			public const int optAutor = 2131493163;
			
			public const int optCpfExe_2 = 2131493258;
			
			public const int optCpfExe_3 = 2131493266;
			
			public const int optCpfExe_4 = 2131493272;
			
			public const int optCpfExe_5 = 2131493280;
			
			public const int optCpjExe_2 = 2131493259;
			
			public const int optCpjExe_3 = 2131493267;
			
			public const int optCpjExe_4 = 2131493273;
			
			public const int optCpjExe_5 = 2131493281;
			
			public const int optExecutor = 2131493164;
			
			public const int optGroupTipoPessoaObra = 2131493240;
			
			public const int optGroupTipoPessoaProp = 2131493109;
			
			public const int optNaoBeneficiamento = 2131493116;
			
			public const int optNaoClassificacao = 2131493122;
			
			public const int optNaoOrganico = 2131493128;
			
			public const int optNaoSecagem = 2131493110;
			
			public const int optPFObra = 2131493241;
			
			public const int optPFProp = 2131493223;
			
			public const int optPJObra = 2131493242;
			
			public const int optPJProp = 2131493224;
			
			public const int optSimBeneficiamento = 2131493117;
			
			public const int optSimClassificacao = 2131493123;
			
			public const int optSimOrganico = 2131493129;
			
			public const int optSimSecagem = 2131493111;
			
			public const int optTipoResp = 2131493162;
			
			public const int overflow_spinner = 2131493088;
			
			public const int pager = 2131493004;
			
			public const int root = 2131493443;
			
			public const int rowconstatacao = 2131493444;
			
			public const int rowinfringencia = 2131493445;
			
			public const int rowinfringencia2 = 2131493446;
			
			public const int rowinfringencia3 = 2131493447;
			
			public const int rowinfringencia4 = 2131493448;
			
			public const int rowinfringencia5 = 2131493449;
			
			public const int screen = 2131492878;
			
			public const int standard = 2131492868;
			
			public const int tableArmazenagem = 2131493209;
			
			public const int tableLayout = 2131492925;
			
			public const int tableLayout1 = 2131492968;
			
			public const int tableLayout10 = 2131492982;
			
			public const int tableLayout11 = 2131493221;
			
			public const int tableLayout12 = 2131493227;
			
			public const int tableLayout13 = 2131493006;
			
			public const int tableLayout14 = 2131493022;
			
			public const int tableLayout28 = 2131493030;
			
			public const int tableLayout3 = 2131493060;
			
			public const int tableLayout33 = 2131493052;
			
			public const int tableLayout5 = 2131492987;
			
			public const int tableLayout8 = 2131493009;
			
			public const int tableLayout83 = 2131493264;
			
			public const int tableLayout85 = 2131493278;
			
			public const int tableLayout9 = 2131492998;
			
			public const int tableRow1 = 2131492969;
			
			public const int tableRow10 = 2131492983;
			
			public const int tableRow11 = 2131493042;
			
			public const int tableRow12 = 2131493222;
			
			public const int tableRow13 = 2131493017;
			
			public const int tableRow14 = 2131493020;
			
			public const int tableRow2 = 2131493317;
			
			public const int tableRow29 = 2131493031;
			
			public const int tableRow3 = 2131493061;
			
			public const int tableRow33 = 2131493053;
			
			public const int tableRow34 = 2131493062;
			
			public const int tableRow4 = 2131493055;
			
			public const int tableRow59 = 2131493036;
			
			public const int tableRow6 = 2131492988;
			
			public const int tableRow7 = 2131492991;
			
			public const int tableRow9 = 2131492999;
			
			public const int tableRow93 = 2131493265;
			
			public const int tableRow95 = 2131493279;
			
			public const int tableRowCidadeObra = 2131493251;
			
			public const int tableRowCidadeProp = 2131493230;
			
			public const int tableRowConstatacao = 2131493308;
			
			public const int tableRowInfringencia = 2131493293;
			
			public const int tableRowInfringencia2 = 2131493296;
			
			public const int tableRowInfringencia3 = 2131493299;
			
			public const int tableRowInfringencia4 = 2131493302;
			
			public const int tableRowInfringencia5 = 2131493305;
			
			public const int tableRowLimpa = 2131493312;
			
			public const int tableVeicular = 2131493210;
			
			public const int tabs_pager_RF = 2131493450;
			
			public const int tbIncluidas = 2131493288;
			
			public const int tbPlacas = 2131493289;
			
			public const int tbRIVs = 2131493291;
			
			public const int tbRivs = 2131493290;
			
			public const int tblEmp = 2131493156;
			
			public const int tblEmpreendimento = 2131493167;
			
			public const int tblLeigo = 2131493157;
			
			public const int tblProf = 2131492912;
			
			public const int textView1 = 2131492962;
			
			public const int textView15 = 2131493046;
			
			public const int textView16 = 2131493034;
			
			public const int textView18 = 2131493035;
			
			public const int textView2 = 2131492971;
			
			public const int textView22 = 2131493015;
			
			public const int textView23 = 2131493043;
			
			public const int textView24 = 2131493226;
			
			public const int textView25 = 2131493048;
			
			public const int textView26 = 2131493050;
			
			public const int textView27 = 2131493250;
			
			public const int textView28 = 2131493027;
			
			public const int textView3 = 2131493247;
			
			public const int textView32 = 2131493234;
			
			public const int textView33 = 2131493235;
			
			public const int textView34 = 2131493065;
			
			public const int textView35 = 2131493054;
			
			public const int textView36 = 2131493032;
			
			public const int textView4 = 2131493254;
			
			public const int textView46 = 2131493038;
			
			public const int textView5 = 2131493232;
			
			public const int textView6 = 2131492980;
			
			public const int textView66 = 2131493033;
			
			public const int textView7 = 2131492985;
			
			public const int textView8 = 2131492993;
			
			public const int textViewARTsSelecionadas = 2131492895;
			
			public const int tglStatus3g = 2131492990;
			
			public const int tglStatusWiFi = 2131492992;
			
			public const int toolbar = 2131492890;
			
			public const int tvGps = 2131493451;
			
			public const int tvIndicacaoFiscal = 2131493452;
			
			public const int tvLugarRFTablet = 2131493453;
			
			public const int tvNumeroProcesso = 2131493454;
			
			public const int tvProprietario = 2131493455;
			
			public const int tvQtdInfracoesARTRFTablet = 2131493456;
			
			public const int tvQtdeAnexos = 2131493457;
			
			public const int tvRIVDate = 2131493458;
			
			public const int tvRIVPlaca = 2131493459;
			
			public const int tvRIVTalonario = 2131493460;
			
			public const int tvRivArt = 2131493461;
			
			public const int tvRivCarteira = 2131493462;
			
			public const int txtART = 2131493103;
			
			public const int txtARTBeneficiamento = 2131493118;
			
			public const int txtARTBeneficiamentoStatus = 2131493119;
			
			public const int txtARTClassificacao = 2131493124;
			
			public const int txtARTClassificacaoStatus = 2131493125;
			
			public const int txtARTExist = 2131493463;
			
			public const int txtARTOrganico = 2131493130;
			
			public const int txtARTPPCI = 2131493143;
			
			public const int txtARTPPRA = 2131493146;
			
			public const int txtARTPrimaria = 2131492921;
			
			public const int txtARTProcDest = 2131493383;
			
			public const int txtARTSPDA = 2131493149;
			
			public const int txtARTSecagem = 2131493112;
			
			public const int txtARTSecagemStatus = 2131493113;
			
			public const int txtARTsSecundarias = 2131492923;
			
			public const int txtAgrotoxicos = 2131493139;
			
			public const int txtAmbiental = 2131493138;
			
			public const int txtAmpliacaoArea = 2131493178;
			
			public const int txtAmpliacaoPav = 2131493179;
			
			public const int txtAno = 2131492954;
			
			public const int txtAprovacaoData = 2131493193;
			
			public const int txtAprovacaoNum = 2131493195;
			
			public const int txtAreaAtuacao = 2131493066;
			
			public const int txtAtividade = 2131493372;
			
			public const int txtAutoCompleteCidade = 2131492911;
			
			public const int txtAviacao = 2131493141;
			
			public const int txtBairro = 2131492910;
			
			public const int txtBairroCidade = 2131493341;
			
			public const int txtBairroObra = 2131493257;
			
			public const int txtBairroProp = 2131493058;
			
			public const int txtBalanca = 2131493135;
			
			public const int txtCNPJ = 2131493338;
			
			public const int txtCPF = 2131493464;
			
			public const int txtCaldeira = 2131493134;
			
			public const int txtCapacidadeArmazem = 2131493108;
			
			public const int txtCapacidadeSilo = 2131493107;
			
			public const int txtCarteira = 2131493345;
			
			public const int txtCep = 2131493047;
			
			public const int txtCepObra = 2131493248;
			
			public const int txtCepProp = 2131493228;
			
			public const int txtCidade = 2131493349;
			
			public const int txtCidadeObra = 2131493253;
			
			public const int txtCidadeProp = 2131493049;
			
			public const int txtCnpj = 2131493465;
			
			public const int txtCodigo = 2131493466;
			
			public const int txtComplementoObra = 2131493256;
			
			public const int txtComplementoProp = 2131493057;
			
			public const int txtConstatacaoRF = 2131493311;
			
			public const int txtContratante = 2131492907;
			
			public const int txtContrato = 2131493170;
			
			public const int txtContratoDataFim = 2131493172;
			
			public const int txtContratoDataInicio = 2131493171;
			
			public const int txtCpf = 2131493347;
			
			public const int txtCpfCnpjObra = 2131493243;
			
			public const int txtCpfCnpjProp = 2131493225;
			
			public const int txtCriterio = 2131493001;
			
			public const int txtData = 2131492960;
			
			public const int txtData1 = 2131492900;
			
			public const int txtDataExt = 2131492948;
			
			public const int txtDataFim = 2131492904;
			
			public const int txtDataInicio = 2131492902;
			
			public const int txtDataRegistro = 2131493344;
			
			public const int txtDataSituacao = 2131493343;
			
			public const int txtDataSolicita = 2131493029;
			
			public const int txtDataVencVisto = 2131493342;
			
			public const int txtDataVisita = 2131493218;
			
			public const int txtDemolicaoArea = 2131493182;
			
			public const int txtDemolicaoPav = 2131493183;
			
			public const int txtDescricao = 2131493333;
			
			public const int txtDescricao2 = 2131493354;
			
			public const int txtDesratizacao = 2131493137;
			
			public const int txtDia = 2131492952;
			
			public const int txtDiligencia = 2131493037;
			
			public const int txtDimensoes = 2131493165;
			
			public const int txtEdificacaoArea = 2131493176;
			
			public const int txtEdificacaoPav = 2131493177;
			
			public const int txtEmpreendedorReg = 2131493467;
			
			public const int txtEndereco = 2131493340;
			
			public const int txtEnderecoObra = 2131492908;
			
			public const int txtEtapaOutro = 2131493191;
			
			public const int txtExecutanteObra = 2131493246;
			
			public const int txtFuncao = 2131493468;
			
			public const int txtId = 2131493332;
			
			public const int txtIdentificador = 2131493064;
			
			public const int txtinf1 = 2131493507;
			
			public const int txtinf2 = 2131493508;
			
			public const int txtinf3 = 2131493509;
			
			public const int txtinf4 = 2131493510;
			
			public const int txtinf5 = 2131493511;
			
			public const int txtinf6 = 2131493512;
			
			public const int txtinf7 = 2131493513;
			
			public const int txtinf8 = 2131493514;
			
			public const int txtinf9 = 2131493515;
			
			public const int txtinf10 = 2131493516;
			
			public const int txtinf11 = 2131493517;
			
			public const int txtinf12 = 2131493518;
			
			public const int txtinf13 = 2131493519;
			
			public const int txtinf14 = 2131493520;
			
			public const int txtinf15 = 2131493521;
			
			public const int txtinf16 = 2131493522;
			
			public const int txtinf17 = 2131493523;
			
			public const int txtinf18 = 2131493524;
			
			public const int txtinf19 = 2131493525;
			
			public const int txtinf20 = 2131493526;
			
			public const int txtinf21 = 2131493527;
			
			public const int txtInfo1 = 2131493469;
			
			public const int txtInfo2 = 2131493470;
			
			public const int txtInfo3 = 2131493471;
			
			public const int txtInfoExtra = 2131493472;
			
			public const int txtInformante = 2131493236;
			
			public const int txtInfringencia1 = 2131493295;
			
			public const int txtInfringencia2 = 2131493298;
			
			public const int txtInfringencia3 = 2131493301;
			
			public const int txtInfringencia4 = 2131493304;
			
			public const int txtInfringencia5 = 2131493307;
			
			public const int txtInteressado = 2131493045;
			
			public const int txtLatitude = 2131493012;
			
			public const int txtLblPrt = 2131493023;
			
			public const int txtLblRelNro = 2131493018;
			
			public const int txtLblSup = 2131493019;
			
			public const int txtLblTrdp = 2131493024;
			
			public const int txtLegenda = 2131493352;
			
			public const int txtLetra = 2131493473;
			
			public const int txtListareferenciaitem = 2131493474;
			
			public const int txtLog = 2131493475;
			
			public const int txtLogradouro = 2131493476;
			
			public const int txtLongitude = 2131493013;
			
			public const int txtMeioFisico = 2131493063;
			
			public const int txtMes = 2131492953;
			
			public const int txtMsg = 2131493325;
			
			public const int txtNF = 2131493168;
			
			public const int txtNFData = 2131493169;
			
			public const int txtNatureza = 2131493477;
			
			public const int txtNf = 2131493478;
			
			public const int txtNome = 2131493346;
			
			public const int txtNomeFantasia = 2131493337;
			
			public const int txtNomeLeigo = 2131493158;
			
			public const int txtNotaFiscal = 2131493140;
			
			public const int txtNumART = 2131492893;
			
			public const int txtNumARTs = 2131493377;
			
			public const int txtNumFotos = 2131493376;
			
			public const int txtNumSequencia = 2131493479;
			
			public const int txtNumeroART = 2131492906;
			
			public const int txtNumeroCarteira = 2131492913;
			
			public const int txtNumeroFoto = 2131493353;
			
			public const int txtNumeroObra = 2131492909;
			
			public const int txtNumeroProp = 2131493056;
			
			public const int txtNumeroSequencia = 2131493480;
			
			public const int txtObracaoBairro = 2131493481;
			
			public const int txtObracaoCEP = 2131493482;
			
			public const int txtObracaoCidade = 2131493483;
			
			public const int txtObracaoCompl = 2131493484;
			
			public const int txtObracaoNome = 2131493485;
			
			public const int txtObracaoNro = 2131493486;
			
			public const int txtObracaoReg = 2131493487;
			
			public const int txtObracaoRua = 2131493488;
			
			public const int txtObs = 2131493059;
			
			public const int txtObsDoc = 2131493166;
			
			public const int txtObsMov = 2131493028;
			
			public const int txtOutrosDoctos = 2131493173;
			
			public const int txtOutrosDoctosDataFim = 2131493175;
			
			public const int txtOutrosDoctosDataInicio = 2131493174;
			
			public const int txtPesquisarCarteira = 2131493489;
			
			public const int txtPlaca = 2131493374;
			
			public const int txtPlacaLetras = 2131493286;
			
			public const int txtPlacaNumeros = 2131493287;
			
			public const int txtPrecisao = 2131493014;
			
			public const int txtPrecisaoGPS = 2131493379;
			
			public const int txtProdutosArmazenados = 2131493106;
			
			public const int txtProfissional = 2131493105;
			
			public const int txtPropBairro = 2131493490;
			
			public const int txtPropCep = 2131493491;
			
			public const int txtPropCidade = 2131493492;
			
			public const int txtPropCompl = 2131493493;
			
			public const int txtPropFoneCel = 2131493494;
			
			public const int txtPropNro = 2131493495;
			
			public const int txtPropRua = 2131493496;
			
			public const int txtProprietario = 2131492894;
			
			public const int txtProprietarioCpfOuCnpj = 2131493497;
			
			public const int txtProtocolo = 2131493025;
			
			public const int txtQualificacao = 2131493237;
			
			public const int txtRF = 2131493498;
			
			public const int txtRIV = 2131493380;
			
			public const int txtRazaoSocial = 2131493336;
			
			public const int txtReformaArea = 2131493184;
			
			public const int txtReformaPav = 2131493185;
			
			public const int txtRegVistoCod = 2131493335;
			
			public const int txtRegistrProprietario = 2131493238;
			
			public const int txtRegistro = 2131493104;
			
			public const int txtRegistroEmp = 2131492915;
			
			public const int txtRegistroObra = 2131493244;
			
			public const int txtRelNro = 2131493021;
			
			public const int txtRel_CpfExe_2 = 2131493260;
			
			public const int txtRel_CpfExe_3 = 2131493268;
			
			public const int txtRel_CpfExe_4 = 2131493274;
			
			public const int txtRel_CpfExe_5 = 2131493282;
			
			public const int txtRel_CtrReg_2 = 2131493261;
			
			public const int txtRel_CtrReg_3 = 2131493269;
			
			public const int txtRel_CtrReg_4 = 2131493275;
			
			public const int txtRel_CtrReg_5 = 2131493283;
			
			public const int txtRel_NmeExe_2 = 2131493263;
			
			public const int txtRel_NmeExe_3 = 2131493271;
			
			public const int txtRel_NmeExe_4 = 2131493277;
			
			public const int txtRel_NmeExe_5 = 2131493285;
			
			public const int txtRelatorioTecnico = 2131493499;
			
			public const int txtResponsavelBeneficiamento = 2131493120;
			
			public const int txtResponsavelClassificacao = 2131493126;
			
			public const int txtResponsavelNomeBeneficiamento = 2131493121;
			
			public const int txtResponsavelNomeClassificacao = 2131493127;
			
			public const int txtResponsavelNomeOrganico = 2131493133;
			
			public const int txtResponsavelNomePPCI = 2131493144;
			
			public const int txtResponsavelNomePPRA = 2131493147;
			
			public const int txtResponsavelNomeSPDA = 2131493150;
			
			public const int txtResponsavelNomeSecagem = 2131493115;
			
			public const int txtResponsavelOrganico = 2131493132;
			
			public const int txtResponsavelPPCI = 2131493142;
			
			public const int txtResponsavelPPRA = 2131493145;
			
			public const int txtResponsavelSPDA = 2131493148;
			
			public const int txtResponsavelSecagem = 2131493114;
			
			public const int txtRestauroArea = 2131493180;
			
			public const int txtRestauroPav = 2131493181;
			
			public const int txtResumo = 2131493373;
			
			public const int txtRs = 2131493500;
			
			public const int txtRuaObra = 2131493255;
			
			public const int txtRuaProp = 2131493051;
			
			public const int txtSenha = 2131492967;
			
			public const int txtServico = 2131493382;
			
			public const int txtServicos = 2131492897;
			
			public const int txtSituacao = 2131493339;
			
			public const int txtSobre = 2131493315;
			
			public const int txtStatus = 2131493501;
			
			public const int txtTelefone = 2131493233;
			
			public const int txtTelefones = 2131493348;
			
			public const int txtTipo = 2131493334;
			
			public const int txtTipoServico = 2131493151;
			
			public const int txtTituloFinalizar = 2131493502;
			
			public const int txtTitulos = 2131493350;
			
			public const int txtTransformador = 2131493136;
			
			public const int txtTrdp = 2131493026;
			
			public const int txtVersoesConfig = 2131493503;
			
			public const int txtView1 = 2131493010;
			
			public const int txtmArtOrganicoStatus = 2131493131;
			
			public const int txvEstados = 2131493216;
			
			public const int uilcbartsecundarias = 2131493504;
			
			public const int view1 = 2131492963;
			
			public const int view2 = 2131492972;
			
			public const int view5 = 2131493044;
			
			public const int view6 = 2131492981;
			
			public const int view7 = 2131492986;
			
			public const int view8 = 2131492994;
			
			public const int view9 = 2131492997;
			
			public const int viewARTsSelecionadas = 2131492896;
			
			public const int viewGridSeparadorProcesso = 2131493361;
			
			public const int webViewer = 2131493505;
			
			public const int web_view = 2131493384;
			
			public const int wide = 2131492869;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public class Integer {
			
			public const int google_play_services_version = 2131099648;
			
			static Integer() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Integer() {
			}
		}
		
		public class Layout {
			
			public const int actionbar = 2130903040;
			
			public const int actionbar_item = 2130903041;
			
			public const int AnexosRFRow = 2130903103;
			
			public const int ARTImport = 2130903042;
			
			public const int ARTImportLinha = 2130903104;
			
			public const int ARTPesquisa = 2130903043;
			
			public const int ARTPesquisaResult = 2130903044;
			
			public const int ARTsAnexadas = 2130903045;
			
			public const int ARTSincronizacao = 2130903046;
			
			public const int Backup = 2130903105;
			
			public const int blankspinner = 2130903047;
			
			public const int Calendario = 2130903048;
			
			public const int Calendario2 = 2130903106;
			
			public const int Configuracoes = 2130903049;
			
			public const int consulta_cep = 2130903107;
			
			public const int ConsultaCidadesRow = 2130903108;
			
			public const int ConsultaEmpresasRow = 2130903109;
			
			public const int ConsultaGenerica = 2130903050;
			
			public const int ConsultaProfissionaisRow = 2130903110;
			
			public const int DLG = 2130903051;
			
			public const int DLG_Main = 2130903052;
			
			public const int dlgFotos = 2130903111;
			
			public const int DlgMov = 2130903053;
			
			public const int DlgMovimento = 2130903054;
			
			public const int DLGObra = 2130903055;
			
			public const int EnviaRFs = 2130903112;
			
			public const int FotosDlg = 2130903056;
			
			public const int frmDlgObra = 2130903113;
			
			public const int ImportaCEP = 2130903057;
			
			public const int layCrud_generico = 2130903114;
			
			public const int ListaArtRFRow = 2130903115;
			
			public const int ListaDLGs = 2130903058;
			
			public const int ListaEnviaRFs = 2130903059;
			
			public const int ListaEnviarRFsRow = 2130903116;
			
			public const int ListaLogEnviarRFsRow = 2130903117;
			
			public const int ListaRFs = 2130903060;
			
			public const int ListaServicosRow = 2130903118;
			
			public const int Main = 2130903061;
			
			public const int overflowactionbar_item = 2130903062;
			
			public const int Restauracao = 2130903063;
			
			public const int RF = 2130903064;
			
			public const int Rf1Aba1 = 2130903119;
			
			public const int rf_documento = 2130903120;
			
			public const int RFArt = 2130903065;
			
			public const int RFComplementar = 2130903066;
			
			public const int rfcomplementar_graos = 2130903121;
			
			public const int RFDocumento = 2130903067;
			
			public const int RFFaseAtual = 2130903068;
			
			public const int RFFaseAtualAux = 2130903069;
			
			public const int RFFotos = 2130903070;
			
			public const int RFGps = 2130903071;
			
			public const int RFIrregularidade = 2130903072;
			
			public const int RfIrregularidade = 2130903122;
			
			public const int RFObra = 2130903073;
			
			public const int RfObraAux = 2130903074;
			
			public const int RFRIV = 2130903075;
			
			public const int rfriv = 2130903123;
			
			public const int RFServico = 2130903124;
			
			public const int RFServicos = 2130903076;
			
			public const int rfTablet_item = 2130903125;
			
			public const int riv_list = 2130903126;
			
			public const int riv_placas_list = 2130903127;
			
			public const int Sobre = 2130903077;
			
			public const int spinneritem = 2130903078;
			
			public const int TabIndicator = 2130903128;
			
			public const int tabitem = 2130903129;
			
			public const int tabs_rf = 2130903130;
			
			public const int Tela_Grid_One_Row = 2130903131;
			
			public const int Tela_Grid_One_Row_Checkbox = 2130903132;
			
			public const int Tela_GridComItensConsulta = 2130903133;
			
			public const int Tela_ListaARTs = 2130903134;
			
			public const int TelaDeAberturaAplicacao = 2130903079;
			
			public const int view_new_toaster = 2130903080;
			
			public const int view_toaster = 2130903081;
			
			public const int ViewAbaTab = 2130903082;
			
			public const int ViewConsultaCep = 2130903083;
			
			public const int ViewConsultaDominio = 2130903084;
			
			public const int ViewConsultaEmp = 2130903085;
			
			public const int ViewConsultaProf = 2130903086;
			
			public const int ViewFotoLegenda = 2130903087;
			
			public const int ViewLinhaUnica = 2130903088;
			
			public const int ViewListaArtRF = 2130903089;
			
			public const int ViewListaARTs = 2130903090;
			
			public const int ViewListaArtsAnexadasAdapter = 2130903091;
			
			public const int ViewListaARTsHeader = 2130903092;
			
			public const int ViewListaARTsSecundaria = 2130903093;
			
			public const int ViewListaDlgMov = 2130903094;
			
			public const int ViewListaEmps = 2130903095;
			
			public const int ViewListaEnviaRFs = 2130903096;
			
			public const int ViewListaPlacas = 2130903097;
			
			public const int ViewListaRFs = 2130903098;
			
			public const int ViewListaRIVs = 2130903099;
			
			public const int ViewListaServicos = 2130903100;
			
			public const int WebViewer = 2130903101;
			
			public const int WebViewerMapa = 2130903102;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public class Menu {
			
			public const int menu_art = 2131427328;
			
			public const int ordernar = 2131427329;
			
			static Menu() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Menu() {
			}
		}
		
		public class Mipmap {
			
			public const int ic_launcher = 2131558400;
			
			static Mipmap() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Mipmap() {
			}
		}
		
		public class String {
			
			public const int ApplicationName = 2131034144;
			
			public const int Hello = 2131034143;
			
			public const int SobreDetalhe = 2131034150;
			
			public const int StatusDB = 2131034146;
			
			public const int actionbar_activity_not_found = 2131034145;
			
			public const int auth_google_play_services_client_facebook_display_name = 2131034113;
			
			public const int auth_google_play_services_client_google_display_name = 2131034112;
			
			public const int cmdTextListarRFsAbaixoLimite = 2131034149;
			
			public const int cmdTextListarRFsOK = 2131034148;
			
			public const int common_google_play_services_api_unavailable_text = 2131034136;
			
			public const int common_google_play_services_enable_button = 2131034122;
			
			public const int common_google_play_services_enable_text = 2131034121;
			
			public const int common_google_play_services_enable_title = 2131034120;
			
			public const int common_google_play_services_install_button = 2131034119;
			
			public const int common_google_play_services_install_text_phone = 2131034117;
			
			public const int common_google_play_services_install_text_tablet = 2131034118;
			
			public const int common_google_play_services_install_title = 2131034116;
			
			public const int common_google_play_services_invalid_account_text = 2131034131;
			
			public const int common_google_play_services_invalid_account_title = 2131034130;
			
			public const int common_google_play_services_network_error_text = 2131034129;
			
			public const int common_google_play_services_network_error_title = 2131034128;
			
			public const int common_google_play_services_notification_ticker = 2131034115;
			
			public const int common_google_play_services_restricted_profile_text = 2131034140;
			
			public const int common_google_play_services_restricted_profile_title = 2131034139;
			
			public const int common_google_play_services_sign_in_failed_text = 2131034138;
			
			public const int common_google_play_services_sign_in_failed_title = 2131034137;
			
			public const int common_google_play_services_unknown_issue = 2131034114;
			
			public const int common_google_play_services_unsupported_text = 2131034133;
			
			public const int common_google_play_services_unsupported_title = 2131034132;
			
			public const int common_google_play_services_update_button = 2131034134;
			
			public const int common_google_play_services_update_text = 2131034124;
			
			public const int common_google_play_services_update_title = 2131034123;
			
			public const int common_google_play_services_updating_text = 2131034127;
			
			public const int common_google_play_services_updating_title = 2131034126;
			
			public const int common_google_play_services_wear_update_text = 2131034125;
			
			public const int common_open_on_phone = 2131034135;
			
			public const int common_signin_button_text = 2131034141;
			
			public const int common_signin_button_text_long = 2131034142;
			
			public const int msgConfigVersoesBanco = 2131034151;
			
			public const int profResumo = 2131034147;
			
			public const int sdtNomeProf = 2131034152;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
		
		public class Style {
			
			public const int AlertDialogTema = 2131296300;
			
			public const int CalendarDayContainerInactive = 2131296301;
			
			public const int FragmentDialogFullScreenStyle = 2131296302;
			
			public const int LinearLayoutComMargem = 2131296265;
			
			public const int Theme_PadraoOBTELIO = 2131296263;
			
			public const int Theme_PadraoNovo = 2131296264;
			
			public const int Theme_Transparent = 2131296262;
			
			public const int actionbar = 2131296256;
			
			public const int actionbar2 = 2131296266;
			
			public const int actionbarSub = 2131296267;
			
			public const int actionbarhomeitem = 2131296259;
			
			public const int actionbarhomelogo = 2131296260;
			
			public const int actionbaritem = 2131296257;
			
			public const int actionbarprogressbar = 2131296261;
			
			public const int autoCompleteText = 2131296286;
			
			public const int chk = 2131296278;
			
			public const int clearbutton = 2131296258;
			
			public const int cmd = 2131296273;
			
			public const int cmd2 = 2131296274;
			
			public const int cmd3 = 2131296275;
			
			public const int cmd4 = 2131296276;
			
			public const int colunaART = 2131296295;
			
			public const int ddl = 2131296299;
			
			public const int headerART = 2131296294;
			
			public const int lblRotulo = 2131296284;
			
			public const int lblRotulo2 = 2131296285;
			
			public const int lblRotuloPesquisa = 2131296287;
			
			public const int lblSincronizacao = 2131296298;
			
			public const int lblTopico = 2131296288;
			
			public const int opt = 2131296277;
			
			public const int sombra = 2131296289;
			
			public const int sombra2 = 2131296291;
			
			public const int sombra3 = 2131296292;
			
			public const int sombra4 = 2131296293;
			
			public const int sombraFoto = 2131296290;
			
			public const int spinnerDropDownItemStyle = 2131296281;
			
			public const int spinnerDropDownItemStyle2 = 2131296282;
			
			public const int spinnerItemStyle = 2131296280;
			
			public const int spinnerStyle = 2131296279;
			
			public const int txt = 2131296268;
			
			public const int txt2 = 2131296269;
			
			public const int txtData = 2131296272;
			
			public const int txtLabel = 2131296270;
			
			public const int txtPesquisa = 2131296271;
			
			public const int viewGridART = 2131296296;
			
			public const int viewGridARTHeader = 2131296297;
			
			public const int viewSeparadorHorizontal = 2131296283;
			
			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
		}
		
		public class Styleable {
			
			public static int[] LoadingImageView = new int[] {
					2130771968,
					2130771969,
					2130771970};
			
			public const int LoadingImageView_circleCrop = 2;
			
			public const int LoadingImageView_imageAspectRatio = 1;
			
			public const int LoadingImageView_imageAspectRatioAdjust = 0;
			
			public static int[] SignInButton = new int[] {
					2130771971,
					2130771972,
					2130771973};
			
			public const int SignInButton_buttonSize = 0;
			
			public const int SignInButton_colorScheme = 1;
			
			public const int SignInButton_scopeUris = 2;
			
			public static int[] actionbar = new int[] {
					2130771974,
					2130771975,
					2130771976,
					2130771977,
					2130771978,
					2130771979,
					2130771980,
					2130771981};
			
			public const int actionbar_background = 3;
			
			public const int actionbar_background_item = 4;
			
			public const int actionbar_is_bottom = 6;
			
			public const int actionbar_light_icons = 7;
			
			public const int actionbar_separator = 2;
			
			public const int actionbar_theme = 5;
			
			public const int actionbar_title = 0;
			
			public const int actionbar_title_color = 1;
			
			static Styleable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Styleable() {
			}
		}
	}
}
#pragma warning restore 1591
