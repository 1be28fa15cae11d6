#pragma warning disable 1591

namespace NordeRo.GlobalBooker {
	
	
	/// <summary>Aapt generated class</summary>
	public partial class Resource {
		
		/// <summary>Identifier resources</summary>
		public partial class Id {
			
			static Id() {
				accessibility_action_clickable_span = 2131296263;
				accessibility_custom_action_0 = 2131296264;
				accessibility_custom_action_1 = 2131296265;
				accessibility_custom_action_10 = 2131296266;
				accessibility_custom_action_11 = 2131296267;
				accessibility_custom_action_12 = 2131296268;
				accessibility_custom_action_13 = 2131296269;
				accessibility_custom_action_14 = 2131296270;
				accessibility_custom_action_15 = 2131296271;
				accessibility_custom_action_16 = 2131296272;
				accessibility_custom_action_17 = 2131296273;
				accessibility_custom_action_18 = 2131296274;
				accessibility_custom_action_19 = 2131296275;
				accessibility_custom_action_2 = 2131296276;
				accessibility_custom_action_20 = 2131296277;
				accessibility_custom_action_21 = 2131296278;
				accessibility_custom_action_22 = 2131296279;
				accessibility_custom_action_23 = 2131296280;
				accessibility_custom_action_24 = 2131296281;
				accessibility_custom_action_25 = 2131296282;
				accessibility_custom_action_26 = 2131296283;
				accessibility_custom_action_27 = 2131296284;
				accessibility_custom_action_28 = 2131296285;
				accessibility_custom_action_29 = 2131296286;
				accessibility_custom_action_3 = 2131296287;
				accessibility_custom_action_30 = 2131296288;
				accessibility_custom_action_31 = 2131296289;
				accessibility_custom_action_4 = 2131296290;
				accessibility_custom_action_5 = 2131296291;
				accessibility_custom_action_6 = 2131296292;
				accessibility_custom_action_7 = 2131296293;
				accessibility_custom_action_8 = 2131296294;
				accessibility_custom_action_9 = 2131296295;
				action0 = 2131296296;
				actions = 2131296314;
				action_bar = 2131296297;
				action_bar_activity_content = 2131296298;
				action_bar_container = 2131296299;
				action_bar_root = 2131296300;
				action_bar_spinner = 2131296301;
				action_bar_subtitle = 2131296302;
				action_bar_title = 2131296303;
				action_container = 2131296304;
				action_context_bar = 2131296305;
				action_divider = 2131296306;
				action_image = 2131296307;
				action_menu_divider = 2131296308;
				action_menu_presenter = 2131296309;
				action_mode_bar = 2131296310;
				action_mode_bar_stub = 2131296311;
				action_mode_close_button = 2131296312;
				action_text = 2131296313;
				activity_chooser_view_content = 2131296315;
				@add = 2131296316;
				addressSeparator = 2131296317;
				adjust_height = 2131296318;
				adjust_width = 2131296319;
				alertTitle = 2131296320;
				all = 2131296321;
				ALT = 2131296256;
				always = 2131296322;
				amu_text = 2131296323;
				@async = 2131296324;
				auto = 2131296325;
				automatic = 2131296326;
				barrier = 2131296327;
				beginning = 2131296328;
				blocking = 2131296329;
				bottom = 2131296330;
				bottomView = 2131296331;
				box_count = 2131296332;
				browser_actions_header_text = 2131296333;
				browser_actions_menu_items = 2131296336;
				browser_actions_menu_item_icon = 2131296334;
				browser_actions_menu_item_text = 2131296335;
				browser_actions_menu_view = 2131296337;
				btnAccept = 2131296338;
				btnAcceptAndBook = 2131296339;
				btnAcceptAndBookWithTip = 2131296340;
				btnAction = 2131296341;
				btnAdd = 2131296342;
				btnAddFromContacts = 2131296343;
				btnAddManually = 2131296344;
				btnBook = 2131296345;
				btnBookingSettings = 2131296348;
				btnBookLater = 2131296346;
				btnBookNow = 2131296347;
				btnCallDriver = 2131296349;
				btnCancel = 2131296350;
				btnCancelBooking = 2131296351;
				btnCancelRegistration = 2131296352;
				btnChangeCountry = 2131296353;
				btnConfirm = 2131296354;
				btnDateSelection = 2131296355;
				btnDelete = 2131296356;
				btnDeleteCard = 2131296357;
				btnDeleteEx = 2131296358;
				btnDone = 2131296359;
				btnDoneEx = 2131296360;
				btnEditCurrentLocation = 2131296361;
				btnEditSave = 2131296362;
				btnExpandCollapse = 2131296363;
				btnFavourites = 2131296364;
				btnFeedbackOption1 = 2131296365;
				btnFeedbackOption2 = 2131296366;
				btnFeedbackOption3 = 2131296367;
				btnFeedbackOption4 = 2131296368;
				btnFeedbackOption5 = 2131296369;
				btnFeedbackOption6 = 2131296370;
				btnGatewayCard = 2131296371;
				btnHomeFavourites = 2131296372;
				btnInvite = 2131296373;
				btnLogin = 2131296374;
				btnLogout = 2131296375;
				btnMessageDriver = 2131296376;
				btnMoreInfo = 2131296377;
				btnNextBookings = 2131296378;
				btnNo = 2131296379;
				btnNonServiced = 2131296380;
				btnNotificationSettings = 2131296381;
				btnNow = 2131296382;
				btnOk = 2131296383;
				btnOne = 2131296384;
				btnOptions = 2131296385;
				btnReject = 2131296386;
				btnResendCode = 2131296387;
				btnRetrieveMyCode = 2131296388;
				btnSave = 2131296389;
				btnSaveDetails = 2131296390;
				btnSelect = 2131296391;
				btnSelectDestination = 2131296392;
				btnSetAsDefault = 2131296393;
				btnSignup = 2131296394;
				btnSkip = 2131296395;
				btnSplitFare = 2131296396;
				btnSubmit = 2131296397;
				btnTimeSelection = 2131296398;
				btnTrackLorlaZa = 2131296399;
				btnTwo = 2131296400;
				btnUpdate = 2131296401;
				btnUpdatePassword = 2131296402;
				btnUpdateTip = 2131296403;
				btnWorkFavourites = 2131296404;
				button = 2131296405;
				buttonPanel = 2131296406;
				cancel_action = 2131296407;
				cancel_button = 2131296408;
				cellSeparator = 2131296409;
				center = 2131296410;
				center_horizontal = 2131296411;
				center_vertical = 2131296412;
				chains = 2131296413;
				checkbox = 2131296414;
				@checked = 2131296415;
				chkAddCardAsPaymentMethod = 2131296416;
				chkCostCentre = 2131296417;
				chkPromoCode = 2131296418;
				chkRemark = 2131296419;
				chkSettings = 2131296420;
				chkValue = 2131296421;
				chronometer = 2131296422;
				circleView = 2131296423;
				clip_horizontal = 2131296424;
				clip_vertical = 2131296425;
				collapseActionView = 2131296426;
				com_facebook_body_frame = 2131296427;
				com_facebook_button_xout = 2131296428;
				com_facebook_device_auth_instructions = 2131296429;
				com_facebook_fragment_container = 2131296430;
				com_facebook_login_fragment_progress_bar = 2131296431;
				com_facebook_smart_instructions_0 = 2131296432;
				com_facebook_smart_instructions_or = 2131296433;
				com_facebook_tooltip_bubble_view_bottom_pointer = 2131296434;
				com_facebook_tooltip_bubble_view_text_body = 2131296435;
				com_facebook_tooltip_bubble_view_top_pointer = 2131296436;
				confirmation_code = 2131296437;
				contactNumberIcon = 2131296438;
				container = 2131296439;
				content = 2131296440;
				contentPanel = 2131296441;
				coordinator = 2131296442;
				countryPicker = 2131296443;
				creditStatusIcon = 2131296444;
				CTRL = 2131296257;
				custom = 2131296445;
				customPanel = 2131296446;
				customTopDownView = 2131296447;
				customTopView = 2131296448;
				cvAcceptReject = 2131296449;
				cvDeleteDone = 2131296450;
				cvDeleteSaveEdit = 2131296451;
				cvDeleteUpdate = 2131296452;
				dark = 2131296453;
				datePicker = 2131296454;
				decor_content_parent = 2131296455;
				default_activity_button = 2131296456;
				delete_icon = 2131296457;
				design_bottom_sheet = 2131296458;
				design_menu_item_action_area = 2131296459;
				design_menu_item_action_area_stub = 2131296460;
				design_menu_item_text = 2131296461;
				design_navigation_view = 2131296462;
				dialog_button = 2131296463;
				dimensions = 2131296464;
				direct = 2131296465;
				disableHome = 2131296466;
				disclaimerIcon = 2131296467;
				display_always = 2131296468;
				dividerEmail = 2131296469;
				dividerPassword = 2131296470;
				dividerPasswordConfirm = 2131296471;
				dividerUserName = 2131296472;
				edit_query = 2131296473;
				emailIcon = 2131296474;
				emailShareView = 2131296475;
				end = 2131296476;
				end_padder = 2131296477;
				enterAlways = 2131296478;
				enterAlwaysCollapsed = 2131296479;
				estimateProgressBar = 2131296480;
				etaProgressBar = 2131296481;
				exitUntilCollapsed = 2131296482;
				expanded_menu = 2131296484;
				expand_activities_button = 2131296483;
				facebookShareView = 2131296485;
				fill = 2131296486;
				filled = 2131296489;
				fill_horizontal = 2131296487;
				fill_vertical = 2131296488;
				@fixed = 2131296490;
				forever = 2131296491;
				fragment_container_view_tag = 2131296492;
				frameContainer = 2131296493;
				frmLayout = 2131296494;
				FUNCTION = 2131296258;
				ghost_view = 2131296495;
				ghost_view_holder = 2131296496;
				gone = 2131296497;
				groups = 2131296499;
				group_divider = 2131296498;
				hideDestinationView = 2131296500;
				hideDetailsView = 2131296501;
				home = 2131296502;
				homeAsUp = 2131296503;
				home_settings = 2131296504;
				hybrid = 2131296505;
				icon = 2131296506;
				icon_frame = 2131296507;
				icon_group = 2131296508;
				icon_only = 2131296509;
				ifRoom = 2131296510;
				image = 2131296511;
				imageCard = 2131296512;
				imgCard = 2131296513;
				imgDriverPhoto = 2131296514;
				imgItem = 2131296515;
				imgLeftArrow = 2131296516;
				imgRightArrow = 2131296517;
				imgScanCard = 2131296518;
				imgSettings = 2131296519;
				imgTrackerCount = 2131296520;
				imgUserLocation = 2131296521;
				info = 2131296522;
				infoIcon = 2131296523;
				inline = 2131296524;
				invisible = 2131296525;
				italic = 2131296526;
				item_touch_helper_previous_elevation = 2131296527;
				labeled = 2131296528;
				large = 2131296529;
				largeLabel = 2131296530;
				lblAbout = 2131296531;
				lblAddress = 2131296532;
				lblAddressInfo = 2131296533;
				lblAddressLine1 = 2131296534;
				lblAddressLine2 = 2131296535;
				lblBooking = 2131296536;
				lblCardName = 2131296537;
				lblCardNumber = 2131296538;
				lblCarousal = 2131296539;
				lblCostCentre = 2131296540;
				lblCurrentLocation = 2131296541;
				lblCurrentLocationAddressLine1 = 2131296542;
				lblCurrentLocationAddressLine2 = 2131296543;
				lblDescription = 2131296544;
				lblDetail = 2131296545;
				lblDetails = 2131296546;
				lblDriverName = 2131296547;
				lblEta = 2131296548;
				lblEtaMins = 2131296549;
				lblExpiry = 2131296550;
				lblFavAddress = 2131296551;
				lblFragmentTitle = 2131296552;
				lblHeader = 2131296553;
				lblLogout = 2131296554;
				lblNoFavorites = 2131296555;
				lblNotification = 2131296556;
				lblOnly = 2131296557;
				lblPickupTime = 2131296558;
				lblRemark = 2131296559;
				lblRidePayHeading = 2131296560;
				lblSecurityCode = 2131296561;
				lblSubTitle = 2131296562;
				lblTitle = 2131296563;
				lblUserName = 2131296564;
				left = 2131296565;
				light = 2131296566;
				line1 = 2131296567;
				line3 = 2131296568;
				linearLayout1 = 2131296569;
				listMode = 2131296570;
				list_item = 2131296571;
				llAbout = 2131296572;
				llBookingDetails = 2131296573;
				llBookingSettings = 2131296574;
				llButtonView = 2131296575;
				llCancel = 2131296576;
				llContactDriverAcceptedScreen = 2131296577;
				llCurrentLocationDetails = 2131296578;
				llDescription = 2131296579;
				llDriverInfo = 2131296580;
				llFavAddressDetails = 2131296581;
				llFriendsView = 2131296582;
				llGatewayCard = 2131296583;
				llHeader = 2131296584;
				llLeftArrow = 2131296585;
				llLoggedOut = 2131296586;
				llLogout = 2131296587;
				llMainMenu = 2131296588;
				llMultiButton = 2131296589;
				llNearbyPlaces = 2131296590;
				llNonServicedAreaBookingOptions = 2131296591;
				llNotificationSettings = 2131296592;
				llPickupAddressDetails = 2131296593;
				llPromoCode = 2131296594;
				llPromotionAdLayout = 2131296595;
				llRatingbar = 2131296597;
				llRatingFeedback = 2131296596;
				llRidePayView = 2131296598;
				llRightArrow = 2131296599;
				llScanCard = 2131296600;
				llSearch = 2131296601;
				llServicedAreaBookingOptions = 2131296602;
				llShowDestination = 2131296603;
				llStatus = 2131296604;
				llTitle = 2131296605;
				llUser = 2131296606;
				lnkForgottenPassword = 2131296607;
				loginButton = 2131296608;
				map = 2131296621;
				masked = 2131296622;
				media_actions = 2131296623;
				menuLogo = 2131296624;
				message = 2131296625;
				messageShareView = 2131296626;
				messenger_send_button = 2131296627;
				META = 2131296259;
				middle = 2131296628;
				mini = 2131296629;
				mr_art = 2131296630;
				mr_cast_checkbox = 2131296631;
				mr_cast_close_button = 2131296632;
				mr_cast_divider = 2131296633;
				mr_cast_group_icon = 2131296634;
				mr_cast_group_name = 2131296635;
				mr_cast_group_progress_bar = 2131296636;
				mr_cast_header_name = 2131296637;
				mr_cast_list = 2131296638;
				mr_cast_meta_art = 2131296639;
				mr_cast_meta_background = 2131296640;
				mr_cast_meta_black_scrim = 2131296641;
				mr_cast_meta_subtitle = 2131296642;
				mr_cast_meta_title = 2131296643;
				mr_cast_mute_button = 2131296644;
				mr_cast_route_icon = 2131296645;
				mr_cast_route_name = 2131296646;
				mr_cast_route_progress_bar = 2131296647;
				mr_cast_stop_button = 2131296648;
				mr_cast_volume_layout = 2131296649;
				mr_cast_volume_slider = 2131296650;
				mr_chooser_list = 2131296651;
				mr_chooser_route_desc = 2131296652;
				mr_chooser_route_icon = 2131296653;
				mr_chooser_route_name = 2131296654;
				mr_chooser_title = 2131296655;
				mr_close = 2131296656;
				mr_control_divider = 2131296657;
				mr_control_playback_ctrl = 2131296658;
				mr_control_subtitle = 2131296659;
				mr_control_title = 2131296660;
				mr_control_title_container = 2131296661;
				mr_custom_control = 2131296662;
				mr_default_control = 2131296663;
				mr_dialog_area = 2131296664;
				mr_expandable_area = 2131296665;
				mr_group_expand_collapse = 2131296666;
				mr_group_volume_route_name = 2131296667;
				mr_media_main_control = 2131296668;
				mr_name = 2131296669;
				mr_picker_close_button = 2131296670;
				mr_picker_header_name = 2131296671;
				mr_picker_list = 2131296672;
				mr_picker_route_icon = 2131296673;
				mr_picker_route_name = 2131296674;
				mr_picker_route_progress_bar = 2131296675;
				mr_playback_control = 2131296676;
				mr_title_bar = 2131296677;
				mr_volume_control = 2131296678;
				mr_volume_group_list = 2131296679;
				mr_volume_item_icon = 2131296680;
				mr_volume_slider = 2131296681;
				mtrl_child_content_container = 2131296682;
				mtrl_internal_children_alpha_tag = 2131296683;
				multiply = 2131296684;
				m_about = 2131296609;
				m_bookings = 2131296611;
				m_book_a_taxi = 2131296610;
				m_call_operator = 2131296612;
				m_favorites = 2131296613;
				m_logout = 2131296614;
				m_parent_tracker = 2131296615;
				m_profile = 2131296616;
				m_promo_codes = 2131296617;
				m_ride_pay = 2131296618;
				m_settings = 2131296619;
				m_share = 2131296620;
				navDrawer = 2131296685;
				navigation = 2131296687;
				navigation_header_container = 2131296688;
				nav_view = 2131296686;
				never = 2131296689;
				never_display = 2131296690;
				none = 2131296691;
				normal = 2131296692;
				notification_background = 2131296693;
				notification_main_column = 2131296694;
				notification_main_column_container = 2131296695;
				npCarTypes = 2131296696;
				npPaymentTypes = 2131296697;
				off = 2131296698;
				on = 2131296699;
				open_graph = 2131296700;
				outline = 2131296701;
				packed = 2131296702;
				page = 2131296703;
				parallax = 2131296704;
				parent = 2131296705;
				parentPanel = 2131296706;
				parent_matrix = 2131296707;
				passwordConfirmIcon = 2131296708;
				passwordCurrentIcon = 2131296709;
				passwordIcon = 2131296710;
				passwordNewIcon = 2131296711;
				percent = 2131296712;
				pin = 2131296713;
				place_autocomplete_clear_button = 2131296714;
				place_autocomplete_powered_by_google = 2131296715;
				place_autocomplete_prediction_primary_text = 2131296716;
				place_autocomplete_prediction_secondary_text = 2131296717;
				place_autocomplete_progress = 2131296718;
				place_autocomplete_search_button = 2131296719;
				place_autocomplete_search_input = 2131296720;
				place_autocomplete_separator = 2131296721;
				privacyPolicyIcon = 2131296722;
				progressBar = 2131296723;
				progress_bar = 2131296724;
				progress_circular = 2131296725;
				progress_horizontal = 2131296726;
				promocodeIcon = 2131296727;
				radio = 2131296728;
				rateAppIcon = 2131296729;
				ratingbar = 2131296730;
				ratingtopView = 2131296731;
				recycler_view = 2131296732;
				remarksSeparator = 2131296733;
				right = 2131296734;
				right_icon = 2131296735;
				right_side = 2131296736;
				rlAddAsPaymentMethod = 2131296737;
				rlAddressDetails = 2131296738;
				rlBookingOptions = 2131296739;
				rlBottomMenu = 2131296740;
				rlButtonView = 2131296741;
				rlCardView = 2131296742;
				rlDefaultValue = 2131296743;
				rlDeleteBackground = 2131296744;
				rlDestinationDetails = 2131296745;
				rlEmail = 2131296746;
				rlFareStatus = 2131296747;
				rlFavouriteView = 2131296748;
				rlLoginWithFacebook = 2131296749;
				rlModifiedValue = 2131296750;
				rlOrView = 2131296751;
				rlPassowrdConfirm = 2131296752;
				rlPassword = 2131296753;
				rlPasswordConfirm = 2131296754;
				rlPasswordCurrent = 2131296755;
				rlPasswordNew = 2131296756;
				rlPromocode = 2131296757;
				rlRateApp = 2131296758;
				rlRcci = 2131296759;
				rlToolbar = 2131296760;
				rlUserName = 2131296761;
				roaming_settings = 2131296762;
				rootLayout = 2131296763;
				rvAccount = 2131296764;
				rvBookingDetails = 2131296765;
				rvBookings = 2131296766;
				rvCards = 2131296767;
				rvContacts = 2131296768;
				rvCostCentres = 2131296769;
				rvCourousal = 2131296770;
				rvDataFields = 2131296771;
				rvFavourite = 2131296772;
				rvFavourites = 2131296773;
				rvHomeSettings = 2131296774;
				rvInvitations = 2131296775;
				rvMatchingAddresses = 2131296776;
				rvNotes = 2131296777;
				rvNotificationSettings = 2131296778;
				rvParentTrackerContacts = 2131296779;
				rvPromotionCodes = 2131296780;
				rvRecentLocations = 2131296781;
				rvRoamingSettings = 2131296782;
				satellite = 2131296783;
				save_non_transition_alpha = 2131296784;
				save_overlay_view = 2131296785;
				scopebar_group = 2131296786;
				screen = 2131296787;
				scroll = 2131296788;
				scrollable = 2131296792;
				scrollIndicatorDown = 2131296789;
				scrollIndicatorUp = 2131296790;
				scrollView = 2131296791;
				search_badge = 2131296793;
				search_bar = 2131296794;
				search_button = 2131296795;
				search_close_btn = 2131296796;
				search_edit_frame = 2131296797;
				search_go_btn = 2131296798;
				search_mag_icon = 2131296799;
				search_plate = 2131296800;
				search_src_text = 2131296801;
				search_voice_btn = 2131296802;
				seekbar = 2131296803;
				seekbar_value = 2131296804;
				selected = 2131296806;
				select_dialog_listview = 2131296805;
				Separator = 2131296262;
				separatorPasswordCurrent = 2131296807;
				separatorPasswordNew = 2131296808;
				settings_type = 2131296809;
				SHIFT = 2131296260;
				shortcut = 2131296810;
				showCustom = 2131296811;
				showHome = 2131296812;
				showTitle = 2131296813;
				signupButton = 2131296814;
				small = 2131296815;
				smallLabel = 2131296816;
				snackbar_action = 2131296817;
				snackbar_text = 2131296818;
				snap = 2131296819;
				snapMargins = 2131296820;
				spacer = 2131296821;
				spinner = 2131296822;
				splitFareSeparator = 2131296823;
				splitpayments_transactions_toast_container = 2131296825;
				split_action_bar = 2131296824;
				spread = 2131296826;
				spread_inside = 2131296827;
				src_atop = 2131296828;
				src_in = 2131296829;
				src_over = 2131296830;
				standard = 2131296831;
				start = 2131296832;
				status_bar_latest_event_content = 2131296833;
				stretch = 2131296834;
				submenuarrow = 2131296835;
				submit_area = 2131296836;
				switchWidget = 2131296837;
				SYM = 2131296261;
				tabMode = 2131296838;
				tag_accessibility_actions = 2131296839;
				tag_accessibility_clickable_spans = 2131296840;
				tag_accessibility_heading = 2131296841;
				tag_accessibility_pane_title = 2131296842;
				tag_screen_reader_focusable = 2131296843;
				tag_transition_group = 2131296844;
				tag_unhandled_key_event_manager = 2131296845;
				tag_unhandled_key_listeners = 2131296846;
				termsNConditionsIcon = 2131296847;
				terrain = 2131296848;
				text = 2131296849;
				text2 = 2131296850;
				textinput_counter = 2131296855;
				textinput_error = 2131296856;
				textinput_helper_text = 2131296857;
				textSpacerNoButtons = 2131296851;
				textSpacerNoTitle = 2131296852;
				textStart = 2131296853;
				text_input_password_toggle = 2131296854;
				time = 2131296858;
				timePicker = 2131296859;
				tipPicker = 2131296860;
				tipTypePicker = 2131296861;
				title = 2131296862;
				titleDividerNoCustom = 2131296863;
				title_template = 2131296864;
				toolbar = 2131296865;
				top = 2131296866;
				topPanel = 2131296867;
				topView = 2131296868;
				touch_outside = 2131296869;
				trackLorlaZaSeparator = 2131296870;
				transition_current_scene = 2131296871;
				transition_layout_save = 2131296872;
				transition_position = 2131296873;
				transition_scene_layoutid_cache = 2131296874;
				transition_transform = 2131296875;
				tvDisclaimer = 2131296876;
				tvPrivacyPolicy = 2131296877;
				tvRateApp = 2131296878;
				tvShareDetails = 2131296879;
				tvShareHeading = 2131296880;
				tvSharePromocode = 2131296881;
				tvTermsNConditions = 2131296882;
				tvVersion = 2131296883;
				twitterShareView = 2131296884;
				txtAddressLine2 = 2131296885;
				txtBookingTitle = 2131296886;
				txtBuildingName = 2131296887;
				txtCardExpiry = 2131296891;
				txtCardHolderName = 2131296892;
				txtCardNumber = 2131296893;
				txtCardProfileName = 2131296894;
				txtCarNumber = 2131296889;
				txtCarTypeDescription = 2131296890;
				txtContact = 2131296895;
				txtContactNumber = 2131296896;
				txtCountry = 2131296897;
				txtCurrentPassword = 2131296898;
				txtCVV = 2131296888;
				txtDestinationAddress = 2131296899;
				txtEmail = 2131296900;
				txtFare = 2131296901;
				txtFirstName = 2131296902;
				txtFreeFormCostCentre = 2131296903;
				txtFreeFormPromocode = 2131296904;
				txtFreeFormRemarks = 2131296905;
				txtLastName = 2131296906;
				txtManualSplitPaymentContact = 2131296907;
				txtManualTrackingContact = 2131296908;
				txtMenuHeader = 2131296909;
				txtNumber = 2131296910;
				txtPassword = 2131296911;
				txtPasswordConfirm = 2131296912;
				txtPasswordNew = 2131296913;
				txtPickUpAddress = 2131296914;
				txtPostCode = 2131296915;
				txtPromoCode = 2131296916;
				txtPromocode = 2131296917;
				txtPromotionAdLabel = 2131296918;
				txtRating = 2131296919;
				txtRemarks = 2131296920;
				txtSearchAddress = 2131296921;
				txtSearchContacts = 2131296922;
				txtState = 2131296923;
				txtStatus = 2131296924;
				txtStreetName = 2131296925;
				txtSuburb = 2131296926;
				txtTitle = 2131296927;
				txtUnitNumber = 2131296928;
				txtValue = 2131296929;
				txtVerificationCode = 2131296930;
				@unchecked = 2131296931;
				uniform = 2131296932;
				unknown = 2131296933;
				unlabeled = 2131296934;
				up = 2131296935;
				updateTipSeparator = 2131296936;
				useLogo = 2131296937;
				userIcon = 2131296938;
				verticalSeparator = 2131296939;
				view_offset_helper = 2131296940;
				visible = 2131296941;
				visible_removing_fragment_view_tag = 2131296942;
				volume_item_container = 2131296943;
				webview = 2131296944;
				wide = 2131296945;
				window = 2131296946;
				withText = 2131296947;
				wrap = 2131296948;
				wrap_content = 2131296949;
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		/// <summary>Integer resources</summary>
		public partial class Integer {
			
			// aapt resource value: 0x7f0a0000
			public static int abc_config_activityDefaultDur = 2131361792;
			
			// aapt resource value: 0x7f0a0001
			public static int abc_config_activityShortDur = 2131361793;
			
			// aapt resource value: 0x7f0a0002
			public static int app_bar_elevation_anim_duration = 2131361794;
			
			// aapt resource value: 0x7f0a0003
			public static int bottom_sheet_slide_duration = 2131361795;
			
			// aapt resource value: 0x7f0a0004
			public static int cancel_button_image_alpha = 2131361796;
			
			// aapt resource value: 0x7f0a0005
			public static int config_tooltipAnimTime = 2131361797;
			
			// aapt resource value: 0x7f0a0006
			public static int design_snackbar_text_max_lines = 2131361798;
			
			// aapt resource value: 0x7f0a0007
			public static int design_tab_indicator_anim_duration_ms = 2131361799;
			
			// aapt resource value: 0x7f0a0008
			public static int google_play_services_version = 2131361800;
			
			// aapt resource value: 0x7f0a0009
			public static int hide_password_duration = 2131361801;
			
			// aapt resource value: 0x7f0a000a
			public static int mr_cast_volume_slider_layout_animation_duration_ms = 2131361802;
			
			// aapt resource value: 0x7f0a000b
			public static int mr_controller_volume_group_list_animation_duration_ms = 2131361803;
			
			// aapt resource value: 0x7f0a000c
			public static int mr_controller_volume_group_list_fade_in_duration_ms = 2131361804;
			
			// aapt resource value: 0x7f0a000d
			public static int mr_controller_volume_group_list_fade_out_duration_ms = 2131361805;
			
			// aapt resource value: 0x7f0a000e
			public static int mr_update_routes_delay_ms = 2131361806;
			
			// aapt resource value: 0x7f0a000f
			public static int mtrl_btn_anim_delay_ms = 2131361807;
			
			// aapt resource value: 0x7f0a0010
			public static int mtrl_btn_anim_duration_ms = 2131361808;
			
			// aapt resource value: 0x7f0a0011
			public static int mtrl_chip_anim_duration = 2131361809;
			
			// aapt resource value: 0x7f0a0012
			public static int mtrl_tab_indicator_anim_duration_ms = 2131361810;
			
			// aapt resource value: 0x7f0a0013
			public static int show_password_duration = 2131361811;
			
			// aapt resource value: 0x7f0a0014
			public static int status_bar_notification_info_maxnum = 2131361812;
			
			static Integer() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Integer() {
			}
		}
		
		/// <summary>Interpolator resources</summary>
		public partial class Interpolator {
			
			// aapt resource value: 0x7f0b0000
			public static int btn_checkbox_checked_mtrl_animation_interpolator_0 = 2131427328;
			
			// aapt resource value: 0x7f0b0001
			public static int btn_checkbox_checked_mtrl_animation_interpolator_1 = 2131427329;
			
			// aapt resource value: 0x7f0b0002
			public static int btn_checkbox_unchecked_mtrl_animation_interpolator_0 = 2131427330;
			
			// aapt resource value: 0x7f0b0003
			public static int btn_checkbox_unchecked_mtrl_animation_interpolator_1 = 2131427331;
			
			// aapt resource value: 0x7f0b0004
			public static int btn_radio_to_off_mtrl_animation_interpolator_0 = 2131427332;
			
			// aapt resource value: 0x7f0b0005
			public static int btn_radio_to_on_mtrl_animation_interpolator_0 = 2131427333;
			
			// aapt resource value: 0x7f0b0006
			public static int fast_out_slow_in = 2131427334;
			
			// aapt resource value: 0x7f0b0007
			public static int mr_fast_out_slow_in = 2131427335;
			
			// aapt resource value: 0x7f0b0008
			public static int mr_linear_out_slow_in = 2131427336;
			
			// aapt resource value: 0x7f0b0009
			public static int mtrl_fast_out_linear_in = 2131427337;
			
			// aapt resource value: 0x7f0b000a
			public static int mtrl_fast_out_slow_in = 2131427338;
			
			// aapt resource value: 0x7f0b000b
			public static int mtrl_linear = 2131427339;
			
			// aapt resource value: 0x7f0b000c
			public static int mtrl_linear_out_slow_in = 2131427340;
			
			static Interpolator() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Interpolator() {
			}
		}
	}
}
#pragma warning restore 1591
