#pragma warning disable 1591

[assembly: global::Android.Runtime.ResourceDesignerAttribute("NordeRo.GlobalBooker.Resource", IsApplication=true)]

namespace NordeRo.GlobalBooker {
	
	
	public partial class Resource {
		
		public partial class Drawable {

			// aapt resource value: 0x7f080006
			public static int abc_ab_share_pack_mtrl_alpha = 2131230726;

			// aapt resource value: 0x7f080007
			public static int abc_action_bar_item_background_material = 2131230727;

			// aapt resource value: 0x7f080008
			public static int abc_btn_borderless_material = 2131230728;

			// aapt resource value: 0x7f080009
			public static int abc_btn_check_material = 2131230729;

			// aapt resource value: 0x7f08000a
			public static int abc_btn_check_material_anim = 2131230730;

			// aapt resource value: 0x7f08000b
			public static int abc_btn_check_to_on_mtrl_000 = 2131230731;

			// aapt resource value: 0x7f08000c
			public static int abc_btn_check_to_on_mtrl_015 = 2131230732;

			// aapt resource value: 0x7f08000d
			public static int abc_btn_colored_material = 2131230733;

			// aapt resource value: 0x7f08000e
			public static int abc_btn_default_mtrl_shape = 2131230734;

			// aapt resource value: 0x7f08000f
			public static int abc_btn_radio_material = 2131230735;

			// aapt resource value: 0x7f080010
			public static int abc_btn_radio_material_anim = 2131230736;

			// aapt resource value: 0x7f080011
			public static int abc_btn_radio_to_on_mtrl_000 = 2131230737;

			// aapt resource value: 0x7f080012
			public static int abc_btn_radio_to_on_mtrl_015 = 2131230738;

			// aapt resource value: 0x7f080013
			public static int abc_btn_switch_to_on_mtrl_00001 = 2131230739;

			// aapt resource value: 0x7f080014
			public static int abc_btn_switch_to_on_mtrl_00012 = 2131230740;

			// aapt resource value: 0x7f080015
			public static int abc_cab_background_internal_bg = 2131230741;

			// aapt resource value: 0x7f080016
			public static int abc_cab_background_top_material = 2131230742;

			// aapt resource value: 0x7f080017
			public static int abc_cab_background_top_mtrl_alpha = 2131230743;

			// aapt resource value: 0x7f080018
			public static int abc_control_background_material = 2131230744;

			// aapt resource value: 0x7f080019
			public static int abc_dialog_material_background = 2131230745;

			// aapt resource value: 0x7f08001a
			public static int abc_edit_text_material = 2131230746;

			// aapt resource value: 0x7f08001b
			public static int abc_ic_ab_back_material = 2131230747;

			// aapt resource value: 0x7f08001c
			public static int abc_ic_arrow_drop_right_black_24dp = 2131230748;

			// aapt resource value: 0x7f08001d
			public static int abc_ic_clear_material = 2131230749;

			// aapt resource value: 0x7f08001e
			public static int abc_ic_commit_search_api_mtrl_alpha = 2131230750;

			// aapt resource value: 0x7f08001f
			public static int abc_ic_go_search_api_material = 2131230751;

			// aapt resource value: 0x7f080020
			public static int abc_ic_menu_copy_mtrl_am_alpha = 2131230752;

			// aapt resource value: 0x7f080021
			public static int abc_ic_menu_cut_mtrl_alpha = 2131230753;

			// aapt resource value: 0x7f080022
			public static int abc_ic_menu_overflow_material = 2131230754;

			// aapt resource value: 0x7f080023
			public static int abc_ic_menu_paste_mtrl_am_alpha = 2131230755;

			// aapt resource value: 0x7f080024
			public static int abc_ic_menu_selectall_mtrl_alpha = 2131230756;

			// aapt resource value: 0x7f080025
			public static int abc_ic_menu_share_mtrl_alpha = 2131230757;

			// aapt resource value: 0x7f080026
			public static int abc_ic_search_api_material = 2131230758;

			// aapt resource value: 0x7f080027
			public static int abc_ic_star_black_16dp = 2131230759;

			// aapt resource value: 0x7f080028
			public static int abc_ic_star_black_36dp = 2131230760;

			// aapt resource value: 0x7f080029
			public static int abc_ic_star_black_48dp = 2131230761;

			// aapt resource value: 0x7f08002a
			public static int abc_ic_star_half_black_16dp = 2131230762;

			// aapt resource value: 0x7f08002b
			public static int abc_ic_star_half_black_36dp = 2131230763;

			// aapt resource value: 0x7f08002c
			public static int abc_ic_star_half_black_48dp = 2131230764;

			// aapt resource value: 0x7f08002d
			public static int abc_ic_voice_search_api_material = 2131230765;

			// aapt resource value: 0x7f08002e
			public static int abc_item_background_holo_dark = 2131230766;

			// aapt resource value: 0x7f08002f
			public static int abc_item_background_holo_light = 2131230767;

			// aapt resource value: 0x7f080030
			public static int abc_list_divider_material = 2131230768;

			// aapt resource value: 0x7f080031
			public static int abc_list_divider_mtrl_alpha = 2131230769;

			// aapt resource value: 0x7f080032
			public static int abc_list_focused_holo = 2131230770;

			// aapt resource value: 0x7f080033
			public static int abc_list_longpressed_holo = 2131230771;

			// aapt resource value: 0x7f080034
			public static int abc_list_pressed_holo_dark = 2131230772;

			// aapt resource value: 0x7f080035
			public static int abc_list_pressed_holo_light = 2131230773;

			// aapt resource value: 0x7f080036
			public static int abc_list_selector_background_transition_holo_dark = 2131230774;

			// aapt resource value: 0x7f080037
			public static int abc_list_selector_background_transition_holo_light = 2131230775;

			// aapt resource value: 0x7f080038
			public static int abc_list_selector_disabled_holo_dark = 2131230776;

			// aapt resource value: 0x7f080039
			public static int abc_list_selector_disabled_holo_light = 2131230777;

			// aapt resource value: 0x7f08003a
			public static int abc_list_selector_holo_dark = 2131230778;

			// aapt resource value: 0x7f08003b
			public static int abc_list_selector_holo_light = 2131230779;

			// aapt resource value: 0x7f08003c
			public static int abc_menu_hardkey_panel_mtrl_mult = 2131230780;

			// aapt resource value: 0x7f08003d
			public static int abc_popup_background_mtrl_mult = 2131230781;

			// aapt resource value: 0x7f08003e
			public static int abc_ratingbar_indicator_material = 2131230782;

			// aapt resource value: 0x7f08003f
			public static int abc_ratingbar_material = 2131230783;

			// aapt resource value: 0x7f080040
			public static int abc_ratingbar_small_material = 2131230784;

			// aapt resource value: 0x7f080041
			public static int abc_scrubber_control_off_mtrl_alpha = 2131230785;

			// aapt resource value: 0x7f080042
			public static int abc_scrubber_control_to_pressed_mtrl_000 = 2131230786;

			// aapt resource value: 0x7f080043
			public static int abc_scrubber_control_to_pressed_mtrl_005 = 2131230787;

			// aapt resource value: 0x7f080044
			public static int abc_scrubber_primary_mtrl_alpha = 2131230788;

			// aapt resource value: 0x7f080045
			public static int abc_scrubber_track_mtrl_alpha = 2131230789;

			// aapt resource value: 0x7f080046
			public static int abc_seekbar_thumb_material = 2131230790;

			// aapt resource value: 0x7f080047
			public static int abc_seekbar_tick_mark_material = 2131230791;

			// aapt resource value: 0x7f080048
			public static int abc_seekbar_track_material = 2131230792;

			// aapt resource value: 0x7f080049
			public static int abc_spinner_mtrl_am_alpha = 2131230793;

			// aapt resource value: 0x7f08004a
			public static int abc_spinner_textfield_background_material = 2131230794;

			// aapt resource value: 0x7f08004b
			public static int abc_switch_thumb_material = 2131230795;

			// aapt resource value: 0x7f08004c
			public static int abc_switch_track_mtrl_alpha = 2131230796;

			// aapt resource value: 0x7f08004d
			public static int abc_tab_indicator_material = 2131230797;

			// aapt resource value: 0x7f08004e
			public static int abc_tab_indicator_mtrl_alpha = 2131230798;

			// aapt resource value: 0x7f080056
			public static int abc_textfield_activated_mtrl_alpha = 2131230806;

			// aapt resource value: 0x7f080057
			public static int abc_textfield_default_mtrl_alpha = 2131230807;

			// aapt resource value: 0x7f080058
			public static int abc_textfield_search_activated_mtrl_alpha = 2131230808;

			// aapt resource value: 0x7f080059
			public static int abc_textfield_search_default_mtrl_alpha = 2131230809;

			// aapt resource value: 0x7f08005a
			public static int abc_textfield_search_material = 2131230810;

			// aapt resource value: 0x7f08004f
			public static int abc_text_cursor_material = 2131230799;

			// aapt resource value: 0x7f080050
			public static int abc_text_select_handle_left_mtrl_dark = 2131230800;

			// aapt resource value: 0x7f080051
			public static int abc_text_select_handle_left_mtrl_light = 2131230801;

			// aapt resource value: 0x7f080052
			public static int abc_text_select_handle_middle_mtrl_dark = 2131230802;

			// aapt resource value: 0x7f080053
			public static int abc_text_select_handle_middle_mtrl_light = 2131230803;

			// aapt resource value: 0x7f080054
			public static int abc_text_select_handle_right_mtrl_dark = 2131230804;

			// aapt resource value: 0x7f080055
			public static int abc_text_select_handle_right_mtrl_light = 2131230805;

			// aapt resource value: 0x7f08005b
			public static int abc_vector_test = 2131230811;

			// aapt resource value: 0x7f08005c
			public static int amu_bubble_mask = 2131230812;

			// aapt resource value: 0x7f08005d
			public static int amu_bubble_shadow = 2131230813;

			// aapt resource value: 0x7f08005e
			public static int avd_hide_password = 2131230814;

			// aapt resource value: 0x7f08005f
			public static int avd_show_password = 2131230815;

			// aapt resource value: 0x7f080060
			public static int booking_details_divider = 2131230816;

			// aapt resource value: 0x7f080061
			public static int btn_checkbox_checked_mtrl = 2131230817;

			// aapt resource value: 0x7f080062
			public static int btn_checkbox_checked_to_unchecked_mtrl_animation = 2131230818;

			// aapt resource value: 0x7f080063
			public static int btn_checkbox_unchecked_mtrl = 2131230819;

			// aapt resource value: 0x7f080064
			public static int btn_checkbox_unchecked_to_checked_mtrl_animation = 2131230820;

			// aapt resource value: 0x7f080065
			public static int btn_radio_off_mtrl = 2131230821;

			// aapt resource value: 0x7f080066
			public static int btn_radio_off_to_on_mtrl_animation = 2131230822;

			// aapt resource value: 0x7f080067
			public static int btn_radio_on_mtrl = 2131230823;

			// aapt resource value: 0x7f080068
			public static int btn_radio_on_to_off_mtrl_animation = 2131230824;

			// aapt resource value: 0x7f080069
			public static int button_bar_image_more = 2131230825;

			// aapt resource value: 0x7f08006a
			public static int cio_card_io_logo = 2131230826;

			// aapt resource value: 0x7f08006b
			public static int cio_ic_amex = 2131230827;

			// aapt resource value: 0x7f08006c
			public static int cio_ic_discover = 2131230828;

			// aapt resource value: 0x7f08006d
			public static int cio_ic_jcb = 2131230829;

			// aapt resource value: 0x7f08006e
			public static int cio_ic_mastercard = 2131230830;

			// aapt resource value: 0x7f08006f
			public static int cio_ic_paypal_monogram = 2131230831;

			// aapt resource value: 0x7f080070
			public static int cio_ic_visa = 2131230832;

			// aapt resource value: 0x7f080071
			public static int cio_paypal_logo = 2131230833;

			// aapt resource value: 0x7f080072
			public static int com_facebook_auth_dialog_background = 2131230834;

			// aapt resource value: 0x7f080073
			public static int com_facebook_auth_dialog_cancel_background = 2131230835;

			// aapt resource value: 0x7f080074
			public static int com_facebook_auth_dialog_header_background = 2131230836;

			// aapt resource value: 0x7f080075
			public static int com_facebook_button_background = 2131230837;

			// aapt resource value: 0x7f080076
			public static int com_facebook_button_icon = 2131230838;

			// aapt resource value: 0x7f080077
			public static int com_facebook_button_like_background = 2131230839;

			// aapt resource value: 0x7f080078
			public static int com_facebook_button_like_icon_selected = 2131230840;

			// aapt resource value: 0x7f080079
			public static int com_facebook_button_send_background = 2131230841;

			// aapt resource value: 0x7f08007a
			public static int com_facebook_button_send_icon_blue = 2131230842;

			// aapt resource value: 0x7f08007b
			public static int com_facebook_button_send_icon_white = 2131230843;

			// aapt resource value: 0x7f08007c
			public static int com_facebook_close = 2131230844;

			// aapt resource value: 0x7f08007d
			public static int com_facebook_favicon_blue = 2131230845;

			// aapt resource value: 0x7f08007e
			public static int com_facebook_profile_picture_blank_portrait = 2131230846;

			// aapt resource value: 0x7f08007f
			public static int com_facebook_profile_picture_blank_square = 2131230847;

			// aapt resource value: 0x7f080080
			public static int com_facebook_send_button_icon = 2131230848;

			// aapt resource value: 0x7f080081
			public static int com_facebook_tooltip_black_background = 2131230849;

			// aapt resource value: 0x7f080082
			public static int com_facebook_tooltip_black_bottomnub = 2131230850;

			// aapt resource value: 0x7f080083
			public static int com_facebook_tooltip_black_topnub = 2131230851;

			// aapt resource value: 0x7f080084
			public static int com_facebook_tooltip_black_xout = 2131230852;

			// aapt resource value: 0x7f080085
			public static int com_facebook_tooltip_blue_background = 2131230853;

			// aapt resource value: 0x7f080086
			public static int com_facebook_tooltip_blue_bottomnub = 2131230854;

			// aapt resource value: 0x7f080087
			public static int com_facebook_tooltip_blue_topnub = 2131230855;

			// aapt resource value: 0x7f080088
			public static int com_facebook_tooltip_blue_xout = 2131230856;

			// aapt resource value: 0x7f080089
			public static int common_full_open_on_phone = 2131230857;

			// aapt resource value: 0x7f08008a
			public static int common_google_signin_btn_icon_dark = 2131230858;

			// aapt resource value: 0x7f08008b
			public static int common_google_signin_btn_icon_dark_focused = 2131230859;

			// aapt resource value: 0x7f08008c
			public static int common_google_signin_btn_icon_dark_normal = 2131230860;

			// aapt resource value: 0x7f08008d
			public static int common_google_signin_btn_icon_dark_normal_background = 2131230861;

			// aapt resource value: 0x7f08008e
			public static int common_google_signin_btn_icon_disabled = 2131230862;

			// aapt resource value: 0x7f08008f
			public static int common_google_signin_btn_icon_light = 2131230863;

			// aapt resource value: 0x7f080090
			public static int common_google_signin_btn_icon_light_focused = 2131230864;

			// aapt resource value: 0x7f080091
			public static int common_google_signin_btn_icon_light_normal = 2131230865;

			// aapt resource value: 0x7f080092
			public static int common_google_signin_btn_icon_light_normal_background = 2131230866;

			// aapt resource value: 0x7f080093
			public static int common_google_signin_btn_text_dark = 2131230867;

			// aapt resource value: 0x7f080094
			public static int common_google_signin_btn_text_dark_focused = 2131230868;

			// aapt resource value: 0x7f080095
			public static int common_google_signin_btn_text_dark_normal = 2131230869;

			// aapt resource value: 0x7f080096
			public static int common_google_signin_btn_text_dark_normal_background = 2131230870;

			// aapt resource value: 0x7f080097
			public static int common_google_signin_btn_text_disabled = 2131230871;

			// aapt resource value: 0x7f080098
			public static int common_google_signin_btn_text_light = 2131230872;

			// aapt resource value: 0x7f080099
			public static int common_google_signin_btn_text_light_focused = 2131230873;

			// aapt resource value: 0x7f08009a
			public static int common_google_signin_btn_text_light_normal = 2131230874;

			// aapt resource value: 0x7f08009b
			public static int common_google_signin_btn_text_light_normal_background = 2131230875;

			// aapt resource value: 0x7f08009c
			public static int deleteItemBackground = 2131230876;

			// aapt resource value: 0x7f08009d
			public static int design_bottom_navigation_item_background = 2131230877;

			// aapt resource value: 0x7f08009e
			public static int design_fab_background = 2131230878;

			// aapt resource value: 0x7f08009f
			public static int design_ic_visibility = 2131230879;

			// aapt resource value: 0x7f0800a0
			public static int design_ic_visibility_off = 2131230880;

			// aapt resource value: 0x7f0800a1
			public static int design_password_eye = 2131230881;

			// aapt resource value: 0x7f0800a2
			public static int design_snackbar_background = 2131230882;

			// aapt resource value: 0x7f0800a3
			public static int driverFeedbackRoundedButton = 2131230883;

			// aapt resource value: 0x7f0800a4
			public static int facebookButtonBackground = 2131230884;

			// aapt resource value: 0x7f0800a5
			public static int googleg_disabled_color_18 = 2131230885;

			// aapt resource value: 0x7f0800a6
			public static int googleg_standard_color_18 = 2131230886;

			// aapt resource value: 0x7f0800a7
			public static int ic_arrow_down_24dp = 2131230887;

			// aapt resource value: 0x7f0800a8
			public static int ic_audiotrack_dark = 2131230888;

			// aapt resource value: 0x7f0800a9
			public static int ic_audiotrack_light = 2131230889;

			// aapt resource value: 0x7f0800aa
			public static int ic_checked_checkbox = 2131230890;

			// aapt resource value: 0x7f0800ab
			public static int ic_dialog_close_dark = 2131230891;

			// aapt resource value: 0x7f0800ac
			public static int ic_dialog_close_light = 2131230892;

			// aapt resource value: 0x7f0800ad
			public static int ic_group_collapse_00 = 2131230893;

			// aapt resource value: 0x7f0800ae
			public static int ic_group_collapse_01 = 2131230894;

			// aapt resource value: 0x7f0800af
			public static int ic_group_collapse_02 = 2131230895;

			// aapt resource value: 0x7f0800b0
			public static int ic_group_collapse_03 = 2131230896;

			// aapt resource value: 0x7f0800b1
			public static int ic_group_collapse_04 = 2131230897;

			// aapt resource value: 0x7f0800b2
			public static int ic_group_collapse_05 = 2131230898;

			// aapt resource value: 0x7f0800b3
			public static int ic_group_collapse_06 = 2131230899;

			// aapt resource value: 0x7f0800b4
			public static int ic_group_collapse_07 = 2131230900;

			// aapt resource value: 0x7f0800b5
			public static int ic_group_collapse_08 = 2131230901;

			// aapt resource value: 0x7f0800b6
			public static int ic_group_collapse_09 = 2131230902;

			// aapt resource value: 0x7f0800b7
			public static int ic_group_collapse_10 = 2131230903;

			// aapt resource value: 0x7f0800b8
			public static int ic_group_collapse_11 = 2131230904;

			// aapt resource value: 0x7f0800b9
			public static int ic_group_collapse_12 = 2131230905;

			// aapt resource value: 0x7f0800ba
			public static int ic_group_collapse_13 = 2131230906;

			// aapt resource value: 0x7f0800bb
			public static int ic_group_collapse_14 = 2131230907;

			// aapt resource value: 0x7f0800bc
			public static int ic_group_collapse_15 = 2131230908;

			// aapt resource value: 0x7f0800bd
			public static int ic_group_expand_00 = 2131230909;

			// aapt resource value: 0x7f0800be
			public static int ic_group_expand_01 = 2131230910;

			// aapt resource value: 0x7f0800bf
			public static int ic_group_expand_02 = 2131230911;

			// aapt resource value: 0x7f0800c0
			public static int ic_group_expand_03 = 2131230912;

			// aapt resource value: 0x7f0800c1
			public static int ic_group_expand_04 = 2131230913;

			// aapt resource value: 0x7f0800c2
			public static int ic_group_expand_05 = 2131230914;

			// aapt resource value: 0x7f0800c3
			public static int ic_group_expand_06 = 2131230915;

			// aapt resource value: 0x7f0800c4
			public static int ic_group_expand_07 = 2131230916;

			// aapt resource value: 0x7f0800c5
			public static int ic_group_expand_08 = 2131230917;

			// aapt resource value: 0x7f0800c6
			public static int ic_group_expand_09 = 2131230918;

			// aapt resource value: 0x7f0800c7
			public static int ic_group_expand_10 = 2131230919;

			// aapt resource value: 0x7f0800c8
			public static int ic_group_expand_11 = 2131230920;

			// aapt resource value: 0x7f0800c9
			public static int ic_group_expand_12 = 2131230921;

			// aapt resource value: 0x7f0800ca
			public static int ic_group_expand_13 = 2131230922;

			// aapt resource value: 0x7f0800cb
			public static int ic_group_expand_14 = 2131230923;

			// aapt resource value: 0x7f0800cc
			public static int ic_group_expand_15 = 2131230924;

			// aapt resource value: 0x7f0800cd
			public static int ic_media_pause_dark = 2131230925;

			// aapt resource value: 0x7f0800ce
			public static int ic_media_pause_light = 2131230926;

			// aapt resource value: 0x7f0800cf
			public static int ic_media_play_dark = 2131230927;

			// aapt resource value: 0x7f0800d0
			public static int ic_media_play_light = 2131230928;

			// aapt resource value: 0x7f0800d1
			public static int ic_media_stop_dark = 2131230929;

			// aapt resource value: 0x7f0800d2
			public static int ic_media_stop_light = 2131230930;

			// aapt resource value: 0x7f0800d3
			public static int ic_mr_button_connected_00_dark = 2131230931;

			// aapt resource value: 0x7f0800d4
			public static int ic_mr_button_connected_00_light = 2131230932;

			// aapt resource value: 0x7f0800d5
			public static int ic_mr_button_connected_01_dark = 2131230933;

			// aapt resource value: 0x7f0800d6
			public static int ic_mr_button_connected_01_light = 2131230934;

			// aapt resource value: 0x7f0800d7
			public static int ic_mr_button_connected_02_dark = 2131230935;

			// aapt resource value: 0x7f0800d8
			public static int ic_mr_button_connected_02_light = 2131230936;

			// aapt resource value: 0x7f0800d9
			public static int ic_mr_button_connected_03_dark = 2131230937;

			// aapt resource value: 0x7f0800da
			public static int ic_mr_button_connected_03_light = 2131230938;

			// aapt resource value: 0x7f0800db
			public static int ic_mr_button_connected_04_dark = 2131230939;

			// aapt resource value: 0x7f0800dc
			public static int ic_mr_button_connected_04_light = 2131230940;

			// aapt resource value: 0x7f0800dd
			public static int ic_mr_button_connected_05_dark = 2131230941;

			// aapt resource value: 0x7f0800de
			public static int ic_mr_button_connected_05_light = 2131230942;

			// aapt resource value: 0x7f0800df
			public static int ic_mr_button_connected_06_dark = 2131230943;

			// aapt resource value: 0x7f0800e0
			public static int ic_mr_button_connected_06_light = 2131230944;

			// aapt resource value: 0x7f0800e1
			public static int ic_mr_button_connected_07_dark = 2131230945;

			// aapt resource value: 0x7f0800e2
			public static int ic_mr_button_connected_07_light = 2131230946;

			// aapt resource value: 0x7f0800e3
			public static int ic_mr_button_connected_08_dark = 2131230947;

			// aapt resource value: 0x7f0800e4
			public static int ic_mr_button_connected_08_light = 2131230948;

			// aapt resource value: 0x7f0800e5
			public static int ic_mr_button_connected_09_dark = 2131230949;

			// aapt resource value: 0x7f0800e6
			public static int ic_mr_button_connected_09_light = 2131230950;

			// aapt resource value: 0x7f0800e7
			public static int ic_mr_button_connected_10_dark = 2131230951;

			// aapt resource value: 0x7f0800e8
			public static int ic_mr_button_connected_10_light = 2131230952;

			// aapt resource value: 0x7f0800e9
			public static int ic_mr_button_connected_11_dark = 2131230953;

			// aapt resource value: 0x7f0800ea
			public static int ic_mr_button_connected_11_light = 2131230954;

			// aapt resource value: 0x7f0800eb
			public static int ic_mr_button_connected_12_dark = 2131230955;

			// aapt resource value: 0x7f0800ec
			public static int ic_mr_button_connected_12_light = 2131230956;

			// aapt resource value: 0x7f0800ed
			public static int ic_mr_button_connected_13_dark = 2131230957;

			// aapt resource value: 0x7f0800ee
			public static int ic_mr_button_connected_13_light = 2131230958;

			// aapt resource value: 0x7f0800ef
			public static int ic_mr_button_connected_14_dark = 2131230959;

			// aapt resource value: 0x7f0800f0
			public static int ic_mr_button_connected_14_light = 2131230960;

			// aapt resource value: 0x7f0800f1
			public static int ic_mr_button_connected_15_dark = 2131230961;

			// aapt resource value: 0x7f0800f2
			public static int ic_mr_button_connected_15_light = 2131230962;

			// aapt resource value: 0x7f0800f3
			public static int ic_mr_button_connected_16_dark = 2131230963;

			// aapt resource value: 0x7f0800f4
			public static int ic_mr_button_connected_16_light = 2131230964;

			// aapt resource value: 0x7f0800f5
			public static int ic_mr_button_connected_17_dark = 2131230965;

			// aapt resource value: 0x7f0800f6
			public static int ic_mr_button_connected_17_light = 2131230966;

			// aapt resource value: 0x7f0800f7
			public static int ic_mr_button_connected_18_dark = 2131230967;

			// aapt resource value: 0x7f0800f8
			public static int ic_mr_button_connected_18_light = 2131230968;

			// aapt resource value: 0x7f0800f9
			public static int ic_mr_button_connected_19_dark = 2131230969;

			// aapt resource value: 0x7f0800fa
			public static int ic_mr_button_connected_19_light = 2131230970;

			// aapt resource value: 0x7f0800fb
			public static int ic_mr_button_connected_20_dark = 2131230971;

			// aapt resource value: 0x7f0800fc
			public static int ic_mr_button_connected_20_light = 2131230972;

			// aapt resource value: 0x7f0800fd
			public static int ic_mr_button_connected_21_dark = 2131230973;

			// aapt resource value: 0x7f0800fe
			public static int ic_mr_button_connected_21_light = 2131230974;

			// aapt resource value: 0x7f0800ff
			public static int ic_mr_button_connected_22_dark = 2131230975;

			// aapt resource value: 0x7f080100
			public static int ic_mr_button_connected_22_light = 2131230976;

			// aapt resource value: 0x7f080101
			public static int ic_mr_button_connected_23_dark = 2131230977;

			// aapt resource value: 0x7f080102
			public static int ic_mr_button_connected_23_light = 2131230978;

			// aapt resource value: 0x7f080103
			public static int ic_mr_button_connected_24_dark = 2131230979;

			// aapt resource value: 0x7f080104
			public static int ic_mr_button_connected_24_light = 2131230980;

			// aapt resource value: 0x7f080105
			public static int ic_mr_button_connected_25_dark = 2131230981;

			// aapt resource value: 0x7f080106
			public static int ic_mr_button_connected_25_light = 2131230982;

			// aapt resource value: 0x7f080107
			public static int ic_mr_button_connected_26_dark = 2131230983;

			// aapt resource value: 0x7f080108
			public static int ic_mr_button_connected_26_light = 2131230984;

			// aapt resource value: 0x7f080109
			public static int ic_mr_button_connected_27_dark = 2131230985;

			// aapt resource value: 0x7f08010a
			public static int ic_mr_button_connected_27_light = 2131230986;

			// aapt resource value: 0x7f08010b
			public static int ic_mr_button_connected_28_dark = 2131230987;

			// aapt resource value: 0x7f08010c
			public static int ic_mr_button_connected_28_light = 2131230988;

			// aapt resource value: 0x7f08010d
			public static int ic_mr_button_connected_29_dark = 2131230989;

			// aapt resource value: 0x7f08010e
			public static int ic_mr_button_connected_29_light = 2131230990;

			// aapt resource value: 0x7f08010f
			public static int ic_mr_button_connected_30_dark = 2131230991;

			// aapt resource value: 0x7f080110
			public static int ic_mr_button_connected_30_light = 2131230992;

			// aapt resource value: 0x7f080111
			public static int ic_mr_button_connecting_00_dark = 2131230993;

			// aapt resource value: 0x7f080112
			public static int ic_mr_button_connecting_00_light = 2131230994;

			// aapt resource value: 0x7f080113
			public static int ic_mr_button_connecting_01_dark = 2131230995;

			// aapt resource value: 0x7f080114
			public static int ic_mr_button_connecting_01_light = 2131230996;

			// aapt resource value: 0x7f080115
			public static int ic_mr_button_connecting_02_dark = 2131230997;

			// aapt resource value: 0x7f080116
			public static int ic_mr_button_connecting_02_light = 2131230998;

			// aapt resource value: 0x7f080117
			public static int ic_mr_button_connecting_03_dark = 2131230999;

			// aapt resource value: 0x7f080118
			public static int ic_mr_button_connecting_03_light = 2131231000;

			// aapt resource value: 0x7f080119
			public static int ic_mr_button_connecting_04_dark = 2131231001;

			// aapt resource value: 0x7f08011a
			public static int ic_mr_button_connecting_04_light = 2131231002;

			// aapt resource value: 0x7f08011b
			public static int ic_mr_button_connecting_05_dark = 2131231003;

			// aapt resource value: 0x7f08011c
			public static int ic_mr_button_connecting_05_light = 2131231004;

			// aapt resource value: 0x7f08011d
			public static int ic_mr_button_connecting_06_dark = 2131231005;

			// aapt resource value: 0x7f08011e
			public static int ic_mr_button_connecting_06_light = 2131231006;

			// aapt resource value: 0x7f08011f
			public static int ic_mr_button_connecting_07_dark = 2131231007;

			// aapt resource value: 0x7f080120
			public static int ic_mr_button_connecting_07_light = 2131231008;

			// aapt resource value: 0x7f080121
			public static int ic_mr_button_connecting_08_dark = 2131231009;

			// aapt resource value: 0x7f080122
			public static int ic_mr_button_connecting_08_light = 2131231010;

			// aapt resource value: 0x7f080123
			public static int ic_mr_button_connecting_09_dark = 2131231011;

			// aapt resource value: 0x7f080124
			public static int ic_mr_button_connecting_09_light = 2131231012;

			// aapt resource value: 0x7f080125
			public static int ic_mr_button_connecting_10_dark = 2131231013;

			// aapt resource value: 0x7f080126
			public static int ic_mr_button_connecting_10_light = 2131231014;

			// aapt resource value: 0x7f080127
			public static int ic_mr_button_connecting_11_dark = 2131231015;

			// aapt resource value: 0x7f080128
			public static int ic_mr_button_connecting_11_light = 2131231016;

			// aapt resource value: 0x7f080129
			public static int ic_mr_button_connecting_12_dark = 2131231017;

			// aapt resource value: 0x7f08012a
			public static int ic_mr_button_connecting_12_light = 2131231018;

			// aapt resource value: 0x7f08012b
			public static int ic_mr_button_connecting_13_dark = 2131231019;

			// aapt resource value: 0x7f08012c
			public static int ic_mr_button_connecting_13_light = 2131231020;

			// aapt resource value: 0x7f08012d
			public static int ic_mr_button_connecting_14_dark = 2131231021;

			// aapt resource value: 0x7f08012e
			public static int ic_mr_button_connecting_14_light = 2131231022;

			// aapt resource value: 0x7f08012f
			public static int ic_mr_button_connecting_15_dark = 2131231023;

			// aapt resource value: 0x7f080130
			public static int ic_mr_button_connecting_15_light = 2131231024;

			// aapt resource value: 0x7f080131
			public static int ic_mr_button_connecting_16_dark = 2131231025;

			// aapt resource value: 0x7f080132
			public static int ic_mr_button_connecting_16_light = 2131231026;

			// aapt resource value: 0x7f080133
			public static int ic_mr_button_connecting_17_dark = 2131231027;

			// aapt resource value: 0x7f080134
			public static int ic_mr_button_connecting_17_light = 2131231028;

			// aapt resource value: 0x7f080135
			public static int ic_mr_button_connecting_18_dark = 2131231029;

			// aapt resource value: 0x7f080136
			public static int ic_mr_button_connecting_18_light = 2131231030;

			// aapt resource value: 0x7f080137
			public static int ic_mr_button_connecting_19_dark = 2131231031;

			// aapt resource value: 0x7f080138
			public static int ic_mr_button_connecting_19_light = 2131231032;

			// aapt resource value: 0x7f080139
			public static int ic_mr_button_connecting_20_dark = 2131231033;

			// aapt resource value: 0x7f08013a
			public static int ic_mr_button_connecting_20_light = 2131231034;

			// aapt resource value: 0x7f08013b
			public static int ic_mr_button_connecting_21_dark = 2131231035;

			// aapt resource value: 0x7f08013c
			public static int ic_mr_button_connecting_21_light = 2131231036;

			// aapt resource value: 0x7f08013d
			public static int ic_mr_button_connecting_22_dark = 2131231037;

			// aapt resource value: 0x7f08013e
			public static int ic_mr_button_connecting_22_light = 2131231038;

			// aapt resource value: 0x7f08013f
			public static int ic_mr_button_connecting_23_dark = 2131231039;

			// aapt resource value: 0x7f080140
			public static int ic_mr_button_connecting_23_light = 2131231040;

			// aapt resource value: 0x7f080141
			public static int ic_mr_button_connecting_24_dark = 2131231041;

			// aapt resource value: 0x7f080142
			public static int ic_mr_button_connecting_24_light = 2131231042;

			// aapt resource value: 0x7f080143
			public static int ic_mr_button_connecting_25_dark = 2131231043;

			// aapt resource value: 0x7f080144
			public static int ic_mr_button_connecting_25_light = 2131231044;

			// aapt resource value: 0x7f080145
			public static int ic_mr_button_connecting_26_dark = 2131231045;

			// aapt resource value: 0x7f080146
			public static int ic_mr_button_connecting_26_light = 2131231046;

			// aapt resource value: 0x7f080147
			public static int ic_mr_button_connecting_27_dark = 2131231047;

			// aapt resource value: 0x7f080148
			public static int ic_mr_button_connecting_27_light = 2131231048;

			// aapt resource value: 0x7f080149
			public static int ic_mr_button_connecting_28_dark = 2131231049;

			// aapt resource value: 0x7f08014a
			public static int ic_mr_button_connecting_28_light = 2131231050;

			// aapt resource value: 0x7f08014b
			public static int ic_mr_button_connecting_29_dark = 2131231051;

			// aapt resource value: 0x7f08014c
			public static int ic_mr_button_connecting_29_light = 2131231052;

			// aapt resource value: 0x7f08014d
			public static int ic_mr_button_connecting_30_dark = 2131231053;

			// aapt resource value: 0x7f08014e
			public static int ic_mr_button_connecting_30_light = 2131231054;

			// aapt resource value: 0x7f08014f
			public static int ic_mr_button_disabled_dark = 2131231055;

			// aapt resource value: 0x7f080150
			public static int ic_mr_button_disabled_light = 2131231056;

			// aapt resource value: 0x7f080151
			public static int ic_mr_button_disconnected_dark = 2131231057;

			// aapt resource value: 0x7f080152
			public static int ic_mr_button_disconnected_light = 2131231058;

			// aapt resource value: 0x7f080153
			public static int ic_mr_button_grey = 2131231059;

			// aapt resource value: 0x7f080154
			public static int ic_mtrl_chip_checked_black = 2131231060;

			// aapt resource value: 0x7f080155
			public static int ic_mtrl_chip_checked_circle = 2131231061;

			// aapt resource value: 0x7f080156
			public static int ic_mtrl_chip_close_circle = 2131231062;

			// aapt resource value: 0x7f080157
			public static int ic_unchecked_checkbox = 2131231063;

			// aapt resource value: 0x7f080158
			public static int ic_vol_mute = 2131231064;

			// aapt resource value: 0x7f080159
			public static int ic_vol_type_speaker_dark = 2131231065;

			// aapt resource value: 0x7f08015a
			public static int ic_vol_type_speaker_group_dark = 2131231066;

			// aapt resource value: 0x7f08015b
			public static int ic_vol_type_speaker_group_light = 2131231067;

			// aapt resource value: 0x7f08015c
			public static int ic_vol_type_speaker_light = 2131231068;

			// aapt resource value: 0x7f08015d
			public static int ic_vol_type_tv_dark = 2131231069;

			// aapt resource value: 0x7f08015e
			public static int ic_vol_type_tv_light = 2131231070;

			// aapt resource value: 0x7f08015f
			public static int ic_vol_unmute = 2131231071;

			// aapt resource value: 0x7f080160
			public static int login_button_border = 2131231072;

			// aapt resource value: 0x7f080161
			public static int login_signup_button_border = 2131231073;

			// aapt resource value: 0x7f080162
			public static int messenger_bubble_large_blue = 2131231074;

			// aapt resource value: 0x7f080163
			public static int messenger_bubble_large_white = 2131231075;

			// aapt resource value: 0x7f080164
			public static int messenger_bubble_small_blue = 2131231076;

			// aapt resource value: 0x7f080165
			public static int messenger_bubble_small_white = 2131231077;

			// aapt resource value: 0x7f080166
			public static int messenger_button_blue_bg_round = 2131231078;

			// aapt resource value: 0x7f080167
			public static int messenger_button_blue_bg_selector = 2131231079;

			// aapt resource value: 0x7f080168
			public static int messenger_button_send_round_shadow = 2131231080;

			// aapt resource value: 0x7f080169
			public static int messenger_button_white_bg_round = 2131231081;

			// aapt resource value: 0x7f08016a
			public static int messenger_button_white_bg_selector = 2131231082;

			// aapt resource value: 0x7f08016b
			public static int mr_button_connected_dark = 2131231083;

			// aapt resource value: 0x7f08016c
			public static int mr_button_connected_light = 2131231084;

			// aapt resource value: 0x7f08016d
			public static int mr_button_connecting_dark = 2131231085;

			// aapt resource value: 0x7f08016e
			public static int mr_button_connecting_light = 2131231086;

			// aapt resource value: 0x7f08016f
			public static int mr_button_dark = 2131231087;

			// aapt resource value: 0x7f080170
			public static int mr_button_dark_static = 2131231088;

			// aapt resource value: 0x7f080171
			public static int mr_button_light = 2131231089;

			// aapt resource value: 0x7f080172
			public static int mr_button_light_static = 2131231090;

			// aapt resource value: 0x7f080173
			public static int mr_cast_checkbox = 2131231091;

			// aapt resource value: 0x7f080174
			public static int mr_cast_group_seekbar_track = 2131231092;

			// aapt resource value: 0x7f080175
			public static int mr_cast_mute_button = 2131231093;

			// aapt resource value: 0x7f080176
			public static int mr_cast_route_seekbar_track = 2131231094;

			// aapt resource value: 0x7f080177
			public static int mr_cast_stop = 2131231095;

			// aapt resource value: 0x7f080178
			public static int mr_cast_thumb = 2131231096;

			// aapt resource value: 0x7f080179
			public static int mr_dialog_close_dark = 2131231097;

			// aapt resource value: 0x7f08017a
			public static int mr_dialog_close_light = 2131231098;

			// aapt resource value: 0x7f08017b
			public static int mr_dialog_material_background_dark = 2131231099;

			// aapt resource value: 0x7f08017c
			public static int mr_dialog_material_background_light = 2131231100;

			// aapt resource value: 0x7f08017d
			public static int mr_group_collapse = 2131231101;

			// aapt resource value: 0x7f08017e
			public static int mr_group_expand = 2131231102;

			// aapt resource value: 0x7f08017f
			public static int mr_media_pause_dark = 2131231103;

			// aapt resource value: 0x7f080180
			public static int mr_media_pause_light = 2131231104;

			// aapt resource value: 0x7f080181
			public static int mr_media_play_dark = 2131231105;

			// aapt resource value: 0x7f080182
			public static int mr_media_play_light = 2131231106;

			// aapt resource value: 0x7f080183
			public static int mr_media_stop_dark = 2131231107;

			// aapt resource value: 0x7f080184
			public static int mr_media_stop_light = 2131231108;

			// aapt resource value: 0x7f080185
			public static int mr_vol_type_audiotrack_dark = 2131231109;

			// aapt resource value: 0x7f080186
			public static int mr_vol_type_audiotrack_light = 2131231110;

			// aapt resource value: 0x7f080187
			public static int mtrl_snackbar_background = 2131231111;

			// aapt resource value: 0x7f080188
			public static int mtrl_tabs_default_indicator = 2131231112;

			// aapt resource value: 0x7f080189
			public static int navigation_empty_icon = 2131231113;

			// aapt resource value: 0x7f08018a
			public static int nonServiceAreaButtonBackground = 2131231114;

			// aapt resource value: 0x7f08018b
			public static int notification_action_background = 2131231115;

			// aapt resource value: 0x7f08018c
			public static int notification_bg = 2131231116;

			// aapt resource value: 0x7f08018d
			public static int notification_bg_low = 2131231117;

			// aapt resource value: 0x7f08018e
			public static int notification_bg_low_normal = 2131231118;

			// aapt resource value: 0x7f08018f
			public static int notification_bg_low_pressed = 2131231119;

			// aapt resource value: 0x7f080190
			public static int notification_bg_normal = 2131231120;

			// aapt resource value: 0x7f080191
			public static int notification_bg_normal_pressed = 2131231121;

			// aapt resource value: 0x7f080192
			public static int notification_icon_background = 2131231122;

			// aapt resource value: 0x7f080193
			public static int notification_template_icon_bg = 2131231123;

			// aapt resource value: 0x7f080194
			public static int notification_template_icon_low_bg = 2131231124;

			// aapt resource value: 0x7f080195
			public static int notification_tile_bg = 2131231125;

			// aapt resource value: 0x7f080196
			public static int notify_panel_notification_icon_bg = 2131231126;

			// aapt resource value: 0x7f080197
			public static int places_ic_clear = 2131231127;

			// aapt resource value: 0x7f080198
			public static int places_ic_search = 2131231128;

			// aapt resource value: 0x7f080199
			public static int powered_by_google_dark = 2131231129;

			// aapt resource value: 0x7f08019a
			public static int powered_by_google_light = 2131231130;

			// aapt resource value: 0x7f08019b
			public static int preference_list_divider_material = 2131231131;

			// aapt resource value: 0x7f08019c
			public static int registeredCardBackgroundDefault = 2131231132;

			// aapt resource value: 0x7f08019d
			public static int registeredCardBackgroundNormal = 2131231133;

			// aapt resource value: 0x7f08019e
			public static int rounded_border = 2131231134;

			// aapt resource value: 0x7f08019f
			public static int rounded_button = 2131231135;

			// aapt resource value: 0x7f0801a0
			public static int rounded_button_red = 2131231136;

			// aapt resource value: 0x7f0801a1
			public static int roundedCellBackground = 2131231137;

			// aapt resource value: 0x7f0801a2
			public static int roundedWhiteBackground = 2131231138;

			// aapt resource value: 0x7f0801a3
			public static int scopebar_left = 2131231139;

			// aapt resource value: 0x7f0801a4
			public static int scopebar_right = 2131231140;

			// aapt resource value: 0x7f0801a5
			public static int scopebarleft = 2131231141;

			// aapt resource value: 0x7f0801a6
			public static int scopebarleftpressed = 2131231142;

			// aapt resource value: 0x7f0801a7
			public static int scopebarright = 2131231143;

			// aapt resource value: 0x7f0801a8
			public static int scopebarrightpressed = 2131231144;

			// aapt resource value: 0x7f0801a9
			public static int semiTransparentWhiteBackground = 2131231145;

			// aapt resource value: 0x7f0801aa
			public static int signup_button_border = 2131231146;

			// aapt resource value: 0x7f0801ab
			public static int smiley = 2131231147;

			// aapt resource value: 0x7f0801ac
			public static int splash_screen = 2131231148;

			// aapt resource value: 0x7f0801ad
			public static int toolbar_logo = 2131231149;

			// aapt resource value: 0x7f0801ae
			public static int tooltip_frame_dark = 2131231150;

			// aapt resource value: 0x7f0801af
			public static int tooltip_frame_light = 2131231151;

			// aapt resource value: 0x7f0801b0
			public static int user_location_color = 2131231152;

			// aapt resource value: 0x7f0801b1
			public static int button_states = 2131231153;

			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public partial class Array {

			// aapt resource value: 0x7f140000
			public static int rating_options_array = 2132017152;

			static Array() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Array() {
			}
		}
		
		public partial class Attribute {

			// aapt resource value: 0x7f150000
			public static int buttonColor = 2132082688;

			// aapt resource value: 0x7f150001
			public static int fillColor = 2132082689;

			// aapt resource value: 0x7f150002
			public static int infoIconColor = 2132082690;

			// aapt resource value: 0x7f150003
			public static int innerFillColor = 2132082691;

			// aapt resource value: 0x7f150004
			public static int shareFillColor = 2132082692;

			// aapt resource value: 0x7f150005
			public static int textColor = 2132082693;

			// aapt resource value: 0x7f150006
			public static int viewColor = 2132082694;

			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
		
		public partial class Color {

			// aapt resource value: 0x7f160000
			public static int addressFavoriteIconFillColor = 2132148224;

			// aapt resource value: 0x7f160001
			public static int addressFavoriteIconInnerFillColor = 2132148225;

			// aapt resource value: 0x7f160002
			public static int bottomBackgroundColor = 2132148226;

			// aapt resource value: 0x7f160003
			public static int carousalHighlightColor = 2132148227;

			// aapt resource value: 0x7f160004
			public static int colorBlue = 2132148228;

			// aapt resource value: 0x7f160005
			public static int deleteItemForegroundColor = 2132148229;

			// aapt resource value: 0x7f160006
			public static int emailShareIconFillColor = 2132148230;

			// aapt resource value: 0x7f160007
			public static int facebookShareIconFillColor = 2132148231;

			// aapt resource value: 0x7f160008
			public static int homeScreenDismissIconColor = 2132148232;

			// aapt resource value: 0x7f160009
			public static int homeScreenDownArrowColor = 2132148233;

			// aapt resource value: 0x7f16000a
			public static int iconFillColor = 2132148234;

			// aapt resource value: 0x7f16000b
			public static int iconInnerFillColor = 2132148235;

			// aapt resource value: 0x7f16000c
			public static int infoIconColor = 2132148236;

			// aapt resource value: 0x7f16000d
			public static int loggedFacebookIconButtonColor = 2132148237;

			// aapt resource value: 0x7f16000e
			public static int loggedFacebookIconButtonTextColor = 2132148238;

			// aapt resource value: 0x7f16000f
			public static int loginIconFillColor = 2132148239;

			// aapt resource value: 0x7f160010
			public static int messageShareIconFillColor = 2132148240;

			// aapt resource value: 0x7f160011
			public static int orIconFillColor = 2132148241;

			// aapt resource value: 0x7f160012
			public static int orIconTextColor = 2132148242;

			// aapt resource value: 0x7f160013
			public static int placeHolderColor = 2132148243;

			// aapt resource value: 0x7f160014
			public static int registeredCardColorDefault = 2132148244;

			// aapt resource value: 0x7f160015
			public static int registeredCardColorNormal = 2132148245;

			// aapt resource value: 0x7f160016
			public static int routeColor = 2132148246;

			// aapt resource value: 0x7f160017
			public static int scanYourCardIconColor = 2132148247;

			// aapt resource value: 0x7f160018
			public static int shareAppImageFillColor = 2132148248;

			// aapt resource value: 0x7f160019
			public static int shareIconsInnerFillColor = 2132148249;

			// aapt resource value: 0x7f16001a
			public static int signUpIconFillColor = 2132148250;

			// aapt resource value: 0x7f16001b
			public static int splitPaymentFillColor = 2132148251;

			// aapt resource value: 0x7f16001c
			public static int toolbarColor = 2132148252;

			// aapt resource value: 0x7f16001d
			public static int topViewColor = 2132148253;

			// aapt resource value: 0x7f16001e
			public static int twitterShareIconFillColor = 2132148254;

			static Color() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color() {
			}
		}
		
		public partial class Layout {

			// aapt resource value: 0x7f170000
			public static int AboutActivity = 2132213760;

			// aapt resource value: 0x7f170001
			public static int AcceptQuoteAndBookBottomSheetFragmentLayout = 2132213761;

			// aapt resource value: 0x7f170002
			public static int AccountInfoDialog = 2132213762;

			// aapt resource value: 0x7f170003
			public static int AccountsItemLayout = 2132213763;

			// aapt resource value: 0x7f170004
			public static int AddCardFragment = 2132213764;

			// aapt resource value: 0x7f170005
			public static int AddGatewayCardFragment = 2132213765;

			// aapt resource value: 0x7f170006
			public static int AddressDetailsFragment = 2132213766;

			// aapt resource value: 0x7f170007
			public static int AddressItemLayout = 2132213767;

			// aapt resource value: 0x7f170008
			public static int AddressSelectionFragment = 2132213768;

			// aapt resource value: 0x7f170009
			public static int BookAnotherTaxiDialogFragment = 2132213769;

			// aapt resource value: 0x7f17000a
			public static int BookingDetailsItemLayout = 2132213770;

			// aapt resource value: 0x7f17000b
			public static int BookingEtaItemLayout = 2132213771;

			// aapt resource value: 0x7f17000c
			public static int BookingItemLayout = 2132213772;

			// aapt resource value: 0x7f17000d
			public static int BookingOptionsDialogFragment = 2132213773;

			// aapt resource value: 0x7f17000e
			public static int BookingParentTrackerItemLayout = 2132213774;

			// aapt resource value: 0x7f17000f
			public static int BookingPickupTimeItemLayout = 2132213775;

			// aapt resource value: 0x7f170010
			public static int BookingStatusActivity = 2132213776;

			// aapt resource value: 0x7f170011
			public static int BookingsActivity = 2132213777;

			// aapt resource value: 0x7f170012
			public static int BookingsFragment = 2132213778;

			// aapt resource value: 0x7f170013
			public static int BookingsItemLayout = 2132213779;

			// aapt resource value: 0x7f170014
			public static int BookingsSettingsType = 2132213780;

			// aapt resource value: 0x7f170015
			public static int CancelBookingBottomSheetFragment = 2132213781;

			// aapt resource value: 0x7f170016
			public static int CarTypeTypePicker = 2132213782;

			// aapt resource value: 0x7f170017
			public static int CardOptionsDialogFragment = 2132213783;

			// aapt resource value: 0x7f170018
			public static int CardSettingsItemLayout = 2132213784;

			// aapt resource value: 0x7f170019
			public static int CardSummeryItemLayout = 2132213785;

			// aapt resource value: 0x7f17001a
			public static int CarousalItem = 2132213786;

			// aapt resource value: 0x7f17001b
			public static int ConfirmBookingFragment = 2132213787;

			// aapt resource value: 0x7f17001c
			public static int ContactDetailsItemLayout = 2132213788;

			// aapt resource value: 0x7f17001d
			public static int CostCentreItemLayout = 2132213789;

			// aapt resource value: 0x7f17001e
			public static int CountryPickerBottomSheetFragment = 2132213790;

			// aapt resource value: 0x7f17001f
			public static int CreditStatusItemLayout = 2132213791;

			// aapt resource value: 0x7f170020
			public static int DataFieldDialog = 2132213792;

			// aapt resource value: 0x7f170021
			public static int DataFieldTimePickupBottomSheetFragmentLayout = 2132213793;

			// aapt resource value: 0x7f170022
			public static int DataTypeCheckboxItemLayout = 2132213794;

			// aapt resource value: 0x7f170023
			public static int DataTypeValueItemLayout = 2132213795;

			// aapt resource value: 0x7f170024
			public static int DatePickerDialogFragmentLayout = 2132213796;

			// aapt resource value: 0x7f170025
			public static int DefaultTipPicker = 2132213797;

			// aapt resource value: 0x7f170026
			public static int EstimateBottomSheetFragmentLayout = 2132213798;

			// aapt resource value: 0x7f170027
			public static int EstimateFareItem = 2132213799;

			// aapt resource value: 0x7f170028
			public static int FavoriteAddressFragment = 2132213800;

			// aapt resource value: 0x7f170029
			public static int FavoriteFragment = 2132213801;

			// aapt resource value: 0x7f17002a
			public static int FavoriteItemLayout = 2132213802;

			// aapt resource value: 0x7f17002b
			public static int FavouritesActivity = 2132213803;

			// aapt resource value: 0x7f17002c
			public static int ForgotPasswordDialog = 2132213804;

			// aapt resource value: 0x7f17002d
			public static int FreeFormCostCentreItemLayout = 2132213805;

			// aapt resource value: 0x7f17002e
			public static int FreeFormPromoCodeItemLayout = 2132213806;

			// aapt resource value: 0x7f17002f
			public static int FreeFormRemarksItemLayout = 2132213807;

			// aapt resource value: 0x7f170030
			public static int HeaderItemLayout = 2132213808;

			// aapt resource value: 0x7f170031
			public static int HomeActivity = 2132213809;

			// aapt resource value: 0x7f170032
			public static int HomeFragment = 2132213810;

			// aapt resource value: 0x7f170033
			public static int LoggedOutActivity = 2132213811;

			// aapt resource value: 0x7f170034
			public static int LoginFragment = 2132213812;

			// aapt resource value: 0x7f170035
			public static int LogoutConfirmationBottomSheetFragment = 2132213813;

			// aapt resource value: 0x7f170036
			public static int ManualSplitPaymentItemLayout = 2132213814;

			// aapt resource value: 0x7f170037
			public static int ManualTrackerContactItemLayout = 2132213815;

			// aapt resource value: 0x7f170038
			public static int MultiButtonDialog = 2132213816;

			// aapt resource value: 0x7f170039
			public static int NewEditFavoriteItem = 2132213817;

			// aapt resource value: 0x7f17003a
			public static int NotificationItemLayout = 2132213818;

			// aapt resource value: 0x7f17003b
			public static int ParentTrackerItemLayout = 2132213819;

			// aapt resource value: 0x7f17003c
			public static int PaymentTypePicker = 2132213820;

			// aapt resource value: 0x7f17003d
			public static int PinInfoDialog = 2132213821;

			// aapt resource value: 0x7f17003e
			public static int PlaceDetailsFragment = 2132213822;

			// aapt resource value: 0x7f17003f
			public static int ProfileActivity = 2132213823;

			// aapt resource value: 0x7f170040
			public static int ProfileFragment = 2132213824;

			// aapt resource value: 0x7f170041
			public static int ProgressDialogFragment = 2132213825;

			// aapt resource value: 0x7f170042
			public static int PromoCodesActivity = 2132213826;

			// aapt resource value: 0x7f170043
			public static int PromocodeItemLayout = 2132213827;

			// aapt resource value: 0x7f170044
			public static int RegistrationVerificationBottomSheetDialogFragmentLayout = 2132213828;

			// aapt resource value: 0x7f170045
			public static int RemarksFragment = 2132213829;

			// aapt resource value: 0x7f170046
			public static int RemarksItemLayout = 2132213830;

			// aapt resource value: 0x7f170047
			public static int RidePayActivity = 2132213831;

			// aapt resource value: 0x7f170048
			public static int RidePayFragment = 2132213832;

			// aapt resource value: 0x7f170049
			public static int SMSVerificationFragment = 2132213833;

			// aapt resource value: 0x7f17004a
			public static int ScheduledTimePickupBottomSheetFragmentLayout = 2132213834;

			// aapt resource value: 0x7f17004b
			public static int SettingsActivity = 2132213835;

			// aapt resource value: 0x7f17004c
			public static int SettingsFragment = 2132213836;

			// aapt resource value: 0x7f17004d
			public static int SettingsItemLayout = 2132213837;

			// aapt resource value: 0x7f17004e
			public static int ShareActivity = 2132213838;

			// aapt resource value: 0x7f17004f
			public static int SingleButtonDialog = 2132213839;

			// aapt resource value: 0x7f170050
			public static int SplitPaymentAddDialogFragment = 2132213840;

			// aapt resource value: 0x7f170051
			public static int SplitPaymentItemLayout = 2132213841;

			// aapt resource value: 0x7f170052
			public static int SplitPaymentsFragment = 2132213842;

			// aapt resource value: 0x7f170053
			public static int TimePickerDialogFragmentLayout = 2132213843;

			// aapt resource value: 0x7f170054
			public static int TipPicker = 2132213844;

			// aapt resource value: 0x7f170055
			public static int TrackingDetailsFragment = 2132213845;

			// aapt resource value: 0x7f170056
			public static int TripSummaryFragment = 2132213846;

			// aapt resource value: 0x7f170057
			public static int TwoButtonsDialog = 2132213847;

			// aapt resource value: 0x7f170058
			public static int NavigationHeader = 2132213848;

			// aapt resource value: 0x7f170060
			public static int StartupFragment = 2132213856;

			// aapt resource value: 0x7f170061
			public static int AboutFragment = 2132213857;

			// aapt resource value: 0x7f170062
			public static int ShareFragment = 2132213858;

			// aapt resource value: 0x7f170063
			public static int FavoritesFragment = 2132213859;

			// aapt resource value: 0x7f170064
			public static int PromoCodesFragment = 2132213860;

			// aapt resource value: 0x7f170080
			public static int ContactsFragment = 2132213888;

			// aapt resource value: 0x7f170081
			public static int CreditCardAVSFragment = 2132213889;

			// aapt resource value: 0x7f170070
			public static int BookingDetailsFragment = 2132213872;

			// aapt resource value: 0x7f170071
			public static int RegisteredCardsFragment = 2132213873;

			// aapt resource value: 0x7f170072
			public static int AccountFragment = 2132213874;

			// aapt resource value: 0x7f170073
			public static int CoPaymentFragment = 2132213875;

			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public partial class Menu {

			// aapt resource value: 0x7f180000
			public static int HomeMenu = 2132279296;

			// aapt resource value: 0x7f180001
			public static int LoggedOutMenu = 2132279297;

			static Menu() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Menu() {
			}
		}
	}
}
#pragma warning restore 1591
