#pragma warning disable 1591

namespace RalneRa {
	
	
	/// <summary>
	///  Fake class representing the build environment resources
	///</summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource {
		
		static Resource() {
			Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public static void UpdateIdValues() {
		}
		
		public partial class Attribute {
			
			public const int adSize = 2130771968;
			
			public const int adSizes = 2130771969;
			
			public const int adUnitId = 2130771970;
			
			public const int buttonSize = 2130771971;
			
			public const int circleCrop = 2130771972;
			
			public const int colorScheme = 2130771973;
			
			public const int font = 2130771974;
			
			public const int fontProviderAuthority = 2130771975;
			
			public const int fontProviderCerts = 2130771976;
			
			public const int fontProviderFetchStrategy = 2130771977;
			
			public const int fontProviderFetchTimeout = 2130771978;
			
			public const int fontProviderPackage = 2130771979;
			
			public const int fontProviderQuery = 2130771980;
			
			public const int fontStyle = 2130771981;
			
			public const int fontWeight = 2130771982;
			
			public const int imageAspectRatio = 2130771983;
			
			public const int imageAspectRatioAdjust = 2130771984;
			
			public const int scopeUris = 2130771985;
			
			static Attribute() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
		
		public partial class Boolean {
			
			public const int abc_action_bar_embed_tabs = 2130837504;
			
			static Boolean() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Boolean() {
			}
		}
		
		public partial class Color {
			
			public const int common_google_signin_btn_text_dark = 2130903040;
			
			public const int common_google_signin_btn_text_dark_default = 2130903041;
			
			public const int common_google_signin_btn_text_dark_disabled = 2130903042;
			
			public const int common_google_signin_btn_text_dark_focused = 2130903043;
			
			public const int common_google_signin_btn_text_dark_pressed = 2130903044;
			
			public const int common_google_signin_btn_text_light = 2130903045;
			
			public const int common_google_signin_btn_text_light_default = 2130903046;
			
			public const int common_google_signin_btn_text_light_disabled = 2130903047;
			
			public const int common_google_signin_btn_text_light_focused = 2130903048;
			
			public const int common_google_signin_btn_text_light_pressed = 2130903049;
			
			public const int common_google_signin_btn_tint = 2130903050;
			
			public const int notification_action_color_filter = 2130903051;
			
			public const int notification_icon_bg_color = 2130903052;
			
			public const int notification_material_background_media_default_color = 2130903053;
			
			public const int primary_text_default_material_dark = 2130903054;
			
			public const int ripple_material_light = 2130903055;
			
			public const int secondary_text_default_material_dark = 2130903056;
			
			public const int secondary_text_default_material_light = 2130903057;
			
			static Color() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color() {
			}
		}
		
		public partial class Dimension {
			
			public const int compat_button_inset_horizontal_material = 2130968576;
			
			public const int compat_button_inset_vertical_material = 2130968577;
			
			public const int compat_button_padding_horizontal_material = 2130968578;
			
			public const int compat_button_padding_vertical_material = 2130968579;
			
			public const int compat_control_corner_material = 2130968580;
			
			public const int notification_action_icon_size = 2130968581;
			
			public const int notification_action_text_size = 2130968582;
			
			public const int notification_big_circle_margin = 2130968583;
			
			public const int notification_content_margin_start = 2130968584;
			
			public const int notification_large_icon_height = 2130968585;
			
			public const int notification_large_icon_width = 2130968586;
			
			public const int notification_main_column_padding_top = 2130968587;
			
			public const int notification_media_narrow_margin = 2130968588;
			
			public const int notification_right_icon_size = 2130968589;
			
			public const int notification_right_side_padding_top = 2130968590;
			
			public const int notification_small_icon_background_padding = 2130968591;
			
			public const int notification_small_icon_size_as_large = 2130968592;
			
			public const int notification_subtext_size = 2130968593;
			
			public const int notification_top_pad = 2130968594;
			
			public const int notification_top_pad_large_text = 2130968595;
			
			static Dimension() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Dimension() {
			}
		}
		
		public partial class Drawable {
			
			public const int common_full_open_on_phone = 2131034112;
			
			public const int common_google_signin_btn_icon_dark = 2131034113;
			
			public const int common_google_signin_btn_icon_dark_focused = 2131034114;
			
			public const int common_google_signin_btn_icon_dark_normal = 2131034115;
			
			public const int common_google_signin_btn_icon_dark_normal_background = 2131034116;
			
			public const int common_google_signin_btn_icon_disabled = 2131034117;
			
			public const int common_google_signin_btn_icon_light = 2131034118;
			
			public const int common_google_signin_btn_icon_light_focused = 2131034119;
			
			public const int common_google_signin_btn_icon_light_normal = 2131034120;
			
			public const int common_google_signin_btn_icon_light_normal_background = 2131034121;
			
			public const int common_google_signin_btn_text_dark = 2131034122;
			
			public const int common_google_signin_btn_text_dark_focused = 2131034123;
			
			public const int common_google_signin_btn_text_dark_normal = 2131034124;
			
			public const int common_google_signin_btn_text_dark_normal_background = 2131034125;
			
			public const int common_google_signin_btn_text_disabled = 2131034126;
			
			public const int common_google_signin_btn_text_light = 2131034127;
			
			public const int common_google_signin_btn_text_light_focused = 2131034128;
			
			public const int common_google_signin_btn_text_light_normal = 2131034129;
			
			public const int common_google_signin_btn_text_light_normal_background = 2131034130;
			
			public const int googleg_disabled_color_18 = 2131034131;
			
			public const int googleg_standard_color_18 = 2131034132;
			
			public const int ic_launcher = 2131034133;
			
			public const int notification_action_background = 2131034134;
			
			public const int notification_bg = 2131034135;
			
			public const int notification_bg_low = 2131034136;
			
			public const int notification_bg_low_normal = 2131034137;
			
			public const int notification_bg_low_pressed = 2131034138;
			
			public const int notification_bg_normal = 2131034139;
			
			public const int notification_bg_normal_pressed = 2131034140;
			
			public const int notification_icon_background = 2131034141;
			
			public const int notification_template_icon_bg = 2131034142;
			
			public const int notification_template_icon_low_bg = 2131034143;
			
			public const int notification_tile_bg = 2131034144;
			
			public const int notify_panel_notification_icon_bg = 2131034145;
			
			static Drawable() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public partial class Id {
			
			public const int action0 = 2131099648;
			
			public const int actions = 2131099653;
			
			public const int action_container = 2131099649;
			
			public const int action_divider = 2131099650;
			
			public const int action_image = 2131099651;
			
			public const int action_text = 2131099652;
			
			public const int adjust_height = 2131099654;
			
			public const int adjust_width = 2131099655;
			
			public const int @async = 2131099656;
			
			public const int auto = 2131099657;
			
			public const int blocking = 2131099658;
			
			public const int cancel_action = 2131099659;
			
			public const int chronometer = 2131099660;
			
			public const int dark = 2131099661;
			
			public const int end_padder = 2131099662;
			
			public const int forever = 2131099663;
			
			public const int icon = 2131099664;
			
			public const int icon_group = 2131099665;
			
			public const int icon_only = 2131099666;
			
			public const int info = 2131099667;
			
			public const int italic = 2131099668;
			
			public const int light = 2131099669;
			
			public const int line1 = 2131099670;
			
			public const int line3 = 2131099671;
			
			public const int media_actions = 2131099672;
			
			public const int none = 2131099673;
			
			public const int normal = 2131099674;
			
			public const int notification_background = 2131099675;
			
			public const int notification_main_column = 2131099676;
			
			public const int notification_main_column_container = 2131099677;
			
			public const int right_icon = 2131099678;
			
			public const int right_side = 2131099679;
			
			public const int standard = 2131099680;
			
			public const int status_bar_latest_event_content = 2131099681;
			
			public const int text = 2131099682;
			
			public const int text2 = 2131099683;
			
			public const int time = 2131099684;
			
			public const int title = 2131099685;
			
			public const int webView = 2131099686;
			
			public const int wide = 2131099687;
			
			static Id() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public partial class Integer {
			
			public const int cancel_button_image_alpha = 2131165184;
			
			public const int google_play_services_version = 2131165185;
			
			public const int status_bar_notification_info_maxnum = 2131165186;
			
			static Integer() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Integer() {
			}
		}
		
		public partial class Layout {
			
			public const int Main = 2131230720;
			
			public const int notification_action = 2131230721;
			
			public const int notification_action_tombstone = 2131230722;
			
			public const int notification_media_action = 2131230723;
			
			public const int notification_media_cancel_action = 2131230724;
			
			public const int notification_template_big_media = 2131230725;
			
			public const int notification_template_big_media_custom = 2131230726;
			
			public const int notification_template_big_media_narrow = 2131230727;
			
			public const int notification_template_big_media_narrow_custom = 2131230728;
			
			public const int notification_template_custom_big = 2131230729;
			
			public const int notification_template_icon_group = 2131230730;
			
			public const int notification_template_lines_media = 2131230731;
			
			public const int notification_template_media = 2131230732;
			
			public const int notification_template_media_custom = 2131230733;
			
			public const int notification_template_part_chronometer = 2131230734;
			
			public const int notification_template_part_time = 2131230735;
			
			static Layout() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public partial class String {
			
			public const int ApplicationName = 2131296256;
			
			public const int common_google_play_services_enable_button = 2131296257;
			
			public const int common_google_play_services_enable_text = 2131296258;
			
			public const int common_google_play_services_enable_title = 2131296259;
			
			public const int common_google_play_services_install_button = 2131296260;
			
			public const int common_google_play_services_install_text = 2131296261;
			
			public const int common_google_play_services_install_title = 2131296262;
			
			public const int common_google_play_services_notification_ticker = 2131296263;
			
			public const int common_google_play_services_unknown_issue = 2131296264;
			
			public const int common_google_play_services_unsupported_text = 2131296265;
			
			public const int common_google_play_services_update_button = 2131296266;
			
			public const int common_google_play_services_update_text = 2131296267;
			
			public const int common_google_play_services_update_title = 2131296268;
			
			public const int common_google_play_services_updating_text = 2131296269;
			
			public const int common_google_play_services_wear_update_text = 2131296270;
			
			public const int common_open_on_phone = 2131296271;
			
			public const int common_signin_button_text = 2131296272;
			
			public const int common_signin_button_text_long = 2131296273;
			
			public const int default_web_client_id = 2131296274;
			
			public const int firebase_database_url = 2131296275;
			
			public const int gcm_defaultSenderId = 2131296276;
			
			public const int google_api_key = 2131296277;
			
			public const int google_app_id = 2131296278;
			
			public const int google_crash_reporting_api_key = 2131296279;
			
			public const int google_storage_bucket = 2131296280;
			
			public const int s1 = 2131296281;
			
			public const int s2 = 2131296282;
			
			public const int s3 = 2131296283;
			
			public const int s4 = 2131296284;
			
			public const int s5 = 2131296285;
			
			public const int s6 = 2131296286;
			
			public const int status_bar_notification_info_overflow = 2131296287;
			
			static String() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
		
		public partial class Style {
			
			public const int MyTheme = 2131361792;
			
			public const int MyTheme_Base = 2131361793;
			
			public const int TextAppearance_Compat_Notification = 2131361794;
			
			public const int TextAppearance_Compat_Notification_Info = 2131361795;
			
			public const int TextAppearance_Compat_Notification_Info_Media = 2131361796;
			
			public const int TextAppearance_Compat_Notification_Line2 = 2131361797;
			
			public const int TextAppearance_Compat_Notification_Line2_Media = 2131361798;
			
			public const int TextAppearance_Compat_Notification_Media = 2131361799;
			
			public const int TextAppearance_Compat_Notification_Time = 2131361800;
			
			public const int TextAppearance_Compat_Notification_Time_Media = 2131361801;
			
			public const int TextAppearance_Compat_Notification_Title = 2131361802;
			
			public const int TextAppearance_Compat_Notification_Title_Media = 2131361803;
			
			public const int Theme_IAPTheme = 2131361804;
			
			public const int Widget_Compat_NotificationActionContainer = 2131361805;
			
			public const int Widget_Compat_NotificationActionText = 2131361806;
			
			static Style() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
		}
		
		public partial class Styleable {
			
			public static int[] AdsAttrs = new int[] {
					2130771968,
					2130771969,
					2130771970};
			
			// aapt resource value: 0
			public const int AdsAttrs_adSize = 0;
			
			// aapt resource value: 1
			public const int AdsAttrs_adSizes = 1;
			
			// aapt resource value: 2
			public const int AdsAttrs_adUnitId = 2;
			
			public static int[] FontFamily = new int[] {
					2130771975,
					2130771976,
					2130771977,
					2130771978,
					2130771979,
					2130771980};
			
			public static int[] FontFamilyFont = new int[] {
					2130771974,
					2130771981,
					2130771982};
			
			// aapt resource value: 0
			public const int FontFamilyFont_font = 0;
			
			// aapt resource value: 1
			public const int FontFamilyFont_fontStyle = 1;
			
			// aapt resource value: 2
			public const int FontFamilyFont_fontWeight = 2;
			
			// aapt resource value: 0
			public const int FontFamily_fontProviderAuthority = 0;
			
			// aapt resource value: 1
			public const int FontFamily_fontProviderCerts = 1;
			
			// aapt resource value: 2
			public const int FontFamily_fontProviderFetchStrategy = 2;
			
			// aapt resource value: 3
			public const int FontFamily_fontProviderFetchTimeout = 3;
			
			// aapt resource value: 4
			public const int FontFamily_fontProviderPackage = 4;
			
			// aapt resource value: 5
			public const int FontFamily_fontProviderQuery = 5;
			
			public static int[] LoadingImageView = new int[] {
					2130771972,
					2130771983,
					2130771984};
			
			// aapt resource value: 0
			public const int LoadingImageView_circleCrop = 0;
			
			// aapt resource value: 1
			public const int LoadingImageView_imageAspectRatio = 1;
			
			// aapt resource value: 2
			public const int LoadingImageView_imageAspectRatioAdjust = 2;
			
			public static int[] SignInButton = new int[] {
					2130771971,
					2130771973,
					2130771985};
			
			// aapt resource value: 0
			public const int SignInButton_buttonSize = 0;
			
			// aapt resource value: 1
			public const int SignInButton_colorScheme = 1;
			
			// aapt resource value: 2
			public const int SignInButton_scopeUris = 2;
			
			static Styleable() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Styleable() {
			}
		}
	}
}
#pragma warning restore 1591
