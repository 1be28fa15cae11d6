/*
 * Shows one favourite location as a list whose row 0 is the name and row 1 the address, and lets
 * the user create, view, edit or delete it. A mode field drives all of this. New saves through
 * AddFavorite. Edit turns into Update when the Edit button is pressed. Update compares the working
 * copy with the stored favourite to decide whether to show the Update button. Row taps open a name
 * dialog or push a FavoriteAddressFragment, whose callback writes the chosen address back into the
 * working copy. Save, update and delete go through GlobalBookerModel, and their completions hop to
 * the UI thread, hide the spinner and then show an error dialog or call the caller's callback
 * action.
 */
using System;
using System.Linq;

using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.CardView.Widget;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;

using NordeRo.GlobalBooker.Adapters;
using NordeRo.GlobalBooker.Extensions;
using NordeRo.GlobalBooker.Fragments.DialogFragments;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.Managers;
using NordeRo.GlobalBooker.Models;
using NordeRo.GlobalBooker.Networking.GeocodeService;

using Xamarin.Essentials;

using Color = Android.Graphics.Color;
using Fragment = AndroidX.Fragment.App.Fragment;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace NordeRo.GlobalBooker.Fragments
{
    /// <summary>
    /// Implements IBackButton; the toolbar's up arrow calls the same OnBackButtonClick that the
    /// interface exposes.
    /// </summary>
    public class FavoriteFragment : Fragment, IBackButton
    {
        #region Private Properties

        private RelativeLayout _rootLayout;

        private TextView _lblTitle;

        private RecyclerView _rvFavourite;

        private CardView _cvDeleteSaveEdit;

        private Button _btnEditSave;

        private Button _btnDelete;

        private CardView _cvDeleteUpdate;

        private Button _btnDeleteEx;

        private Button _btnUpdate;

        private ProgressBar _progressBar;

        /// <summary>
        /// Working copy that the dialogs and the address picker edit in place; the reference never
        /// changes after construction, but its Name, Address and IsHome do.
        /// </summary>
        private readonly FavoriteLocation _favoriteLocation;

        /// <summary>
        /// Receives the added or updated favourite, or null after a delete, together with this
        /// fragment.
        /// </summary>
        private Action<FavoriteLocation, FavoriteFragment> _callbackAction;

        private FavoriteListAdapter _favoriteListAdapter;

        /// <summary>
        /// Starts as New or Edit. EditSaveClicked moves Edit to Update, which is the only
        /// transition made in this class; UpdateDelete is never assigned here.
        /// </summary>
        private FavouriteMode _favMode;

        #endregion Private Properties

        #region Constructors

        /// <summary>
        /// A null favourite means creation, giving a fresh FavoriteLocation and New mode. Otherwise
        /// the working copy is the result of the passed favourite's Clone and the mode is Edit.
        /// </summary>
        public FavoriteFragment(FavoriteLocation favourite, Action<FavoriteLocation, FavoriteFragment> callbackAction)
        {
            // Copy the contents of the passed in favourite for editing...
            _favoriteLocation =
                    favourite != null ? favourite?.Clone() as FavoriteLocation : new FavoriteLocation();

            _favMode = favourite == null
                    ? FavouriteMode.New
                    : FavouriteMode.Edit;

            _callbackAction = callbackAction;
        }

        #endregion Constructors

        #region Inherited Events

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflated with no parent, so the layout's root params are not resolved against the
            // container.
            var root = inflater.Inflate(Resource.Layout.FavoriteFragment, null);

            _rootLayout = root.FindViewById<RelativeLayout>(Resource.Id.rootLayout);

            var toolbar = root.FindViewById<Toolbar>(Resource.Id.toolbar);
            toolbar?.SetBackgroundColor(new Color(ContextCompat.GetColor(Activity, Resource.Color.toolbarColor)));

            // The host must be an AppCompatActivity, or the cast throws. The toolbar becomes the
            // support action bar, with an up arrow that routes to OnBackButtonClick.
            var appCompatActivity = (AppCompatActivity)Activity;
            appCompatActivity.SetSupportActionBar(toolbar);
            var supportActionBar = appCompatActivity.SupportActionBar;
            supportActionBar.SetDisplayHomeAsUpEnabled(true);
            toolbar.NavigationClick += (sender, args) =>
            {
                OnBackButtonClick();
            };

            _lblTitle = root.FindViewById<TextView>(Resource.Id.lblTitle);

            _rvFavourite = root.FindViewById<RecyclerView>(Resource.Id.rvFavourite);
            // The adapter gets the working copy and reports the index of the tapped row; this
            // handler decides what that tap does in the current mode.
            _favoriteListAdapter = new FavoriteListAdapter(_favoriteLocation,
                cellPressed =>
                {
                    switch (_favMode)
                    {
                        case FavouriteMode.New:
                            if (cellPressed == 0)
                            {
                                // In New mode the name dialog writes straight into the working
                                // copy and refreshes the rows; nothing is validated until Save.
                                var dialog = new AccountInfoDialogFragment(Resources.GetString(Resource.String.favourite_name),
                                        _favoriteLocation?.Name, false, false,
                                        favName =>
                                        {
                                            _favoriteLocation.Name = favName;
                                            _favoriteListAdapter.NotifyDataSetChanged();
                                        });
                                dialog.Show(ParentFragmentManager, "Favorite Name Dialog");
                            }
                            else if (cellPressed == 1)
                            {
                                // A new favourite has no address yet, so home or roaming is judged
                                // from the device's last known location instead of the favourite.
                                var isHome =
                                        GlobalBookerModel.Instance.IsHomeLocation(new GEOLocation
                                        {
                                            Latitude = (double)GlobalBookerModel.Instance.LastLocation?.Latitude,
                                            Longitude = (double)GlobalBookerModel.Instance.LastLocation?.Longitude
                                        });

                                _favoriteLocation.IsHome = isHome;

                                var geocodeService = GlobalBookerModel.Instance.HomeGeocodeService;
                                // Uses the home geocoder unless the spot is not home and roaming
                                // is enabled. For example, isHome false with RoamingEnabled true
                                // picks the roaming service, while a null AppConfiguration makes
                                // the comparison false and keeps the home service.
                                if (!isHome && GlobalBookerModel.Instance.AppConfiguration?.RoamingEnabled == true)
                                {
                                    geocodeService = GlobalBookerModel.Instance.RoamingGeocodeService;
                                }

                                // The address picker is pushed over this fragment. Its callback
                                // removes the picker first, then stores a clone of the chosen
                                // address and redraws the rows.
                                FragmentsManager.Instance.AddFragment((AppCompatActivity)Activity, Resource.Id.frameContainer,
                                    new FavoriteAddressFragment(true, true, _favoriteLocation, geocodeService,
                                        (address, favoriteAddressFragment) =>
                                        {
                                            FragmentsManager.Instance.RemoveFragment((AppCompatActivity)Activity,
                                                favoriteAddressFragment, true);

                                            _favoriteLocation.Address = address.Clone() as Address;
                                            _favoriteListAdapter?.NotifyDataSetChanged();
                                        }, false));
                            }

                            break;

                        case FavouriteMode.Edit:
                            if (cellPressed == 0)
                            {
                                // In Edit mode the name row only shows the current name in an
                                // alert dialog; changing it needs the Edit button first, which
                                // switches the mode to Update.
                                var dialog = new LORRIRIAAlertDialogFragment(Resources.GetString(Resource.String.favourite_name), _favoriteLocation.Name);
                                dialog.Show(ParentFragmentManager, "Favorite Name Dialog");
                            }
                            else if (cellPressed == 1)
                            {
                                // Unlike New mode, the home check here uses the favourite's own
                                // stored coordinates.
                                var isHome =
                                        GlobalBookerModel.Instance.IsHomeLocation(_favoriteLocation?.Address?.GEOLocation);

                                var geocodeService = GlobalBookerModel.Instance.HomeGeocodeService;
                                if (!isHome && GlobalBookerModel.Instance.AppConfiguration?.RoamingEnabled == true)
                                {
                                    geocodeService = GlobalBookerModel.Instance.RoamingGeocodeService;
                                }

                                _favoriteLocation.IsHome = isHome;

                                // Same home/roaming choice as above, but the picker gets both
                                // flags false and a callback with an empty body, so nothing is
                                // written back through the callback in Edit mode.
                                FragmentsManager.Instance.AddFragment((AppCompatActivity)Activity, Resource.Id.frameContainer,
                                        new FavoriteAddressFragment(false, false, _favoriteLocation, geocodeService,
                                            (location, fragment) =>
                                            {

                                            }, false));
                            }

                            break;

                        case FavouriteMode.Update:
                            if (cellPressed == 0)
                            {
                                // Update mode differs from New by calling CheckForFavoriteChange
                                // after each edit. That call swaps in the Delete/Update card once
                                // the copy differs from the stored favourite.
                                var dialog = new AccountInfoDialogFragment(Resources.GetString(Resource.String.favourite_name), _favoriteLocation?.Name, false, false, favName =>
                                {
                                    _favoriteLocation.Name = favName;
                                    _favoriteListAdapter.NotifyDataSetChanged();
                                    CheckForFavoriteChange();
                                });
                                dialog.Show(ParentFragmentManager, "Edit Favorite Name Dialog");
                            }
                            else if (cellPressed == 1)
                            {
                                var isHome =
                                        GlobalBookerModel.Instance.IsHomeLocation(_favoriteLocation?.Address?.GEOLocation);
                                _favoriteLocation.IsHome = isHome;

                                var geocodeService = GlobalBookerModel.Instance.HomeGeocodeService;
                                if (!isHome && GlobalBookerModel.Instance.AppConfiguration?.RoamingEnabled == true)
                                {
                                    geocodeService = GlobalBookerModel.Instance.RoamingGeocodeService;
                                }

                                FragmentsManager.Instance.AddFragment((AppCompatActivity)Activity, Resource.Id.frameContainer,
                                    new FavoriteAddressFragment(true, true, _favoriteLocation, geocodeService,
                                        (address, favoriteAddressFragment) =>
                                        {
                                            FragmentsManager.Instance.RemoveFragment((AppCompatActivity)Activity,
                                                favoriteAddressFragment, true);

                                            // The address is assigned before
                                            // CheckForFavoriteChange so that the comparison sees
                                            // the newly chosen HomeScreenAddress.
                                            _favoriteLocation.Address = address.Clone() as Address;
                                            CheckForFavoriteChange();
                                            _favoriteListAdapter.NotifyDataSetChanged();
                                        }, false));
                            }

                            break;
                        // UpdateDelete has no row actions, and any mode not listed throws.
                        case FavouriteMode.UpdateDelete:
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
            );

            // Vertical, non-reversed list with the default item animator and a divider between
            // rows.
            var layoutManager = new LinearLayoutManager(Activity, LinearLayoutManager.Vertical, false);
            _rvFavourite.SetLayoutManager(layoutManager);
            _rvFavourite.SetAdapter(_favoriteListAdapter);
            _rvFavourite.SetItemAnimator(new DefaultItemAnimator());
            DividerItemDecoration rideHistoryItemDecorator = new DividerItemDecoration(_rvFavourite.Context,
                layoutManager.Orientation);
            _rvFavourite.AddItemDecoration(rideHistoryItemDecorator);

            _cvDeleteSaveEdit = root.FindViewById<CardView>(Resource.Id.cvDeleteSaveEdit);

            _btnEditSave = root.FindViewById<Button>(Resource.Id.btnEditSave);
            _btnEditSave.Click += (sender, args) => EditSaveClicked();

            _btnDelete = root.FindViewById<Button>(Resource.Id.btnDelete);
            _btnDelete.Click += (sender, args) => DeleteClicked();

            _cvDeleteUpdate = root.FindViewById<CardView>(Resource.Id.cvDeleteUpdate);

            _btnDeleteEx = root.FindViewById<Button>(Resource.Id.btnDeleteEx);
            _btnDeleteEx.Click += (sender, args) => DeleteClicked();

            _btnUpdate = root.FindViewById<Button>(Resource.Id.btnUpdate);
            _btnUpdate.Click += (sender, args) => UpdateClicked();

            // Configure Delete/Save/Edit buttons...
            _cvDeleteSaveEdit.Visibility = ViewStates.Visible;
            // Starting state for every mode: only the Edit/Save button shows. Delete appears after
            // the switch to Update, and the Delete/Update card appears only through
            // CheckForFavoriteChange.
            _cvDeleteUpdate.Visibility = ViewStates.Gone;
            _btnDelete.Visibility = ViewStates.Gone;
            _btnEditSave.Visibility = ViewStates.Visible;

            // Configure based on favourite mode...
            switch (_favMode)
            {
                // Here the mode is New or Edit, as set by the constructor; only New labels the
                // button Save, and EditSaveClicked acts on the same mode.
                case FavouriteMode.New:
                    _lblTitle.Text = Resources.GetString(Resource.String.new_favourite);
                    _btnEditSave.Text = Resources.GetString(Resource.String.save);
                    break;

                default:
                    _lblTitle.Text = Resources.GetString(Resource.String.favourite);
                    _btnEditSave.Text = Resources.GetString(Resource.String.edit);
                    break;
            }

            // The spinner is looked up last; the handlers that show it run only after the view has
            // been returned.
            _progressBar = root.FindViewById<ProgressBar>(Resource.Id.progressBar);

            return root;
        }

        #endregion Inherited Events

        #region Private Functions

        /// <summary>
        /// Acts only when the copy has an Identifier matching a stored favourite, and the match
        /// trims and upper-cases both sides. The copy counts as changed if its Name or
        /// Address.HomeScreenAddress differs after the same normalising; for example, stored "Work"
        /// and edited " work " both become "WORK" and count as unchanged. Changed shows the
        /// Delete/Update card, unchanged restores the Delete/Edit card, and with no identifier or
        /// no match the cards stay as they are.
        /// </summary>
        private void CheckForFavoriteChange()
        {
            if (!string.IsNullOrWhiteSpace(_favoriteLocation?.Identifier))
            {
                var favoriteLocations = GlobalBookerModel.Instance.FavoriteLocations?.Favorites;

                var existingFav = favoriteLocations?.FirstOrDefault(favorite =>
        string.CompareOrdinal(_favoriteLocation.Identifier?.Trim()?.ToUpper(), favorite.Identifier?.Trim()?.ToUpper()) == 0);

                if (existingFav != null)
                {
                    var isChanged = string.CompareOrdinal(_favoriteLocation?.Name?.Trim()?.ToUpper(), existingFav?.Name?.Trim()?.ToUpper()) != 0;

                    if (!isChanged && string.CompareOrdinal(_favoriteLocation?.Address?.HomeScreenAddress?.Trim()?.ToUpper(),
                        existingFav?.Address?.HomeScreenAddress?.Trim()?.ToUpper()) != 0)
                        isChanged = true;

                    if (isChanged)
                    {
                        _cvDeleteUpdate.Visibility = ViewStates.Visible;
                        _cvDeleteSaveEdit.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        _cvDeleteUpdate.Visibility = ViewStates.Gone;
                        _cvDeleteSaveEdit.Visibility = ViewStates.Visible;
                    }
                }
            }
        }

        public FavoriteFragment Fragment()
        {
            return this;
        }

        /// <summary>
        /// Returns the working copy, including edits not yet saved.
        /// </summary>
        public FavoriteLocation Favourite()
        {
            return _favoriteLocation;
        }

        #endregion Private Functions

        #region IBackButton Implementation

        public void OnBackButtonClick()
        {
            // Removes this fragment through FragmentsManager without calling the callback action,
            // so unsaved edits are not reported to the caller.
            FragmentsManager.Instance.RemoveFragment((AppCompatActivity)Activity, this, true, true);
        }

        #endregion IBackButton Implementation

        #region Private Methods

        /// <summary>
        /// For Edit, switches to Update, retitles the screen and shows Delete in place of Edit. For
        /// New, validates the name and adds the favourite. Any other mode does nothing, and by then
        /// the button is hidden.
        /// </summary>
        private void EditSaveClicked()
        {
            if (_favMode == FavouriteMode.Edit)
            {
                _favMode = FavouriteMode.Update;

                // Update the UI based on edit mode...
                _lblTitle.Text = Resources.GetString(Resource.String.edit_favourite);
                _btnEditSave.Visibility = ViewStates.Gone;
                _btnDelete.Visibility = ViewStates.Visible;
            }
            else if (_favMode == FavouriteMode.New)
            {
                // A new favourite's name is checked with a null Identifier; if the check fails, a
                // duplicate-name dialog is shown and nothing is sent.
                if (GlobalBookerModel.Instance.IsValidFavoriteName(_favoriteLocation.Name, null))
                {
                    // Run on the UI thread...
                    Activity?.RunOnUiThread(() =>
                    {
                        // Make the progress spinner visible...
                        _progressBar.Visibility = ViewStates.Visible;
                    });

                    // On completion the spinner hides. A non-blank error message shows a dialog
                    // and keeps the fragment open; otherwise the callback receives the working
                    // copy. The success flag is not read.
                    GlobalBookerModel.Instance.AddFavorite(_favoriteLocation, (success, errorMessage) =>
                    {
                        // Run on the UI thread...
                        Activity?.RunOnUiThread(() =>
                        {
                            _progressBar.Visibility = ViewStates.Gone;

                            // If we have an error message, show it...
                            if (!string.IsNullOrWhiteSpace(errorMessage))
                            {
                                var dialog = new LORRIRIAAlertDialogFragment(Resources.GetString(Resource.String.add_favourite),
                                errorMessage);
                                dialog.Show(ParentFragmentManager, "Add Fav Error Dialog");
                            }
                            else
                            {
                                // Invoke the callback action...
                                _callbackAction?.Invoke(_favoriteLocation, this);
                            }
                        });
                    });
                }
                else
                {
                    var dialog = new LORRIRIAAlertDialogFragment(Resources.GetString(Resource.String.invalid_fav_name),
                Resources.GetString(Resource.String.duplicate_fav_name));
                    dialog.Show(ParentFragmentManager, "Duplicate Fav Name Dialog");
                }
            }
        }

        private void DeleteClicked()
        {
            // Home is judged from the stored coordinates and passed to DeleteFavorite together
            // with the Identifier.
            var isHome = GlobalBookerModel.Instance.IsHomeLocation(_favoriteLocation?.Address?.GEOLocation);

            // Run on the UI thread...
            Activity?.RunOnUiThread(() =>
            {
                // Make the progress spinner visible...
                _progressBar.Visibility = ViewStates.Visible;
            });

            // The completion ignores both success and errorMessage, hides the spinner and always
            // passes null to the callback action.
            GlobalBookerModel.Instance.DeleteFavorite(_favoriteLocation?.Identifier, isHome, (success, errorMessage) =>
            {
                // Run on the UI thread...
                Activity?.RunOnUiThread(() =>
                {
                    _progressBar.Visibility = ViewStates.Gone;

                    // Invoke the callback action...
                    _callbackAction?.Invoke(null, this);
                });
            });
        }

        private void UpdateClicked()
        {
            // Same flow as a new save, except that the name check receives the favourite's own
            // Identifier and UpdateFavorite reports only an error message, where a blank message
            // means success.
            if (GlobalBookerModel.Instance.IsValidFavoriteName(_favoriteLocation.Name, _favoriteLocation.Identifier))
            {
                // Run on the UI thread...
                Activity?.RunOnUiThread(() =>
                {
                    // Make the progress spinner visible...
                    _progressBar.Visibility = ViewStates.Visible;
                });

                GlobalBookerModel.Instance.UpdateFavorite(_favoriteLocation, errorMessage =>
                {
                    // Run on the UI thread...
                    Activity?.RunOnUiThread(() =>
                    {
                        _progressBar.Visibility = ViewStates.Gone;

                        // If we have an error message, show it...
                        if (!string.IsNullOrWhiteSpace(errorMessage))
                        {
                            var dialog = new LORRIRIAAlertDialogFragment(Resources.GetString(Resource.String.add_favourite),
                    errorMessage);
                            dialog.Show(ParentFragmentManager, "Update Fav Error Dialog");
                        }
                        else
                        {
                            // Invoke the callback action...
                            _callbackAction?.Invoke(_favoriteLocation, this);
                        }
                    });
                });
            }
            else
            {
                var dialog = new LORRIRIAAlertDialogFragment(Resources.GetString(Resource.String.invalid_fav_name),
                    Resources.GetString(Resource.String.duplicate_fav_name));
                dialog.Show(ParentFragmentManager, "Duplicate Fav Name Dialog");
            }
        }

        #endregion Private Methods
    }
}
