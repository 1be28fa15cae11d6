#pragma warning disable 1591

namespace NordeRo.GlobalBooker {
	
	
	/// <summary>
	///  Wrapper class for Xamarin.Android.Resource.Designer.ResourceDesignerGenerator
	/// </summary>
	public partial class Resource {
		
		public partial class String {
			
			// aapt resource value: 0x7f0e0000
			public static int abc_action_bar_home_description = 2131755008;
			
			// aapt resource value: 0x7f0e0001
			public static int abc_action_bar_up_description = 2131755009;
			
			// aapt resource value: 0x7f0e0002
			public static int abc_action_menu_overflow_description = 2131755010;
			
			// aapt resource value: 0x7f0e0003
			public static int abc_action_mode_done = 2131755011;
			
			// aapt resource value: 0x7f0e0004
			public static int abc_activity_chooser_view_see_all = 2131755012;
			
			// aapt resource value: 0x7f0e0005
			public static int abc_activitychooserview_choose_application = 2131755013;
			
			// aapt resource value: 0x7f0e0006
			public static int abc_capital_off = 2131755014;
			
			// aapt resource value: 0x7f0e0007
			public static int abc_capital_on = 2131755015;
			
			// aapt resource value: 0x7f0e0008
			public static int abc_font_family_body_1_material = 2131755016;
			
			// aapt resource value: 0x7f0e0009
			public static int abc_font_family_body_2_material = 2131755017;
			
			// aapt resource value: 0x7f0e000a
			public static int abc_font_family_button_material = 2131755018;
			
			// aapt resource value: 0x7f0e000b
			public static int abc_font_family_caption_material = 2131755019;
			
			// aapt resource value: 0x7f0e000c
			public static int abc_font_family_display_1_material = 2131755020;
			
			// aapt resource value: 0x7f0e000d
			public static int abc_font_family_display_2_material = 2131755021;
			
			// aapt resource value: 0x7f0e000e
			public static int abc_font_family_display_3_material = 2131755022;
			
			// aapt resource value: 0x7f0e000f
			public static int abc_font_family_display_4_material = 2131755023;
			
			// aapt resource value: 0x7f0e0010
			public static int abc_font_family_headline_material = 2131755024;
			
			// aapt resource value: 0x7f0e0011
			public static int abc_font_family_menu_material = 2131755025;
			
			// aapt resource value: 0x7f0e0012
			public static int abc_font_family_subhead_material = 2131755026;
			
			// aapt resource value: 0x7f0e0013
			public static int abc_font_family_title_material = 2131755027;
			
			// aapt resource value: 0x7f0e0014
			public static int abc_menu_alt_shortcut_label = 2131755028;
			
			// aapt resource value: 0x7f0e0015
			public static int abc_menu_ctrl_shortcut_label = 2131755029;
			
			// aapt resource value: 0x7f0e0016
			public static int abc_menu_delete_shortcut_label = 2131755030;
			
			// aapt resource value: 0x7f0e0017
			public static int abc_menu_enter_shortcut_label = 2131755031;
			
			// aapt resource value: 0x7f0e0018
			public static int abc_menu_function_shortcut_label = 2131755032;
			
			// aapt resource value: 0x7f0e0019
			public static int abc_menu_meta_shortcut_label = 2131755033;
			
			// aapt resource value: 0x7f0e001a
			public static int abc_menu_shift_shortcut_label = 2131755034;
			
			// aapt resource value: 0x7f0e001b
			public static int abc_menu_space_shortcut_label = 2131755035;
			
			// aapt resource value: 0x7f0e001c
			public static int abc_menu_sym_shortcut_label = 2131755036;
			
			// aapt resource value: 0x7f0e001d
			public static int abc_prepend_shortcut_label = 2131755037;
			
			// aapt resource value: 0x7f0e001e
			public static int abc_search_hint = 2131755038;
			
			// aapt resource value: 0x7f0e001f
			public static int abc_searchview_description_clear = 2131755039;
			
			// aapt resource value: 0x7f0e0020
			public static int abc_searchview_description_query = 2131755040;
			
			// aapt resource value: 0x7f0e0021
			public static int abc_searchview_description_search = 2131755041;
			
			// aapt resource value: 0x7f0e0022
			public static int abc_searchview_description_submit = 2131755042;
			
			// aapt resource value: 0x7f0e0023
			public static int abc_searchview_description_voice = 2131755043;
			
			// aapt resource value: 0x7f0e0024
			public static int abc_shareactionprovider_share_with = 2131755044;
			
			// aapt resource value: 0x7f0e0025
			public static int abc_shareactionprovider_share_with_application = 2131755045;
			
			// aapt resource value: 0x7f0e0026
			public static int abc_toolbar_collapse_description = 2131755046;
			
			// aapt resource value: 0x7f0e0027
			public static int about = 2131755047;
			
			// aapt resource value: 0x7f0e0028
			public static int accept = 2131755048;
			
			// aapt resource value: 0x7f0e0029
			public static int accept_and_book = 2131755049;
			
			// aapt resource value: 0x7f0e002a
			public static int accept_and_book_with_tip = 2131755050;
			
			// aapt resource value: 0x7f0e002b
			public static int accepted = 2131755051;
			
			// aapt resource value: 0x7f0e002c
			public static int accepted_quote = 2131755052;
			
			// aapt resource value: 0x7f0e002d
			public static int account = 2131755053;
			
			// aapt resource value: 0x7f0e002e
			public static int account_authentication_failed = 2131755054;
			
			// aapt resource value: 0x7f0e002f
			public static int account_num = 2131755055;
			
			// aapt resource value: 0x7f0e0030
			public static int account_number = 2131755056;
			
			// aapt resource value: 0x7f0e0031
			public static int account_pin = 2131755057;
			
			// aapt resource value: 0x7f0e0032
			public static int account_suspended = 2131755058;
			
			// aapt resource value: 0x7f0e0033
			public static int account_user_suspended = 2131755059;
			
			// aapt resource value: 0x7f0e0034
			public static int add_card = 2131755060;
			
			// aapt resource value: 0x7f0e0035
			public static int add_comments = 2131755061;
			
			// aapt resource value: 0x7f0e0036
			public static int add_credit_card = 2131755062;
			
			// aapt resource value: 0x7f0e0037
			public static int add_favourite = 2131755063;
			
			// aapt resource value: 0x7f0e0038
			public static int add_from_contacts = 2131755064;
			
			// aapt resource value: 0x7f0e0039
			public static int add_manually = 2131755065;
			
			// aapt resource value: 0x7f0e003a
			public static int add_split_payment_contact = 2131755066;
			
			// aapt resource value: 0x7f0e003b
			public static int add_tip = 2131755067;
			
			// aapt resource value: 0x7f0e003c
			public static int added_mobile_numbers = 2131755068;
			
			// aapt resource value: 0x7f0e003d
			public static int address = 2131755069;
			
			// aapt resource value: 0x7f0e003e
			public static int addressDetailsSelectedBackgroundTextColor = 2131755070;
			
			// aapt resource value: 0x7f0e003f
			public static int addressDetailsSelectedForeTextColor = 2131755071;
			
			// aapt resource value: 0x7f0e0040
			public static int address_details = 2131755072;
			
			// aapt resource value: 0x7f0e0041
			public static int address_line_2 = 2131755073;
			
			// aapt resource value: 0x7f0e0042
			public static int agree = 2131755074;
			
			// aapt resource value: 0x7f0e0043
			public static int any = 2131755075;
			
			// aapt resource value: 0x7f0e0044
			public static int app_name = 2131755076;
			
			// aapt resource value: 0x7f0e0045
			public static int app_rating = 2131755077;
			
			// aapt resource value: 0x7f0e0046
			public static int appbar_scrolling_view_behavior = 2131755078;
			
			// aapt resource value: 0x7f0e0047
			public static int appcenter_token = 2131755079;
			
			// aapt resource value: 0x7f0e0048
			public static int auto_add_tip_subtitle = 2131755080;
			
			// aapt resource value: 0x7f0e0049
			public static int auto_add_tip_title = 2131755081;
			
			// aapt resource value: 0x7f0e004a
			public static int bid = 2131755082;
			
			// aapt resource value: 0x7f0e004b
			public static int book = 2131755083;
			
			// aapt resource value: 0x7f0e004c
			public static int book_a_taxi = 2131755084;
			
			// aapt resource value: 0x7f0e004d
			public static int book_another_taxi = 2131755085;
			
			// aapt resource value: 0x7f0e004e
			public static int book_later = 2131755086;
			
			// aapt resource value: 0x7f0e004f
			public static int book_now = 2131755087;
			
			// aapt resource value: 0x7f0e0050
			public static int booking = 2131755088;
			
			// aapt resource value: 0x7f0e0051
			public static int bookingTopViewDetailColor = 2131755089;
			
			// aapt resource value: 0x7f0e0052
			public static int bookingTopViewHeadTextColor = 2131755090;
			
			// aapt resource value: 0x7f0e0053
			public static int booking_accept = 2131755091;
			
			// aapt resource value: 0x7f0e0054
			public static int booking_created = 2131755092;
			
			// aapt resource value: 0x7f0e0055
			public static int booking_creation_error = 2131755093;
			
			// aapt resource value: 0x7f0e0056
			public static int booking_failed = 2131755094;
			
			// aapt resource value: 0x7f0e0057
			public static int booking_num_cancelled = 2131755095;
			
			// aapt resource value: 0x7f0e0058
			public static int booking_settings = 2131755096;
			
			// aapt resource value: 0x7f0e0059
			public static int booking_update_failed = 2131755097;
			
			// aapt resource value: 0x7f0e005a
			public static int booking_update_success = 2131755098;
			
			// aapt resource value: 0x7f0e005b
			public static int bookings = 2131755099;
			
			// aapt resource value: 0x7f0e005c
			public static int bottom_sheet_behavior = 2131755100;
			
			// aapt resource value: 0x7f0e005d
			public static int building_name = 2131755101;
			
			// aapt resource value: 0x7f0e005e
			public static int call_driver = 2131755102;
			
			// aapt resource value: 0x7f0e005f
			public static int call_operator = 2131755103;
			
			// aapt resource value: 0x7f0e0060
			public static int call_phone_permission = 2131755104;
			
			// aapt resource value: 0x7f0e0061
			public static int camera_permission = 2131755105;
			
			// aapt resource value: 0x7f0e0062
			public static int cancel = 2131755106;
			
			// aapt resource value: 0x7f0e0063
			public static int cancel_booking = 2131755107;
			
			// aapt resource value: 0x7f0e0064
			public static int cancel_booking_prompt_message = 2131755108;
			
			// aapt resource value: 0x7f0e0065
			public static int cancel_registration = 2131755109;
			
			// aapt resource value: 0x7f0e0066
			public static int cancelled_booking = 2131755110;
			
			// aapt resource value: 0x7f0e0067
			public static int car_number = 2131755111;
			
			// aapt resource value: 0x7f0e0068
			public static int car_on_approach = 2131755112;
			
			// aapt resource value: 0x7f0e0069
			public static int car_type = 2131755113;
			
			// aapt resource value: 0x7f0e006a
			public static int card = 2131755114;
			
			// aapt resource value: 0x7f0e006b
			public static int card_deletion_failed = 2131755115;
			
			// aapt resource value: 0x7f0e006c
			public static int card_details = 2131755116;
			
			// aapt resource value: 0x7f0e006d
			public static int card_exp = 2131755117;
			
			// aapt resource value: 0x7f0e006e
			public static int card_holders_name = 2131755118;
			
			// aapt resource value: 0x7f0e006f
			public static int card_is_not_supported = 2131755119;
			
			// aapt resource value: 0x7f0e0070
			public static int card_number = 2131755120;
			
			// aapt resource value: 0x7f0e0071
			public static int card_profile_already_exists = 2131755121;
			
			// aapt resource value: 0x7f0e0072
			public static int card_profile_name = 2131755122;
			
			// aapt resource value: 0x7f0e0073
			public static int card_profile_name_hint = 2131755123;
			
			// aapt resource value: 0x7f0e0074
			public static int card_registration_failed = 2131755124;
			
			// aapt resource value: 0x7f0e0075
			public static int card_registration_skipped = 2131755125;
			
			// aapt resource value: 0x7f0e0076
			public static int card_type = 2131755126;
			
			// aapt resource value: 0x7f0e0077
			public static int card_verification_failed = 2131755127;
			
			// aapt resource value: 0x7f0e0078
			public static int carousalHighlightColor = 2131755128;
			
			// aapt resource value: 0x7f0e0079
			public static int carousalNormalColor = 2131755129;
			
			// aapt resource value: 0x7f0e007a
			public static int cash = 2131755130;
			
			// aapt resource value: 0x7f0e007b
			public static int change = 2131755131;
			
			// aapt resource value: 0x7f0e007c
			public static int change_password_error = 2131755132;
			
			// aapt resource value: 0x7f0e007d
			public static int channel_description = 2131755133;
			
			// aapt resource value: 0x7f0e007e
			public static int channel_name = 2131755134;
			
			// aapt resource value: 0x7f0e007f
			public static int character_counter_content_description = 2131755135;
			
			// aapt resource value: 0x7f0e0080
			public static int character_counter_pattern = 2131755136;
			
			// aapt resource value: 0x7f0e0081
			public static int com_facebook_device_auth_instructions = 2131755137;
			
			// aapt resource value: 0x7f0e0082
			public static int com_facebook_image_download_unknown_error = 2131755138;
			
			// aapt resource value: 0x7f0e0083
			public static int com_facebook_internet_permission_error_message = 2131755139;
			
			// aapt resource value: 0x7f0e0084
			public static int com_facebook_internet_permission_error_title = 2131755140;
			
			// aapt resource value: 0x7f0e0085
			public static int com_facebook_like_button_liked = 2131755141;
			
			// aapt resource value: 0x7f0e0086
			public static int com_facebook_like_button_not_liked = 2131755142;
			
			// aapt resource value: 0x7f0e0087
			public static int com_facebook_loading = 2131755143;
			
			// aapt resource value: 0x7f0e0088
			public static int com_facebook_loginview_cancel_action = 2131755144;
			
			// aapt resource value: 0x7f0e0089
			public static int com_facebook_loginview_log_in_button = 2131755145;
			
			// aapt resource value: 0x7f0e008a
			public static int com_facebook_loginview_log_in_button_continue = 2131755146;
			
			// aapt resource value: 0x7f0e008b
			public static int com_facebook_loginview_log_in_button_long = 2131755147;
			
			// aapt resource value: 0x7f0e008c
			public static int com_facebook_loginview_log_out_action = 2131755148;
			
			// aapt resource value: 0x7f0e008d
			public static int com_facebook_loginview_log_out_button = 2131755149;
			
			// aapt resource value: 0x7f0e008e
			public static int com_facebook_loginview_logged_in_as = 2131755150;
			
			// aapt resource value: 0x7f0e008f
			public static int com_facebook_loginview_logged_in_using_facebook = 2131755151;
			
			// aapt resource value: 0x7f0e0090
			public static int com_facebook_send_button_text = 2131755152;
			
			// aapt resource value: 0x7f0e0091
			public static int com_facebook_share_button_text = 2131755153;
			
			// aapt resource value: 0x7f0e0092
			public static int com_facebook_smart_device_instructions = 2131755154;
			
			// aapt resource value: 0x7f0e0093
			public static int com_facebook_smart_device_instructions_or = 2131755155;
			
			// aapt resource value: 0x7f0e0094
			public static int com_facebook_smart_login_confirmation_cancel = 2131755156;
			
			// aapt resource value: 0x7f0e0095
			public static int com_facebook_smart_login_confirmation_continue_as = 2131755157;
			
			// aapt resource value: 0x7f0e0096
			public static int com_facebook_smart_login_confirmation_title = 2131755158;
			
			// aapt resource value: 0x7f0e0097
			public static int com_facebook_tooltip_default = 2131755159;
			
			// aapt resource value: 0x7f0e0098
			public static int common_google_play_services_enable_button = 2131755160;
			
			// aapt resource value: 0x7f0e0099
			public static int common_google_play_services_enable_text = 2131755161;
			
			// aapt resource value: 0x7f0e009a
			public static int common_google_play_services_enable_title = 2131755162;
			
			// aapt resource value: 0x7f0e009b
			public static int common_google_play_services_install_button = 2131755163;
			
			// aapt resource value: 0x7f0e009c
			public static int common_google_play_services_install_text = 2131755164;
			
			// aapt resource value: 0x7f0e009d
			public static int common_google_play_services_install_title = 2131755165;
			
			// aapt resource value: 0x7f0e009e
			public static int common_google_play_services_notification_channel_name = 2131755166;
			
			// aapt resource value: 0x7f0e009f
			public static int common_google_play_services_notification_ticker = 2131755167;
			
			// aapt resource value: 0x7f0e00a0
			public static int common_google_play_services_unknown_issue = 2131755168;
			
			// aapt resource value: 0x7f0e00a1
			public static int common_google_play_services_unsupported_text = 2131755169;
			
			// aapt resource value: 0x7f0e00a2
			public static int common_google_play_services_update_button = 2131755170;
			
			// aapt resource value: 0x7f0e00a3
			public static int common_google_play_services_update_text = 2131755171;
			
			// aapt resource value: 0x7f0e00a4
			public static int common_google_play_services_update_title = 2131755172;
			
			// aapt resource value: 0x7f0e00a5
			public static int common_google_play_services_updating_text = 2131755173;
			
			// aapt resource value: 0x7f0e00a6
			public static int common_google_play_services_wear_update_text = 2131755174;
			
			// aapt resource value: 0x7f0e00a7
			public static int common_open_on_phone = 2131755175;
			
			// aapt resource value: 0x7f0e00a8
			public static int common_signin_button_text = 2131755176;
			
			// aapt resource value: 0x7f0e00a9
			public static int common_signin_button_text_long = 2131755177;
			
			// aapt resource value: 0x7f0e00aa
			public static int confirm_booking = 2131755178;
			
			// aapt resource value: 0x7f0e00ab
			public static int confirm_password = 2131755179;
			
			// aapt resource value: 0x7f0e00ac
			public static int contact_list_permissions = 2131755180;
			
			// aapt resource value: 0x7f0e00ad
			public static int contact_number_too_long = 2131755181;
			
			// aapt resource value: 0x7f0e00ae
			public static int contacts = 2131755182;
			
			// aapt resource value: 0x7f0e00af
			public static int copy = 2131755183;
			
			// aapt resource value: 0x7f0e00b0
			public static int copy_toast_msg = 2131755184;
			
			// aapt resource value: 0x7f0e00b1
			public static int cost_centre = 2131755185;
			
			// aapt resource value: 0x7f0e00b2
			public static int cost_centres = 2131755186;
			
			// aapt resource value: 0x7f0e00b3
			public static int country = 2131755187;
			
			// aapt resource value: 0x7f0e00b4
			public static int create_booking_using = 2131755188;
			
			// aapt resource value: 0x7f0e00b5
			public static int credit_card = 2131755189;
			
			// aapt resource value: 0x7f0e00b6
			public static int credit_status = 2131755190;
			
			// aapt resource value: 0x7f0e00b7
			public static int current = 2131755191;
			
			// aapt resource value: 0x7f0e00b8
			public static int current_destination = 2131755192;
			
			// aapt resource value: 0x7f0e00b9
			public static int current_password = 2131755193;
			
			// aapt resource value: 0x7f0e00ba
			public static int current_pickup = 2131755194;
			
			// aapt resource value: 0x7f0e00bb
			public static int current_promotions = 2131755195;
			
			// aapt resource value: 0x7f0e00bc
			public static int custom_url_data_data_host = 2131755196;
			
			// aapt resource value: 0x7f0e00bd
			public static int custom_url_data_data_scheme = 2131755197;
			
			// aapt resource value: 0x7f0e00be
			public static int custom_url_data_path_pattern = 2131755198;
			
			// aapt resource value: 0x7f0e00bf
			public static int customer_details = 2131755199;
			
			// aapt resource value: 0x7f0e00c0
			public static int customer_name = 2131755200;
			
			// aapt resource value: 0x7f0e00c1
			public static int declined = 2131755201;
			
			// aapt resource value: 0x7f0e00c2
			public static int default_app_update_message = 2131755202;
			
			// aapt resource value: 0x7f0e00c3
			public static int default_car_type_not_in_area = 2131755203;
			
			// aapt resource value: 0x7f0e00c4
			public static int default_ride_pay_header = 2131755204;
			
			// aapt resource value: 0x7f0e00c5
			public static int delete = 2131755205;
			
			// aapt resource value: 0x7f0e00c6
			public static int delete_card = 2131755206;
			
			// aapt resource value: 0x7f0e00c7
			public static int destination = 2131755207;
			
			// aapt resource value: 0x7f0e00c8
			public static int destination_address = 2131755208;
			
			// aapt resource value: 0x7f0e00c9
			public static int destination_required = 2131755209;
			
			// aapt resource value: 0x7f0e00ca
			public static int details = 2131755210;
			
			// aapt resource value: 0x7f0e00cb
			public static int disagree = 2131755211;
			
			// aapt resource value: 0x7f0e00cc
			public static int disclaimer = 2131755212;
			
			// aapt resource value: 0x7f0e00cd
			public static int done = 2131755213;
			
			// aapt resource value: 0x7f0e00ce
			public static int download_and_share_app = 2131755214;
			
			// aapt resource value: 0x7f0e00cf
			public static int drawer_close = 2131755215;
			
			// aapt resource value: 0x7f0e00d0
			public static int drawer_open = 2131755216;
			
			// aapt resource value: 0x7f0e00d1
			public static int driver = 2131755217;
			
			// aapt resource value: 0x7f0e00d2
			public static int driverPhotoPlaceholderColor = 2131755218;
			
			// aapt resource value: 0x7f0e00d3
			public static int driver_rating = 2131755219;
			
			// aapt resource value: 0x7f0e00d4
			public static int driver_rating_feedback = 2131755220;
			
			// aapt resource value: 0x7f0e00d5
			public static int duplicate_fav_name = 2131755221;
			
			// aapt resource value: 0x7f0e00d6
			public static int edit = 2131755222;
			
			// aapt resource value: 0x7f0e00d7
			public static int edit_favourite = 2131755223;
			
			// aapt resource value: 0x7f0e00d8
			public static int email = 2131755224;
			
			// aapt resource value: 0x7f0e00d9
			public static int email_does_not_belong_to_account = 2131755225;
			
			// aapt resource value: 0x7f0e00da
			public static int email_on_approach = 2131755226;
			
			// aapt resource value: 0x7f0e00db
			public static int enable_camera_permission = 2131755227;
			
			// aapt resource value: 0x7f0e00dc
			public static int enable_contact_permission = 2131755228;
			
			// aapt resource value: 0x7f0e00dd
			public static int enable_phone_permission = 2131755229;
			
			// aapt resource value: 0x7f0e00de
			public static int enter_four_digit_pin = 2131755230;
			
			// aapt resource value: 0x7f0e00df
			public static int enter_gateway_card_details = 2131755231;
			
			// aapt resource value: 0x7f0e00e0
			public static int enter_your_promocode = 2131755232;
			
			// aapt resource value: 0x7f0e00e1
			public static int estimate = 2131755233;
			
			// aapt resource value: 0x7f0e00e2
			public static int estimate_fare = 2131755234;
			
			// aapt resource value: 0x7f0e00e3
			public static int eta = 2131755235;
			
			// aapt resource value: 0x7f0e00e4
			public static int eta_mins = 2131755236;
			
			// aapt resource value: 0x7f0e00e5
			public static int expand_button_title = 2131755237;
			
			// aapt resource value: 0x7f0e00e6
			public static int expire = 2131755238;
			
			// aapt resource value: 0x7f0e00e7
			public static int expire_on = 2131755239;
			
			// aapt resource value: 0x7f0e00e8
			public static int expired_card = 2131755240;
			
			// aapt resource value: 0x7f0e00e9
			public static int expiry_date = 2131755241;
			
			// aapt resource value: 0x7f0e00ea
			public static int fab_transformation_scrim_behavior = 2131755242;
			
			// aapt resource value: 0x7f0e00eb
			public static int fab_transformation_sheet_behavior = 2131755243;
			
			// aapt resource value: 0x7f0e00ec
			public static int facebook = 2131755244;
			
			// aapt resource value: 0x7f0e00ed
			public static int facebook_app_id = 2131755245;
			
			// aapt resource value: 0x7f0e00ee
			public static int facebook_app_name = 2131755246;
			
			// aapt resource value: 0x7f0e00ef
			public static int facebook_login_failed = 2131755247;
			
			// aapt resource value: 0x7f0e00f0
			public static int failed_to_add_favourite = 2131755248;
			
			// aapt resource value: 0x7f0e00f1
			public static int failed_to_add_trackmytaxinumbers = 2131755249;
			
			// aapt resource value: 0x7f0e00f2
			public static int failed_to_delete_favourite = 2131755250;
			
			// aapt resource value: 0x7f0e00f3
			public static int failed_to_remove_trackmytaxinumbers = 2131755251;
			
			// aapt resource value: 0x7f0e00f4
			public static int failed_to_update_account = 2131755252;
			
			// aapt resource value: 0x7f0e00f5
			public static int failed_to_update_defaults = 2131755253;
			
			// aapt resource value: 0x7f0e00f6
			public static int failed_to_update_favourite = 2131755254;
			
			// aapt resource value: 0x7f0e00f7
			public static int failed_to_update_settings = 2131755255;
			
			// aapt resource value: 0x7f0e00f8
			public static int fallback_menu_item_copy_link = 2131755256;
			
			// aapt resource value: 0x7f0e00f9
			public static int fallback_menu_item_open_in_browser = 2131755257;
			
			// aapt resource value: 0x7f0e00fa
			public static int fallback_menu_item_share_link = 2131755258;
			
			// aapt resource value: 0x7f0e00fb
			public static int fare_estimate_disclaimer_message = 2131755259;
			
			// aapt resource value: 0x7f0e00fc
			public static int fare_estimate_disclaimer_title = 2131755260;
			
			// aapt resource value: 0x7f0e00fd
			public static int favorites = 2131755261;
			
			// aapt resource value: 0x7f0e00fe
			public static int favourite = 2131755262;
			
			// aapt resource value: 0x7f0e00ff
			public static int favourite_address = 2131755263;
			
			// aapt resource value: 0x7f0e0100
			public static int favourite_name = 2131755264;
			
			// aapt resource value: 0x7f0e0101
			public static int favourite_not_serviced = 2131755265;
			
			// aapt resource value: 0x7f0e0102
			public static int fb_login_protocol_scheme = 2131755266;
			
			// aapt resource value: 0x7f0e0103
			public static int fcm_fallback_notification_channel_label = 2131755267;
			
			// aapt resource value: 0x7f0e0104
			public static int firebase_sender_id = 2131755268;
			
			// aapt resource value: 0x7f0e0105
			public static int first_name = 2131755269;
			
			// aapt resource value: 0x7f0e0106
			public static int first_name_too_long = 2131755270;
			
			// aapt resource value: 0x7f0e0107
			public static int forgot_your_password = 2131755271;
			
			// aapt resource value: 0x7f0e0108
			public static int forgotten_password = 2131755272;
			
			// aapt resource value: 0x7f0e0109
			public static int forgotten_password_email_text = 2131755273;
			
			// aapt resource value: 0x7f0e010a
			public static int free_form_cost_centre = 2131755274;
			
			// aapt resource value: 0x7f0e010b
			public static int free_form_notes_header_title = 2131755275;
			
			// aapt resource value: 0x7f0e010c
			public static int future = 2131755276;
			
			// aapt resource value: 0x7f0e010d
			public static int google_maps = 2131755277;
			
			// aapt resource value: 0x7f0e010e
			public static int google_maps_license_dialog_failed = 2131755278;
			
			// aapt resource value: 0x7f0e010f
			public static int google_maps_license_information = 2131755279;
			
			// aapt resource value: 0x7f0e0110
			public static int hello = 2131755280;
			
			// aapt resource value: 0x7f0e0111
			public static int help_driver = 2131755281;
			
			// aapt resource value: 0x7f0e0112
			public static int help_the_driver_find_you = 2131755282;
			
			// aapt resource value: 0x7f0e0113
			public static int hide_bottom_view_on_scroll_behavior = 2131755283;
			
			// aapt resource value: 0x7f0e0114
			public static int home = 2131755284;
			
			// aapt resource value: 0x7f0e0115
			public static int homeCountry = 2131755285;
			
			// aapt resource value: 0x7f0e0116
			public static int inactive_account = 2131755286;
			
			// aapt resource value: 0x7f0e0117
			public static int inactive_account_user = 2131755287;
			
			// aapt resource value: 0x7f0e0118
			public static int incorrect_password = 2131755288;
			
			// aapt resource value: 0x7f0e0119
			public static int invalid_account_number = 2131755289;
			
			// aapt resource value: 0x7f0e011a
			public static int invalid_account_pin = 2131755290;
			
			// aapt resource value: 0x7f0e011b
			public static int invalid_card_cvv = 2131755291;
			
			// aapt resource value: 0x7f0e011c
			public static int invalid_card_details = 2131755292;
			
			// aapt resource value: 0x7f0e011d
			public static int invalid_card_expiry = 2131755293;
			
			// aapt resource value: 0x7f0e011e
			public static int invalid_card_holder_name = 2131755294;
			
			// aapt resource value: 0x7f0e011f
			public static int invalid_card_number = 2131755295;
			
			// aapt resource value: 0x7f0e0120
			public static int invalid_card_type = 2131755296;
			
			// aapt resource value: 0x7f0e0121
			public static int invalid_contact_number = 2131755297;
			
			// aapt resource value: 0x7f0e0122
			public static int invalid_fav_name = 2131755298;
			
			// aapt resource value: 0x7f0e0123
			public static int invalid_first_name = 2131755299;
			
			// aapt resource value: 0x7f0e0124
			public static int invalid_last_name = 2131755300;
			
			// aapt resource value: 0x7f0e0125
			public static int invalid_login_details = 2131755301;
			
			// aapt resource value: 0x7f0e0126
			public static int invalid_password = 2131755302;
			
			// aapt resource value: 0x7f0e0127
			public static int invalid_payment_method_for_cartype = 2131755303;
			
			// aapt resource value: 0x7f0e0128
			public static int invalid_pin = 2131755304;
			
			// aapt resource value: 0x7f0e0129
			public static int invalid_profile_details = 2131755305;
			
			// aapt resource value: 0x7f0e012a
			public static int invalid_sign_up_details = 2131755306;
			
			// aapt resource value: 0x7f0e012b
			public static int invalid_trip = 2131755307;
			
			// aapt resource value: 0x7f0e012c
			public static int invalid_user_number = 2131755308;
			
			// aapt resource value: 0x7f0e012d
			public static int invalid_user_pin = 2131755309;
			
			// aapt resource value: 0x7f0e012e
			public static int invitations_sent = 2131755310;
			
			// aapt resource value: 0x7f0e012f
			public static int invite = 2131755311;
			
			// aapt resource value: 0x7f0e0130
			public static int invite_your_friends = 2131755312;
			
			// aapt resource value: 0x7f0e0131
			public static int last_name = 2131755313;
			
			// aapt resource value: 0x7f0e0132
			public static int last_name_too_long = 2131755314;
			
			// aapt resource value: 0x7f0e0133
			public static int loading = 2131755315;
			
			// aapt resource value: 0x7f0e0134
			public static int loading_ellipses = 2131755316;
			
			// aapt resource value: 0x7f0e0135
			public static int locationPinOuterFillColorOne = 2131755317;
			
			// aapt resource value: 0x7f0e0136
			public static int locationPinOuterFillColorThree = 2131755318;
			
			// aapt resource value: 0x7f0e0137
			public static int locationPinOuterFillColorTwo = 2131755319;
			
			// aapt resource value: 0x7f0e0138
			public static int log_in = 2131755320;
			
			// aapt resource value: 0x7f0e0139
			public static int log_in_with_facebook = 2131755321;
			
			// aapt resource value: 0x7f0e013a
			public static int login = 2131755322;
			
			// aapt resource value: 0x7f0e013b
			public static int login_failed = 2131755323;
			
			// aapt resource value: 0x7f0e013c
			public static int logout = 2131755324;
			
			// aapt resource value: 0x7f0e013d
			public static int logout_confirmation_prompt = 2131755325;
			
			// aapt resource value: 0x7f0e013e
			public static int logout_confirmed = 2131755326;
			
			// aapt resource value: 0x7f0e013f
			public static int long_contact_number = 2131755327;
			
			// aapt resource value: 0x7f0e0140
			public static int long_first_name = 2131755328;
			
			// aapt resource value: 0x7f0e0141
			public static int long_last_name = 2131755329;
			
			// aapt resource value: 0x7f0e0142
			public static int menuIconColor = 2131755330;
			
			// aapt resource value: 0x7f0e0143
			public static int menuItemTextColor = 2131755331;
			
			// aapt resource value: 0x7f0e0144
			public static int menuLogoutIconColor = 2131755332;
			
			// aapt resource value: 0x7f0e0145
			public static int message = 2131755333;
			
			// aapt resource value: 0x7f0e0146
			public static int message_driver = 2131755334;
			
			// aapt resource value: 0x7f0e0147
			public static int messenger_send_button_text = 2131755335;
			
			// aapt resource value: 0x7f0e0148
			public static int min = 2131755336;
			
			// aapt resource value: 0x7f0e0149
			public static int mins = 2131755337;
			
			// aapt resource value: 0x7f0e014a
			public static int missing_googleplayservices_terminating = 2131755338;
			
			// aapt resource value: 0x7f0e014b
			public static int mobile = 2131755339;
			
			// aapt resource value: 0x7f0e014c
			public static int more_info_edit = 2131755340;
			
			// aapt resource value: 0x7f0e014d
			public static int mr_button_content_description = 2131755341;
			
			// aapt resource value: 0x7f0e014e
			public static int mr_cast_button_connected = 2131755342;
			
			// aapt resource value: 0x7f0e014f
			public static int mr_cast_button_connecting = 2131755343;
			
			// aapt resource value: 0x7f0e0150
			public static int mr_cast_button_disconnected = 2131755344;
			
			// aapt resource value: 0x7f0e0151
			public static int mr_cast_dialog_title_view_placeholder = 2131755345;
			
			// aapt resource value: 0x7f0e0152
			public static int mr_chooser_searching = 2131755346;
			
			// aapt resource value: 0x7f0e0153
			public static int mr_chooser_title = 2131755347;
			
			// aapt resource value: 0x7f0e0154
			public static int mr_controller_album_art = 2131755348;
			
			// aapt resource value: 0x7f0e0155
			public static int mr_controller_casting_screen = 2131755349;
			
			// aapt resource value: 0x7f0e0156
			public static int mr_controller_close_description = 2131755350;
			
			// aapt resource value: 0x7f0e0157
			public static int mr_controller_collapse_group = 2131755351;
			
			// aapt resource value: 0x7f0e0158
			public static int mr_controller_disconnect = 2131755352;
			
			// aapt resource value: 0x7f0e0159
			public static int mr_controller_expand_group = 2131755353;
			
			// aapt resource value: 0x7f0e015a
			public static int mr_controller_no_info_available = 2131755354;
			
			// aapt resource value: 0x7f0e015b
			public static int mr_controller_no_media_selected = 2131755355;
			
			// aapt resource value: 0x7f0e015c
			public static int mr_controller_pause = 2131755356;
			
			// aapt resource value: 0x7f0e015d
			public static int mr_controller_play = 2131755357;
			
			// aapt resource value: 0x7f0e015e
			public static int mr_controller_stop = 2131755358;
			
			// aapt resource value: 0x7f0e015f
			public static int mr_controller_stop_casting = 2131755359;
			
			// aapt resource value: 0x7f0e0160
			public static int mr_controller_volume_slider = 2131755360;
			
			// aapt resource value: 0x7f0e0161
			public static int mr_dialog_groupable_header = 2131755361;
			
			// aapt resource value: 0x7f0e0162
			public static int mr_dialog_transferable_header = 2131755362;
			
			// aapt resource value: 0x7f0e0163
			public static int mr_system_route_name = 2131755363;
			
			// aapt resource value: 0x7f0e0164
			public static int mr_user_route_category_name = 2131755364;
			
			// aapt resource value: 0x7f0e0165
			public static int mtrl_chip_close_icon_content_description = 2131755365;
			
			// aapt resource value: 0x7f0e0166
			public static int name = 2131755366;
			
			// aapt resource value: 0x7f0e0167
			public static int nearbyVehicleFillColor = 2131755367;
			
			// aapt resource value: 0x7f0e0168
			public static int nearbyVehicleInnerFillColor = 2131755368;
			
			// aapt resource value: 0x7f0e0169
			public static int nearby_places = 2131755369;
			
			// aapt resource value: 0x7f0e016a
			public static int new_favourite = 2131755370;
			
			// aapt resource value: 0x7f0e016b
			public static int new_invitations = 2131755371;
			
			// aapt resource value: 0x7f0e016c
			public static int new_mobile_numbers = 2131755372;
			
			// aapt resource value: 0x7f0e016d
			public static int new_password = 2131755373;
			
			// aapt resource value: 0x7f0e016e
			public static int next = 2131755374;
			
			// aapt resource value: 0x7f0e016f
			public static int next_n_bookings = 2131755375;
			
			// aapt resource value: 0x7f0e0170
			public static int next_time = 2131755376;
			
			// aapt resource value: 0x7f0e0171
			public static int no = 2131755377;
			
			// aapt resource value: 0x7f0e0172
			public static int no_current_favorite = 2131755378;
			
			// aapt resource value: 0x7f0e0173
			public static int no_internet_connectivity = 2131755379;
			
			// aapt resource value: 0x7f0e0174
			public static int no_suitable_car_found = 2131755380;
			
			// aapt resource value: 0x7f0e0175
			public static int non_service_area = 2131755381;
			
			// aapt resource value: 0x7f0e0176
			public static int non_service_area_message = 2131755382;
			
			// aapt resource value: 0x7f0e0177
			public static int none = 2131755383;
			
			// aapt resource value: 0x7f0e0178
			public static int not_set = 2131755384;
			
			// aapt resource value: 0x7f0e0179
			public static int not_using = 2131755385;
			
			// aapt resource value: 0x7f0e017a
			public static int notes = 2131755386;
			
			// aapt resource value: 0x7f0e017b
			public static int notification = 2131755387;
			
			// aapt resource value: 0x7f0e017c
			public static int notification_settings = 2131755388;
			
			// aapt resource value: 0x7f0e017d
			public static int notification_settings_update_failed = 2131755389;
			
			// aapt resource value: 0x7f0e017e
			public static int now = 2131755390;
			
			// aapt resource value: 0x7f0e017f
			public static int number = 2131755391;
			
			// aapt resource value: 0x7f0e0180
			public static int ok = 2131755392;
			
			// aapt resource value: 0x7f0e0181
			public static int ok_and_update_default = 2131755393;
			
			// aapt resource value: 0x7f0e0182
			public static int on_approach_notifications = 2131755394;
			
			// aapt resource value: 0x7f0e0183
			public static int or = 2131755395;
			
			// aapt resource value: 0x7f0e0184
			public static int order_number = 2131755396;
			
			// aapt resource value: 0x7f0e0185
			public static int other = 2131755397;
			
			// aapt resource value: 0x7f0e0186
			public static int parentTrackerPrivacyPolicyCreateBookingMessage = 2131755398;
			
			// aapt resource value: 0x7f0e0187
			public static int parentTrackerPrivacyPolicyMessage = 2131755399;
			
			// aapt resource value: 0x7f0e0188
			public static int parent_tracker = 2131755400;
			
			// aapt resource value: 0x7f0e0189
			public static int parent_tracker_privacy = 2131755401;
			
			// aapt resource value: 0x7f0e018a
			public static int parental_pin = 2131755402;
			
			// aapt resource value: 0x7f0e018b
			public static int password = 2131755403;
			
			// aapt resource value: 0x7f0e018c
			public static int password_do_not_match = 2131755404;
			
			// aapt resource value: 0x7f0e018d
			public static int password_mismatch = 2131755405;
			
			// aapt resource value: 0x7f0e018e
			public static int password_toggle_content_description = 2131755406;
			
			// aapt resource value: 0x7f0e018f
			public static int password_update_failed = 2131755407;
			
			// aapt resource value: 0x7f0e0190
			public static int past = 2131755408;
			
			// aapt resource value: 0x7f0e0191
			public static int path_password_eye = 2131755409;
			
			// aapt resource value: 0x7f0e0192
			public static int path_password_eye_mask_strike_through = 2131755410;
			
			// aapt resource value: 0x7f0e0193
			public static int path_password_eye_mask_visible = 2131755411;
			
			// aapt resource value: 0x7f0e0194
			public static int path_password_strike_through = 2131755412;
			
			// aapt resource value: 0x7f0e0195
			public static int payment = 2131755413;
			
			// aapt resource value: 0x7f0e0196
			public static int payment_type = 2131755414;
			
			// aapt resource value: 0x7f0e0197
			public static int permission_location_rationale = 2131755415;
			
			// aapt resource value: 0x7f0e0198
			public static int permission_not_granted_terminating_app = 2131755416;
			
			// aapt resource value: 0x7f0e0199
			public static int pickup = 2131755417;
			
			// aapt resource value: 0x7f0e019a
			public static int pickup_address = 2131755418;
			
			// aapt resource value: 0x7f0e019b
			public static int pickup_address_confirm_message = 2131755419;
			
			// aapt resource value: 0x7f0e019c
			public static int pickup_time = 2131755420;
			
			// aapt resource value: 0x7f0e019d
			public static int pin = 2131755421;
			
			// aapt resource value: 0x7f0e019e
			public static int placeHolderTextColor = 2131755422;
			
			// aapt resource value: 0x7f0e019f
			public static int place_autocomplete_clear_button = 2131755423;
			
			// aapt resource value: 0x7f0e01a0
			public static int place_autocomplete_search_hint = 2131755424;
			
			// aapt resource value: 0x7f0e01a1
			public static int place_details = 2131755425;
			
			// aapt resource value: 0x7f0e01a2
			public static int please_confirm_your_booking_details = 2131755426;
			
			// aapt resource value: 0x7f0e01a3
			public static int please_enter_a_valid_email_address = 2131755427;
			
			// aapt resource value: 0x7f0e01a4
			public static int please_login_or_signup = 2131755428;
			
			// aapt resource value: 0x7f0e01a5
			public static int please_retry_again = 2131755429;
			
			// aapt resource value: 0x7f0e01a6
			public static int please_write_your_comments = 2131755430;
			
			// aapt resource value: 0x7f0e01a7
			public static int post_code = 2131755431;
			
			// aapt resource value: 0x7f0e01a8
			public static int preference_copied = 2131755432;
			
			// aapt resource value: 0x7f0e01a9
			public static int preferred_driver = 2131755433;
			
			// aapt resource value: 0x7f0e01aa
			public static int preferred_service = 2131755434;
			
			// aapt resource value: 0x7f0e01ab
			public static int privacy_policy = 2131755435;
			
			// aapt resource value: 0x7f0e01ac
			public static int problem_cancelling_booking = 2131755436;
			
			// aapt resource value: 0x7f0e01ad
			public static int profile = 2131755437;
			
			// aapt resource value: 0x7f0e01ae
			public static int profile_update_failed = 2131755438;
			
			// aapt resource value: 0x7f0e01af
			public static int promo_codes = 2131755439;
			
			// aapt resource value: 0x7f0e01b0
			public static int promocode = 2131755440;
			
			// aapt resource value: 0x7f0e01b1
			public static int promocode_optional = 2131755441;
			
			// aapt resource value: 0x7f0e01b2
			public static int promocode_verification_failed = 2131755442;
			
			// aapt resource value: 0x7f0e01b3
			public static int promotion_codes = 2131755443;
			
			// aapt resource value: 0x7f0e01b4
			public static int quote = 2131755444;
			
			// aapt resource value: 0x7f0e01b5
			public static int quote_for_trip = 2131755445;
			
			// aapt resource value: 0x7f0e01b6
			public static int rate_app = 2131755446;
			
			// aapt resource value: 0x7f0e01b7
			public static int rate_this_app = 2131755447;
			
			// aapt resource value: 0x7f0e01b8
			public static int rate_your_driver = 2131755448;
			
			// aapt resource value: 0x7f0e01b9
			public static int recent_locations = 2131755449;
			
			// aapt resource value: 0x7f0e01ba
			public static int register_cancellation_success = 2131755450;
			
			// aapt resource value: 0x7f0e01bb
			public static int registeredCardColorDefault = 2131755451;
			
			// aapt resource value: 0x7f0e01bc
			public static int registeredCardColorNormal = 2131755452;
			
			// aapt resource value: 0x7f0e01bd
			public static int registered_cards = 2131755453;
			
			// aapt resource value: 0x7f0e01be
			public static int registered_credit_card = 2131755454;
			
			// aapt resource value: 0x7f0e01bf
			public static int registration = 2131755455;
			
			// aapt resource value: 0x7f0e01c0
			public static int reject = 2131755456;
			
			// aapt resource value: 0x7f0e01c1
			public static int rejected = 2131755457;
			
			// aapt resource value: 0x7f0e01c2
			public static int remarks = 2131755458;
			
			// aapt resource value: 0x7f0e01c3
			public static int remove = 2131755459;
			
			// aapt resource value: 0x7f0e01c4
			public static int required = 2131755460;
			
			// aapt resource value: 0x7f0e01c5
			public static int requiredTextColor = 2131755461;
			
			// aapt resource value: 0x7f0e01c6
			public static int resend_invite = 2131755462;
			
			// aapt resource value: 0x7f0e01c7
			public static int resend_verification_code = 2131755463;
			
			// aapt resource value: 0x7f0e01c8
			public static int retrieve_my_code = 2131755464;
			
			// aapt resource value: 0x7f0e01c9
			public static int return_to_active = 2131755465;
			
			// aapt resource value: 0x7f0e01ca
			public static int revalidate_account = 2131755466;
			
			// aapt resource value: 0x7f0e01cb
			public static int ride_pay = 2131755467;
			
			// aapt resource value: 0x7f0e01cc
			public static int ridepay_booking_creation_error = 2131755468;
			
			// aapt resource value: 0x7f0e01cd
			public static int roaming = 2131755469;
			
			// aapt resource value: 0x7f0e01ce
			public static int save = 2131755470;
			
			// aapt resource value: 0x7f0e01cf
			public static int save_details = 2131755471;
			
			// aapt resource value: 0x7f0e01d0
			public static int scan_your_card = 2131755472;
			
			// aapt resource value: 0x7f0e01d1
			public static int search = 2131755473;
			
			// aapt resource value: 0x7f0e01d2
			public static int search_address = 2131755474;
			
			// aapt resource value: 0x7f0e01d3
			public static int search_contacts = 2131755475;
			
			// aapt resource value: 0x7f0e01d4
			public static int search_menu_title = 2131755476;
			
			// aapt resource value: 0x7f0e01d5
			public static int security_code = 2131755477;
			
			// aapt resource value: 0x7f0e01d6
			public static int security_code_for_driver = 2131755478;
			
			// aapt resource value: 0x7f0e01d7
			public static int security_code_info = 2131755479;
			
			// aapt resource value: 0x7f0e01d8
			public static int select = 2131755480;
			
			// aapt resource value: 0x7f0e01d9
			public static int select_booking_time = 2131755481;
			
			// aapt resource value: 0x7f0e01da
			public static int select_car_type = 2131755482;
			
			// aapt resource value: 0x7f0e01db
			public static int select_card = 2131755483;
			
			// aapt resource value: 0x7f0e01dc
			public static int select_copayment_type = 2131755484;
			
			// aapt resource value: 0x7f0e01dd
			public static int select_destination = 2131755485;
			
			// aapt resource value: 0x7f0e01de
			public static int select_payment_type = 2131755486;
			
			// aapt resource value: 0x7f0e01df
			public static int select_tip = 2131755487;
			
			// aapt resource value: 0x7f0e01e0
			public static int send_pin_to_mobile = 2131755488;
			
			// aapt resource value: 0x7f0e01e1
			public static int server_error = 2131755489;
			
			// aapt resource value: 0x7f0e01e2
			public static int service_not_available = 2131755490;
			
			// aapt resource value: 0x7f0e01e3
			public static int service_not_available_for_selected_car_type = 2131755491;
			
			// aapt resource value: 0x7f0e01e4
			public static int set_card_as_payment_method = 2131755492;
			
			// aapt resource value: 0x7f0e01e5
			public static int set_default_card = 2131755493;
			
			// aapt resource value: 0x7f0e01e6
			public static int settings = 2131755494;
			
			// aapt resource value: 0x7f0e01e7
			public static int settings_change_success = 2131755495;
			
			// aapt resource value: 0x7f0e01e8
			public static int share = 2131755496;
			
			// aapt resource value: 0x7f0e01e9
			public static int share_app = 2131755497;
			
			// aapt resource value: 0x7f0e01ea
			public static int short_password = 2131755498;
			
			// aapt resource value: 0x7f0e01eb
			public static int short_password_reg = 2131755499;
			
			// aapt resource value: 0x7f0e01ec
			public static int sign_up = 2131755500;
			
			// aapt resource value: 0x7f0e01ed
			public static int sign_up_failed = 2131755501;
			
			// aapt resource value: 0x7f0e01ee
			public static int sign_up_successful = 2131755502;
			
			// aapt resource value: 0x7f0e01ef
			public static int signup_verification_code_title = 2131755503;
			
			// aapt resource value: 0x7f0e01f0
			public static int skip = 2131755504;
			
			// aapt resource value: 0x7f0e01f1
			public static int skip_this_version = 2131755505;
			
			// aapt resource value: 0x7f0e01f2
			public static int sms_on_approach = 2131755506;
			
			// aapt resource value: 0x7f0e01f3
			public static int sound_notifications = 2131755507;
			
			// aapt resource value: 0x7f0e01f4
			public static int split = 2131755508;
			
			// aapt resource value: 0x7f0e01f5
			public static int split_fare = 2131755509;
			
			// aapt resource value: 0x7f0e01f6
			public static int split_payment_update_failed = 2131755510;
			
			// aapt resource value: 0x7f0e01f7
			public static int split_payments = 2131755511;
			
			// aapt resource value: 0x7f0e01f8
			public static int standard_cost_centre = 2131755512;
			
			// aapt resource value: 0x7f0e01f9
			public static int standard_notes_header_title = 2131755513;
			
			// aapt resource value: 0x7f0e01fa
			public static int state = 2131755514;
			
			// aapt resource value: 0x7f0e01fb
			public static int status_accepted = 2131755515;
			
			// aapt resource value: 0x7f0e01fc
			public static int status_auto_discard = 2131755516;
			
			// aapt resource value: 0x7f0e01fd
			public static int status_bar_notification_info_overflow = 2131755517;
			
			// aapt resource value: 0x7f0e01fe
			public static int status_booked = 2131755518;
			
			// aapt resource value: 0x7f0e01ff
			public static int status_booking_invite = 2131755519;
			
			// aapt resource value: 0x7f0e0200
			public static int status_cancelled = 2131755520;
			
			// aapt resource value: 0x7f0e0201
			public static int status_cancelling = 2131755521;
			
			// aapt resource value: 0x7f0e0202
			public static int status_completed = 2131755522;
			
			// aapt resource value: 0x7f0e0203
			public static int status_creating = 2131755523;
			
			// aapt resource value: 0x7f0e0204
			public static int status_new = 2131755524;
			
			// aapt resource value: 0x7f0e0205
			public static int status_no_pickup = 2131755525;
			
			// aapt resource value: 0x7f0e0206
			public static int status_past = 2131755526;
			
			// aapt resource value: 0x7f0e0207
			public static int status_picked_up = 2131755527;
			
			// aapt resource value: 0x7f0e0208
			public static int status_unknown = 2131755528;
			
			// aapt resource value: 0x7f0e0209
			public static int street_name = 2131755529;
			
			// aapt resource value: 0x7f0e020a
			public static int submit = 2131755530;
			
			// aapt resource value: 0x7f0e020b
			public static int submit_rating = 2131755531;
			
			// aapt resource value: 0x7f0e020c
			public static int suburb = 2131755532;
			
			// aapt resource value: 0x7f0e020d
			public static int summary_collapsed_preference_list = 2131755533;
			
			// aapt resource value: 0x7f0e020e
			public static int termsAndConditionsText = 2131755534;
			
			// aapt resource value: 0x7f0e020f
			public static int terms_and_conditions = 2131755535;
			
			// aapt resource value: 0x7f0e0210
			public static int thank_you_for_your_feedback = 2131755536;
			
			// aapt resource value: 0x7f0e0211
			public static int thanks_for_your_feedback = 2131755537;
			
			// aapt resource value: 0x7f0e0212
			public static int tip = 2131755538;
			
			// aapt resource value: 0x7f0e0213
			public static int tips = 2131755539;
			
			// aapt resource value: 0x7f0e0214
			public static int trackLorlaZaPinSent = 2131755540;
			
			// aapt resource value: 0x7f0e0215
			public static int track_lorlaza = 2131755541;
			
			// aapt resource value: 0x7f0e0216
			public static int tracking_contact_number = 2131755542;
			
			// aapt resource value: 0x7f0e0217
			public static int tracking_details = 2131755543;
			
			// aapt resource value: 0x7f0e0218
			public static int transaction_approved = 2131755544;
			
			// aapt resource value: 0x7f0e0219
			public static int transaction_approved_message = 2131755545;
			
			// aapt resource value: 0x7f0e021a
			public static int transaction_approved_multi_transactions_message = 2131755546;
			
			// aapt resource value: 0x7f0e021b
			public static int transaction_declined = 2131755547;
			
			// aapt resource value: 0x7f0e021c
			public static int transaction_declined_message = 2131755548;
			
			// aapt resource value: 0x7f0e021d
			public static int trip_summary = 2131755549;
			
			// aapt resource value: 0x7f0e021e
			public static int twitter = 2131755550;
			
			// aapt resource value: 0x7f0e021f
			public static int type_cards_are_not_supported = 2131755551;
			
			// aapt resource value: 0x7f0e0220
			public static int unable_to_call = 2131755552;
			
			// aapt resource value: 0x7f0e0221
			public static int unable_to_email_password = 2131755553;
			
			// aapt resource value: 0x7f0e0222
			public static int unable_to_estimate = 2131755554;
			
			// aapt resource value: 0x7f0e0223
			public static int unable_to_login = 2131755555;
			
			// aapt resource value: 0x7f0e0224
			public static int unable_to_message = 2131755556;
			
			// aapt resource value: 0x7f0e0225
			public static int unable_to_process_request = 2131755557;
			
			// aapt resource value: 0x7f0e0226
			public static int unable_to_scan = 2131755558;
			
			// aapt resource value: 0x7f0e0227
			public static int unit_number = 2131755559;
			
			// aapt resource value: 0x7f0e0228
			public static int update = 2131755560;
			
			// aapt resource value: 0x7f0e0229
			public static int update_available = 2131755561;
			
			// aapt resource value: 0x7f0e022a
			public static int update_default_and_book = 2131755562;
			
			// aapt resource value: 0x7f0e022b
			public static int update_expired_card_details = 2131755563;
			
			// aapt resource value: 0x7f0e022c
			public static int update_password = 2131755564;
			
			// aapt resource value: 0x7f0e022d
			public static int update_payment_and_book = 2131755565;
			
			// aapt resource value: 0x7f0e022e
			public static int update_tip_from = 2131755566;
			
			// aapt resource value: 0x7f0e022f
			public static int update_to_appstore = 2131755567;
			
			// aapt resource value: 0x7f0e0230
			public static int updating_pickup_location = 2131755568;
			
			// aapt resource value: 0x7f0e0231
			public static int user_num = 2131755569;
			
			// aapt resource value: 0x7f0e0232
			public static int user_number = 2131755570;
			
			// aapt resource value: 0x7f0e0233
			public static int user_pin = 2131755571;
			
			// aapt resource value: 0x7f0e0234
			public static int @using = 2131755572;
			
			// aapt resource value: 0x7f0e0235
			public static int v7_preference_off = 2131755573;
			
			// aapt resource value: 0x7f0e0236
			public static int v7_preference_on = 2131755574;
			
			// aapt resource value: 0x7f0e0237
			public static int verification_code = 2131755575;
			
			// aapt resource value: 0x7f0e0238
			public static int verification_failed = 2131755576;
			
			// aapt resource value: 0x7f0e0239
			public static int version = 2131755577;
			
			// aapt resource value: 0x7f0e023a
			public static int waiting = 2131755578;
			
			// aapt resource value: 0x7f0e023b
			public static int work = 2131755579;
			
			// aapt resource value: 0x7f0e023c
			public static int yes = 2131755580;
			
			// aapt resource value: 0x7f0e023d
			public static int yes_cancel_booking = 2131755581;
			
			// aapt resource value: 0x7f0e023e
			public static int yes_send_email = 2131755582;
			
			// aapt resource value: 0x7f0e023f
			public static int you_currently_have_booking = 2131755583;
			
			// aapt resource value: 0x7f0e0240
			public static int your_promo_codes = 2131755584;
			
			// aapt resource value: 0x7f100241
			public static int checking_address = 2131755585;
			
			// aapt resource value: 0x7f100242
			public static int dismiss = 2131755586;
			
			// aapt resource value: 0x7f100243
			public static int fare_estimate_price_quote_disclaimer = 2131755587;
			
			// aapt resource value: 0x7f100244
			public static int invalid_pickup_destination = 2131755588;
			
			// aapt resource value: 0x7f100245
			public static int invalid_prearranged_trip_information = 2131755589;
			
			// aapt resource value: 0x7f100246
			public static int invalid_two_stops = 2131755590;
			
			// aapt resource value: 0x7f100247
			public static int message_no_service_estimates = 2131755591;
			
			// aapt resource value: 0x7f100248
			public static int nearby_car_fulfillment_message = 2131755592;
			
			// aapt resource value: 0x7f100249
			public static int no_quote = 2131755593;
			
			// aapt resource value: 0x7f10024a
			public static int not_servicing_lower_case = 2131755594;
			
			// aapt resource value: 0x7f10024b
			public static int only_quote_for_distance_services = 2131755595;
			
			// aapt resource value: 0x7f10024c
			public static int only_quote_for_predispatch = 2131755596;
			
			// aapt resource value: 0x7f10024d
			public static int only_quote_for_rate_services = 2131755597;
			
			// aapt resource value: 0x7f10024e
			public static int price_quote = 2131755598;
			
			// aapt resource value: 0x7f10024f
			public static int request_asap = 2131755599;
			
			// aapt resource value: 0x7f100250
			public static int request_pickup_time = 2131755600;
			
			// aapt resource value: 0x7f100251
			public static int title_email_address = 2131755601;
			
			// aapt resource value: 0x7f100252
			public static int title_favorite_airport = 2131755602;
			
			// aapt resource value: 0x7f100253
			public static int unauthorized_pickup_location = 2131755603;
			
			// aapt resource value: 0x7f100254
			public static int updated_split_payment_success = 2131755604;
			
			// aapt resource value: 0x7f100255
			public static int valid_pickup_time_selection = 2131755605;
			
			// aapt resource value: 0x7f100280
			public static int card_remove_failed = 2131755648;
			
			// aapt resource value: 0x7f100281
			public static int card_update_failed = 2131755649;
			
			// aapt resource value: 0x7f100282
			public static int account_details_required = 2131755650;
			
			// aapt resource value: 0x7f100300
			public static int booking_options = 2131755776;
			
			// aapt resource value: 0x7f100301
			public static int split_payment_invitation = 2131755777;
			
			// aapt resource value: 0x7f100302
			public static int decline = 2131755778;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
	}
}
#pragma warning restore 1591
