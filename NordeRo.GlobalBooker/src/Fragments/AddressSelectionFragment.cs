/*
 * Lets the user choose a pickup or destination address by free-text search, recent locations, the
 * home or work favourite, or the favourites list, and reports the choice to the constructor's
 * callback. Typing stores the trimmed text and posts ShowResults to a handler one second later.
 * ShowResults asks the geocode service for matches, refills the shared _matchingAddresses list
 * under its lock and tells the adapter to redraw from that same list. Before the BookingLocation
 * is built, tapping a match may first fetch place details, and picking a favourite or recent place
 * for a pickup may first fetch data fields. Only the two concrete geocode service types are
 * handled: with any other type, typing runs no search and a match tap reports nothing.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using NordeRo.GlobalBooker.Adapters;
using NordeRo.GlobalBooker.Fragments.DialogFragments;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.Managers;
using NordeRo.GlobalBooker.Models;
using NordeRo.GlobalBooker.Networking.GeocodeService;
using NordeRo.GlobalBooker.Networking.GeocodeService.Google;
using NordeRo.GlobalBooker.Networking.GeocodeService.LORRIRIA;
using Com.Google.Maps.Android;
using static Android.Gms.Maps.Model.LatLngBounds;
using Android.Gms.Maps.Model;
using Android.Graphics;
using Javax.Net.Ssl;
using Android.Content;
using Android.Media.Session;

namespace NordeRo.GlobalBooker.Fragments
{
	/// <summary>
	/// Back presses and the toolbar's up arrow both go through OnBackButtonClick, so the owner's
	/// back callback alone decides how the fragment is closed.
	/// </summary>
	public class AddressSelectionFragment : AndroidX.Fragment.App.Fragment, IBackButton
	{
		/// <summary>
		/// Receives the chosen location and this fragment. It is called from every selection path,
		/// several of them from inside asynchronous geocode or model callbacks.
		/// </summary>
		readonly Action<BookingLocation, AddressSelectionFragment> _callbackAction;
		readonly Action<AddressSelectionFragment> _backButtonCallbackAction;
		/// <summary>
		/// Centres the search bounds for the Google service only when _filterByCentralPoint is
		/// true; otherwise Bounds falls back to the configured city centre.
		/// </summary>
		readonly GEOLocation _locationCentralPoint;
		readonly BookingLocation _location;
		readonly bool _isPickup;
		readonly bool _showNearbyLocations;
		/// <summary>
		/// True only when the given location has an address whose GEOLocation reports itself valid.
		/// A null address or null coordinates make the comparison with true fail, so the value is
		/// false.
		/// </summary>
		bool _showChangeAddress;

		RelativeLayout _rootLayout;
		TextView _lblFragmentTitle;
		AutoCompleteTextView _txtSearchAddress;
		RelativeLayout _rlAddressDetails;
		LinearLayout _llCurrentLocationDetails;
		TextView _lblCurrentLocation;
		TextView _lblCurrentLocationAddressLine1;
		TextView _lblCurrentLocationAddressLine2;
		Button _btnEditCurrentLocation;
		View _cellSeparator;
		LinearLayout _llNearbyPlaces;
		RecyclerView _rvMatchingAddresses;
		RecyclerView _rvRecentLocations;
		LinearLayout _btnHomeFavourites;
		LinearLayout _btnWorkFavourites;
		LinearLayout _btnFavourites;
		ProgressBar _progressBar;
		AddressListAdapter _addressListAdapter;
		RecentLocationsListAdapter _recentLocationsAdapter;

		public IGeocodeService GeocodeService { get; private set; }

		/// <summary>
		/// The adapter is given this same list instance, so results are cleared and refilled in
		/// place rather than replaced. Every change happens under _matchingAddressesLock.
		/// </summary>
		readonly List<object> _matchingAddresses;
		readonly object _matchingAddressesLock;
		/// <summary>
		/// Holds the trimmed latest text. ShowResults reads it only when it runs, so the query
		/// always uses whatever was typed last.
		/// </summary>
		string _searchText;

		/// <summary>
		/// The handler and the single runnable instance let the same search be posted with a delay
		/// and later removed by identity.
		/// </summary>
		readonly Handler _queryHandler;
		readonly Java.Lang.Runnable _queryRunnable;

		readonly bool _filterByCentralPoint;

		/// <summary>
		/// Stops a second match tap from starting another lookup while one is still resolving. The
		/// flag is set under this lock and cleared when the detail lookup answers, or at once on
		/// the direct path.
		/// </summary>
		readonly object _addressDetailsLock;
		bool _addressDetailsInProcess;

		/// <summary>
		/// Only stores the dependencies and creates the locks, the list and the delayed-query
		/// runnable; all views are built later in OnCreateView.
		/// </summary>
		public AddressSelectionFragment(GEOLocation locationCentralPoint, BookingLocation location, bool isPickup, bool showNearbyLocations, IGeocodeService geocodeService, Action<BookingLocation, AddressSelectionFragment> callbackAction, Action<AddressSelectionFragment> backButtonCallbackAction, bool filterByCentralPoint = false)
		{
			_addressDetailsLock = new object();
			_addressDetailsInProcess = false;

			_locationCentralPoint = locationCentralPoint;
			_location = location;
			_isPickup = isPickup;
			_showNearbyLocations = false;
			_showChangeAddress = location is not null && location.Address?.GEOLocation?.IsValidLocation() == true;

			GeocodeService = geocodeService;
			_callbackAction = callbackAction;
			_backButtonCallbackAction = backButtonCallbackAction;
			_filterByCentralPoint = filterByCentralPoint;

			_matchingAddressesLock = new object();
			lock (_matchingAddressesLock)
			{
				_matchingAddresses = new List<object>();
			}

			// Wrapping ShowResults once here lets PostDelayed and RemoveCallbacks refer to the
			// same runnable object.
			this._queryHandler = new Handler();
			this._queryRunnable = new Java.Lang.Runnable(ShowResults);
		}

		/// <summary>
		/// Lets the owner close this screen through the same back callback a user press would
		/// trigger.
		/// </summary>
		public void ForceCloseFragment()
		{
			OnBackButtonClick();
		}

		/// <summary>
		/// Gives a seven-digit decimal string from 1000000 to 9999998, because the upper bound of
		/// Random.Next is exclusive. Each call creates a new Random.
		/// </summary>
		string SessionToken()
		{
			return (new Random()).Next(1000000, 9999999).ToString();
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// The check compares exact runtime types, so this runs only for
			// GoogleGeocodeAddressService itself. The search is limited to a box around the
			// central point when filtering is on, or around the city centre otherwise, and a new
			// session token is set each time the view is created.
			if (GeocodeService.GetType() == typeof(GoogleGeocodeAddressService))
			{
				LatLngBounds bounds = Bounds(_filterByCentralPoint ? _locationCentralPoint : null);
				((GoogleGeocodeAddressService)GeocodeService).SetGeocodeClient(null, bounds);
				((GoogleGeocodeAddressService)GeocodeService).SessionToken = SessionToken();
			}

			// Kept in a local so the EditorAction handler below can hide the keyboard.
			var imm = (InputMethodManager)this.Activity.GetSystemService(Context.InputMethodService); ;

			var view = inflater.Inflate(Resource.Layout.AddressSelectionFragment, null);
			_rootLayout = view.FindViewById<RelativeLayout>(Resource.Id.rootLayout);

			var toolbar = view.FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
			toolbar?.SetBackgroundColor(new Android.Graphics.Color(ContextCompat.GetColor(Activity, Resource.Color.toolbarColor)));
			((AppCompatActivity)Activity).SetSupportActionBar(toolbar);
			var actionBar = ((AppCompatActivity)Activity).SupportActionBar;
			actionBar.SetDisplayHomeAsUpEnabled(true);
			toolbar.NavigationClick += delegate (object sender, AndroidX.AppCompat.Widget.Toolbar.NavigationClickEventArgs args)
			{
				OnBackButtonClick();
			};

			_lblFragmentTitle = view.FindViewById<TextView>(Resource.Id.lblFragmentTitle);
			_lblFragmentTitle.Text = _isPickup ? Resources.GetString(Resource.String.pickup_address) : Resources.GetString(Resource.String.destination_address);

			_txtSearchAddress = view.FindViewById<AutoCompleteTextView>(Resource.Id.txtSearchAddress);
			_txtSearchAddress.Hint = string.Format(Resources.GetString(Resource.String.search_address), Resources.GetString(_isPickup ? Resource.String.pickup : Resource.String.destination));
			// Non-empty text schedules a search and hides the other sections so only matches show.
			// Empty text clears the matches, restores the sections and redraws the list at once,
			// with no search.
			_txtSearchAddress.TextChanged += delegate (object sender, Android.Text.TextChangedEventArgs args)
			{
				if (args.Text?.ToString()?.Length >= 1)
				{
					_searchText = args.Text.ToString().Trim();
					// Every keystroke posts another delayed run, and ShowResults removes the rest
					// when it runs. For example, typing "a" at 0 ms and "ab" at 300 ms posts runs
					// for 1000 ms and 1300 ms; the first one runs at 1000 ms, searches "ab" and
					// cancels the second.
					_queryHandler.PostDelayed(_queryRunnable, 1000);
					HideViews(true);
				}
				else
				{
					_searchText = string.Empty;
					lock (_matchingAddressesLock)
					{
						_matchingAddresses?.Clear();
					}
					HideViews(false);
					BindAddresses();
				}
			};
			_txtSearchAddress.EditorAction += delegate (object sender, TextView.EditorActionEventArgs args)
			{
				// Only the Next action hides the keyboard; other editor actions are left to their
				// default handling.
				if (args.ActionId == Android.Views.InputMethods.ImeAction.Next)
				{
					imm.HideSoftInputFromWindow(_txtSearchAddress.WindowToken, HideSoftInputFlags.None);
				}
			};

			_rlAddressDetails = view.FindViewById<RelativeLayout>(Resource.Id.rlAddressDetails);
			_rlAddressDetails.Visibility = (_location == null && !_showNearbyLocations) ? ViewStates.Gone : ViewStates.Visible;

			_llCurrentLocationDetails = view.FindViewById<LinearLayout>(Resource.Id.llCurrentLocationDetails);
			_rlAddressDetails.Visibility = (_location == null || !_showChangeAddress) ? ViewStates.Gone : ViewStates.Visible;

			_lblCurrentLocation = view.FindViewById<TextView>(Resource.Id.lblCurrentLocation);
			_lblCurrentLocation.Text = Resources.GetString(_isPickup ? Resource.String.current_pickup : Resource.String.current_destination);

			_lblCurrentLocationAddressLine1 = view.FindViewById<TextView>(Resource.Id.lblCurrentLocationAddressLine1);
			_lblCurrentLocationAddressLine2 = view.FindViewById<TextView>(Resource.Id.lblCurrentLocationAddressLine2);
			if (string.IsNullOrWhiteSpace(_location?.Address?.AddressLine1) || string.IsNullOrWhiteSpace(_location?.Address?.AddressLine2))
			{
				_lblCurrentLocationAddressLine1.Text = _location?.Address?.AddressLine1 + _location?.Address?.AddressLine2;
				_lblCurrentLocationAddressLine2.Visibility = ViewStates.Gone;
			}
			else
			{
				_lblCurrentLocationAddressLine2.Visibility = ViewStates.Visible;
				_lblCurrentLocationAddressLine1.Text = _location?.Address?.AddressLine1;
				_lblCurrentLocationAddressLine2.Text = _location?.Address?.AddressLine2;
			}

			_btnEditCurrentLocation = view.FindViewById<Button>(Resource.Id.btnEditCurrentLocation);
			// Opens AddressDetailsFragment to edit the current location. Its result removes that
			// fragment and passes the edited location straight to _callbackAction.
			_btnEditCurrentLocation.Click += delegate (object sender, EventArgs args)
			{
				FragmentsManager.Instance.AddFragment((AppCompatActivity)Activity, Resource.Id.frameContainer, new AddressDetailsFragment(_location, _isPickup ? LocationType.Pickup : LocationType.Destination, delegate (BookingLocation location, AddressDetailsFragment addressDetailsFragment)
				{
					FragmentsManager.Instance.RemoveFragment((AppCompatActivity)Activity, addressDetailsFragment, true, true);
					_callbackAction?.Invoke(location, this);
				}));
			};

			_cellSeparator = view.FindViewById<View>(Resource.Id.cellSeparator);

			_llNearbyPlaces = view.FindViewById<LinearLayout>(Resource.Id.llNearbyPlaces);
			_llNearbyPlaces.Visibility = _showNearbyLocations ? ViewStates.Visible : ViewStates.Gone;

			_rvMatchingAddresses = view.FindViewById<RecyclerView>(Resource.Id.rvMatchingAddresses);
			// The adapter gives back both an address and a place ID; which of them is used depends
			// on the geocode service type.
			_addressListAdapter = new AddressListAdapter(_matchingAddresses, (address, placeID) =>
			{
				HideKeyboard();

				// A tap that arrives while a lookup is pending returns here and is ignored.
				lock (_addressDetailsLock)
				{
					if (_addressDetailsInProcess)
						return;

					_addressDetailsInProcess = true;
				}

				// For this service, a result with both coordinates exactly zero is resolved
				// through RetrievePlaceDetail by PlaceIDEx, because Math.Abs(x) <= 0 holds only
				// for 0. For example, (0, 0) goes to the lookup, while (51.5, 0) is reported as it
				// is.
				if (GeocodeService.GetType() == typeof(LORRIRIAGeocodeAddressService))
				{
					if (address?.GEOLocation != null && Math.Abs(address.GEOLocation.Latitude) <= 0 && Math.Abs(address.GEOLocation.Longitude) <= 0)
					{
						GeocodeService.RetrievePlaceDetail(address.PlaceIDEx, placeAddress =>
						{
							_addressDetailsInProcess = false;
							// A null detail result clears the flag without reporting, so the user
							// can tap again.
							if (placeAddress != null)
								_callbackAction?.Invoke(new BookingLocation() { Address = placeAddress, AddressType = LocationAddressType.Address }, this);
						});
					}
					else
					{
						_addressDetailsInProcess = false;
						_callbackAction?.Invoke(new BookingLocation() { Address = address, AddressType = LocationAddressType.Address }, this);
					}
				}
				else if (GeocodeService.GetType() == typeof(GoogleGeocodeAddressService))
				{
					// The Google path always resolves details by place ID before reporting, and
					// reports nothing if the lookup returns null.
					GeocodeService.RetrievePlaceDetail(placeID, placeAddress =>
					{
						_addressDetailsInProcess = false;
						if (placeAddress != null)
							_callbackAction?.Invoke(new BookingLocation() { Address = placeAddress, AddressType = LocationAddressType.Address }, this);
					});
				}
			});

			var llmMatchingAddresses = new LinearLayoutManager(Activity, LinearLayoutManager.Vertical, false);
			_rvMatchingAddresses.SetLayoutManager(llmMatchingAddresses);
			_rvMatchingAddresses.SetAdapter(_addressListAdapter);
			// The divider follows the list's vertical orientation.
			DividerItemDecoration itemDecoration = new DividerItemDecoration(_rvMatchingAddresses.Context, llmMatchingAddresses.Orientation);
			_rvMatchingAddresses.AddItemDecoration(itemDecoration);

			_rvRecentLocations = view.FindViewById<RecyclerView>(Resource.Id.rvRecentLocations);
			// A recent place chosen for a pickup fetches data fields first when it has a non-blank
			// identifier and data fields are enabled. The fields are written onto the recent
			// item's own Address before it is reported. Either way the result is reported with the
			// Address type.
			_recentLocationsAdapter = new RecentLocationsListAdapter((recentLocation) =>
			{
				HideKeyboard();

				if (_isPickup && recentLocation?.AddressType == LocationAddressType.Place && !string.IsNullOrWhiteSpace(recentLocation?.LocationIdentifier) && GlobalBookerModel.Instance.AppConfiguration?.DataFieldsEnabled == true)
				{
					GlobalBookerModel.Instance.GetDataFieldsForPlaceID(recentLocation?.LocationIdentifier, list =>
					{
						recentLocation.Address.DataFields = list;
						_callbackAction?.Invoke(new BookingLocation() { Address = recentLocation?.Address, AddressType = LocationAddressType.Address }, this);
					});
				}
				else
				{
					_callbackAction?.Invoke(new BookingLocation() { Address = recentLocation?.Address, AddressType = LocationAddressType.Address }, this);
				}
			});
			var llmRecentLocations = new LinearLayoutManager(Activity, LinearLayoutManager.Vertical, false);
			_rvRecentLocations.SetLayoutManager(llmRecentLocations);
			_rvRecentLocations.SetAdapter(_recentLocationsAdapter);
			// Both layout managers are vertical, so taking the matching list's orientation gives
			// the same divider.
			DividerItemDecoration itemDecorationRecentLocations = new DividerItemDecoration(_rvRecentLocations.Context, llmMatchingAddresses.Orientation);
			_rvRecentLocations.AddItemDecoration(itemDecorationRecentLocations);
			_recentLocationsAdapter.NotifyDataSetChanged();

			_btnHomeFavourites = view.FindViewById<LinearLayout>(Resource.Id.btnHomeFavourites);
			// When a home favourite exists it is reported at once, or after a data-field fetch for
			// a pickup with a place ID. The fields are attached to the object returned by Clone,
			// not to the model's HomeFavorite. With no home favourite, the user is sent to create
			// one.
			_btnHomeFavourites.Click += delegate (object sender, EventArgs args)
			{
				if (GlobalBookerModel.Instance.HomeFavorite != null)
				{
					if (_isPickup && GlobalBookerModel.Instance.HomeFavorite?.PlaceID is not null && GlobalBookerModel.Instance.AppConfiguration?.DataFieldsEnabled == true)
					{
						var favLoc = GlobalBookerModel.Instance.HomeFavorite?.Clone() as FavoriteLocation;
						GlobalBookerModel.Instance.GetDataFieldsForPlaceID(favLoc.PlaceID?.ToString(), list =>
						{
							favLoc.Address.DataFields = list;
							_callbackAction?.Invoke(new BookingLocation() { Address = favLoc?.Address, AddressType = LocationAddressType.Favourite, LocationIdentifier = favLoc?.Identifier }, this);
						});
					}
					else
					{
						_callbackAction?.Invoke(new BookingLocation() { Address = GlobalBookerModel.Instance.HomeFavorite?.Address, AddressType = LocationAddressType.Favourite, LocationIdentifier = GlobalBookerModel.Instance.HomeFavorite?.Identifier }, this);
					}
				}
				else
				{
					// Whether the last known position counts as home decides the geocode service.
					// The home service is used unless the position is not home and roaming is
					// enabled.
					var locationCoords = new GEOLocation()
					{
						Latitude = (double)GlobalBookerModel.Instance.LastLocation?.Latitude,
						Longitude = (double)GlobalBookerModel.Instance.LastLocation?.Longitude
					};
					var isHome = GlobalBookerModel.Instance.IsHomeLocation(locationCoords);
					var homeFav = new FavoriteLocation() { Name = "HOME", IsHome = isHome };
					var geocodeService = GlobalBookerModel.Instance.HomeGeocodeService;
					if (!isHome && GlobalBookerModel.Instance.AppConfiguration?.RoamingEnabled == true)
						geocodeService = GlobalBookerModel.Instance.RoamingGeocodeService;

					// The creation result copies the address into the new favourite and closes the
					// editor. It then shows the progress bar while AddFavorite saves.
					FragmentsManager.Instance.AddFragment((AppCompatActivity)Activity, Resource.Id.frameContainer, new FavoriteAddressFragment(true, true, homeFav, geocodeService, (address, fragment) =>
					{
						homeFav.Address = address?.Clone() as Address;
						FragmentsManager.Instance.RemoveFragment((AppCompatActivity)Activity, fragment, true, true);

						Activity?.RunOnUiThread(delegate
						{
							_progressBar.Visibility = ViewStates.Visible;
						});

						GlobalBookerModel.Instance.AddFavorite(homeFav, (success, errorMessage) =>
						{
							// The save result is handled on the UI thread: the progress bar is
							// hidden, an error message opens an alert dialog, and success reports
							// the new favourite.
							Activity?.RunOnUiThread(delegate
							{
								_progressBar.Visibility = ViewStates.Gone;

								if (!string.IsNullOrWhiteSpace(errorMessage))
								{
									var dialog = new LORRIRIAAlertDialogFragment(Resources.GetString(Resource.String.add_favourite), errorMessage, null);
									dialog.Show(this.ParentFragmentManager, "Add Fav Error Dialog");
								}
								else
								{
									// The same data-field rule as for an existing favourite is
									// applied to the favourite that was just saved.
									if (_isPickup && homeFav?.PlaceID is not null && GlobalBookerModel.Instance.AppConfiguration?.DataFieldsEnabled == true)
									{
										var favLoc = homeFav?.Clone() as FavoriteLocation;
										GlobalBookerModel.Instance.GetDataFieldsForPlaceID(favLoc?.PlaceID?.ToString(), list =>
										{
											favLoc.Address.DataFields = list;
											_callbackAction?.Invoke(new BookingLocation() { Address = favLoc?.Address, AddressType = LocationAddressType.Favourite, LocationIdentifier = favLoc?.Identifier }, this);
										});
									}
									else
									{
										_callbackAction?.Invoke(new BookingLocation() { Address = homeFav?.Address, AddressType = LocationAddressType.Favourite, LocationIdentifier = GlobalBookerModel.Instance.HomeFavorite?.Identifier }, this);
									}
								}
							});
						});
					}, true));
				}
			};
			_btnWorkFavourites = view.FindViewById<LinearLayout>(Resource.Id.btnWorkFavourites);
			// The work button follows the home button step for step, using WorkFavorite and a new
			// favourite named "WORK".
			_btnWorkFavourites.Click += delegate (object sender, EventArgs args)
			{
				if (GlobalBookerModel.Instance.WorkFavorite != null)
				{
					if (_isPickup && GlobalBookerModel.Instance.WorkFavorite?.PlaceID is not null && GlobalBookerModel.Instance.AppConfiguration?.DataFieldsEnabled == true)
					{
						var favLoc = GlobalBookerModel.Instance.WorkFavorite?.Clone() as FavoriteLocation;
						GlobalBookerModel.Instance.GetDataFieldsForPlaceID(favLoc?.PlaceID?.ToString(), list =>
						{
							favLoc.Address.DataFields = list;
							_callbackAction?.Invoke(new BookingLocation() { Address = favLoc?.Address, AddressType = LocationAddressType.Favourite, LocationIdentifier = favLoc?.Identifier }, this);
						});
					}
					else
						_callbackAction?.Invoke(new BookingLocation() { Address = GlobalBookerModel.Instance.WorkFavorite?.Address, AddressType = LocationAddressType.Favourite, LocationIdentifier = GlobalBookerModel.Instance.WorkFavorite?.Identifier }, this);
				}
				else
				{
					var locationCoords = new GEOLocation()
					{
						Latitude = (double)GlobalBookerModel.Instance.LastLocation?.Latitude,
						Longitude = (double)GlobalBookerModel.Instance.LastLocation?.Longitude
					};
					var isHome = GlobalBookerModel.Instance.IsHomeLocation(locationCoords);
					var workFav = new FavoriteLocation() { Name = "WORK", IsHome = isHome };
					var geocodeService = GlobalBookerModel.Instance.HomeGeocodeService;
					if (!isHome && GlobalBookerModel.Instance.AppConfiguration?.RoamingEnabled == true)
						geocodeService = GlobalBookerModel.Instance.RoamingGeocodeService;

					FragmentsManager.Instance.AddFragment((AppCompatActivity)Activity, Resource.Id.frameContainer, new FavoriteAddressFragment(true, true, workFav, geocodeService, (address, fragment) =>
					{
						workFav.Address = address?.Clone() as Address;
						FragmentsManager.Instance.RemoveFragment((AppCompatActivity)Activity, fragment, true, true);

						Activity?.RunOnUiThread(delegate
						{
							_progressBar.Visibility = ViewStates.Visible;
						});

						GlobalBookerModel.Instance.AddFavorite(workFav, (success, errorMessage) =>
						{
							Activity?.RunOnUiThread(delegate
							{
								_progressBar.Visibility = ViewStates.Gone;

								if (!string.IsNullOrWhiteSpace(errorMessage))
								{
									var dialog = new LORRIRIAAlertDialogFragment(Resources.GetString(Resource.String.add_favourite), errorMessage, null);
									dialog.Show(this.ParentFragmentManager, "Add Fav Error Dialog");
								}
								else
								{
									if (_isPickup && workFav?.PlaceID is not null && GlobalBookerModel.Instance.AppConfiguration?.DataFieldsEnabled == true)
									{
										var favLoc = workFav?.Clone() as FavoriteLocation;
										GlobalBookerModel.Instance.GetDataFieldsForPlaceID(favLoc?.PlaceID?.ToString(), list =>
										{
											favLoc.Address.DataFields = list;
											_callbackAction?.Invoke(new BookingLocation() { Address = favLoc?.Address, AddressType = LocationAddressType.Favourite, LocationIdentifier = favLoc?.Identifier }, this);
										});
									}
									else
										_callbackAction?.Invoke(new BookingLocation() { Address = workFav?.Address, AddressType = LocationAddressType.Favourite, LocationIdentifier = GlobalBookerModel.Instance.WorkFavorite?.Identifier }, this);
								}
							});
						});
					}, true));
				}
			};
			_btnFavourites = view.FindViewById<LinearLayout>(Resource.Id.btnFavourites);
			// Choosing from the favourites list closes that list before reporting. A pickup with a
			// place ID gets data fields fetched onto a clone first, following the same rule as
			// home and work.
			_btnFavourites.Click += delegate (object sender, EventArgs args)
			{
				FragmentsManager.Instance.AddFragment((AppCompatActivity)Activity, Resource.Id.frameContainer, new FavoritesFragment(delegate (FavoritesFragment fragment, FavoriteLocation location)
				{
					FragmentsManager.Instance.RemoveFragment((AppCompatActivity)Activity, fragment, true, true);
					if (_isPickup && location != null && location.PlaceID is not null && GlobalBookerModel.Instance.AppConfiguration?.DataFieldsEnabled == true)
					{
						var favLoc = location?.Clone() as FavoriteLocation;
						GlobalBookerModel.Instance.GetDataFieldsForPlaceID(favLoc?.PlaceID?.ToString(), list =>
						{
							favLoc.Address.DataFields = list;
							_callbackAction?.Invoke(new BookingLocation() { Address = favLoc?.Address, AddressType = LocationAddressType.Favourite, LocationIdentifier = favLoc?.Identifier }, this);
						});
					}
					else
						_callbackAction?.Invoke(new BookingLocation() { Address = location?.Address, AddressType = LocationAddressType.Favourite, LocationIdentifier = location?.Identifier }, this);
				}), false, null, false);
			};

			_progressBar = view.FindViewById<ProgressBar>(Resource.Id.progressBar);

			return view;
		}

		/// <summary>
		/// Uses the search box's window token, so the keyboard is closed whichever control last had
		/// focus.
		/// </summary>
		void HideKeyboard()
		{
			var imm = (InputMethodManager)Activity.GetSystemService(Context.InputMethodService);
			imm.HideSoftInputFromWindow(_txtSearchAddress.WindowToken, HideSoftInputFlags.None);
		}

		/// <summary>
		/// Passing true leaves only the match list visible while searching. Passing false shows the
		/// recent list again and recomputes the details and nearby sections from _location and
		/// _showNearbyLocations.
		/// </summary>
		void HideViews(bool hide)
		{
			if (hide)
			{
				this._rlAddressDetails.Visibility = ViewStates.Gone;
				this._llNearbyPlaces.Visibility = ViewStates.Gone;
				this._rvRecentLocations.Visibility = ViewStates.Gone;
			}
			else
			{
				this._rlAddressDetails.Visibility = (this._location == null && !_showNearbyLocations) ? ViewStates.Gone : ViewStates.Visible;
				this._llNearbyPlaces.Visibility = _showNearbyLocations ? ViewStates.Visible : ViewStates.Gone;
				this._rvRecentLocations.Visibility = ViewStates.Visible;
			}
		}

		void ShowResults()
		{
			// Clears every other pending post of this runnable, so a burst of typing leads to one
			// search.
			this._queryHandler.RemoveCallbacks(this._queryRunnable);

			if (GeocodeService.GetType() == typeof(LORRIRIAGeocodeAddressService))
			{
				// The contents of the list are replaced under the lock before the adapter is told
				// to redraw, so the adapter never sees a list that is only half filled.
				GeocodeService.RetrievePlace(_searchText, _isPickup ? LocationType.Pickup : LocationType.Destination, new Action<List<object>>((list) =>
				{
					lock (_matchingAddressesLock)
					{
						_matchingAddresses?.Clear();
						_matchingAddresses?.AddRange(list);
					}

					BindAddresses();
				}));
			}
			else if (GeocodeService.GetType() == typeof(GoogleGeocodeAddressService))
			{
				GeocodeService.RetrievePlace(_searchText, _isPickup ? LocationType.Pickup : LocationType.Destination, new Action<List<object>>((list) =>
				{
					lock (_matchingAddressesLock)
					{
						_matchingAddresses?.Clear();
						_matchingAddresses?.AddRange(list);
					}

					BindAddresses();
				}));
			}
		}

		/// <summary>
		/// Delegates entirely to the owner; the fragment never removes itself.
		/// </summary>
		public void OnBackButtonClick()
		{
			_backButtonCallbackAction?.Invoke(this);
		}

		/// <summary>
		/// The adapter holds _matchingAddresses itself, so a change notice is enough to show the
		/// new contents.
		/// </summary>
		void BindAddresses()
		{
			_addressListAdapter.NotifyDataSetChanged();
		}

		/// <summary>
		/// Builds the smallest box that holds the points 100,000 m north, east, south and west of
		/// the centre, roughly 200 km on each side. A null centre is replaced by the configured
		/// city centre.
		/// </summary>
		LatLngBounds Bounds(GEOLocation centralPoint)
		{

			if (centralPoint == null)
			{
				centralPoint = new GEOLocation()
				{
					Latitude = GlobalBookerModel.Instance.AppConfig.CityCentre.Latitude,
					Longitude = GlobalBookerModel.Instance.AppConfig.CityCentre.Longitue
				};
			}

			var centerLatLng = new LatLng(centralPoint.Latitude, centralPoint.Longitude);
			return new Builder()
					 .Include(SphericalUtil.ComputeOffset(centerLatLng, 100000, 0))
					 .Include(SphericalUtil.ComputeOffset(centerLatLng, 100000, 90))
					 .Include(SphericalUtil.ComputeOffset(centerLatLng, 100000, 180))
					 .Include(SphericalUtil.ComputeOffset(centerLatLng, 100000, 270))
					 .Build();
		}
	}
}
