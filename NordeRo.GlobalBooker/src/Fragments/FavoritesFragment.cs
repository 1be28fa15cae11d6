/*
 * Lists favourite places. OnResume subscribes to GlobalBookerModel.FavoritesChanged and refills
 * _favorites, home places first, then roaming ones; OnPause unsubscribes. A tap either goes to the
 * callback or opens FavoriteFragment. Swipes are handled by FavoriteItemTouchHelperCallback, which
 * is given the adapter, the RecyclerView and this fragment. RemoveFavorite deletes on the host,
 * shows the progress bar while it waits, and reports the outcome through its callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;
using NordeRo.GlobalBooker.Adapters;
using NordeRo.GlobalBooker.Helpers;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.Managers;
using NordeRo.GlobalBooker.Models;
using Color = Android.Graphics.Color;
using Fragment = AndroidX.Fragment.App.Fragment;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace NordeRo.GlobalBooker.Fragments
{
    /// <summary>
    /// The customer's favourite places other than HOME and WORK, home ones first. Without a
    /// callback (FavouritesActivity) a tap opens the favourite in FavoriteFragment and Add opens a
    /// new one; with a callback (choosing an address) a tap hands the favourite back. Swiping a
    /// row away deletes the favourite; the list follows GlobalBookerModel.FavoritesChanged.
    /// </summary>
    public class FavoritesFragment : Fragment, IBackButton
    {
        private readonly Action<FavoritesFragment, FavoriteLocation> _callbackAction;
        /// <summary>
        /// This same instance is handed to the adapter, so BindFavorites must clear and refill it
        /// in place rather than replace it.
        /// </summary>
        private readonly List<FavoriteLocation> _favorites = new List<FavoriteLocation>();
        private FavoritesListAdapter _adapter;

        private RecyclerView _rvFavourites;
        private TextView _lblNoFavorites;
        private ProgressBar _progressBar;

        /// <summary>
        /// Leaves the callback null, which puts the screen in browse mode: Add is visible and a tap
        /// opens the editor.
        /// </summary>
        public FavoritesFragment()
        {
        }

        public FavoritesFragment(Action<FavoritesFragment, FavoriteLocation> callbackAction)
        {
            _callbackAction = callbackAction;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.FavoritesFragment, null);

            var toolbar = view.FindViewById<Toolbar>(Resource.Id.toolbar);
            toolbar?.SetBackgroundColor(new Color(ContextCompat.GetColor(Activity, Resource.Color.toolbarColor)));
            ((AppCompatActivity)Activity).SetSupportActionBar(toolbar);
            ((AppCompatActivity)Activity).SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            toolbar.NavigationClick += (sender, args) => OnBackButtonClick();

            _rvFavourites = view.FindViewById<RecyclerView>(Resource.Id.rvFavourites);
            _rvFavourites.SetLayoutManager(new LinearLayoutManager(Activity, LinearLayoutManager.Vertical, false));
            _adapter = new FavoritesListAdapter(_favorites, favorite =>
            {
                // With a callback the tapped favourite is returned and the caller decides what
                // happens next; otherwise it opens in the editor.
                if (_callbackAction != null)
                    _callbackAction(this, favorite);
                else
                    OpenFavorite(favorite);
            });
            _rvFavourites.SetAdapter(_adapter);
            // Attaches swipe handling to the list; deletes then go through RemoveFavorite.
            new ItemTouchHelper(new FavoriteItemTouchHelperCallback(_adapter, _rvFavourites, this)).AttachToRecyclerView(_rvFavourites);
            _lblNoFavorites = view.FindViewById<TextView>(Resource.Id.lblNoFavorites);
            _progressBar = view.FindViewById<ProgressBar>(Resource.Id.progressBar);

            var btnAdd = view.FindViewById<Button>(Resource.Id.btnAdd);
            btnAdd.Visibility = _callbackAction == null ? ViewStates.Visible : ViewStates.Gone;
            // Passing null opens the editor for a new favourite.
            btnAdd.Click += (sender, args) => OpenFavorite(null);

            return view;
        }

        public override void OnResume()
        {
            base.OnResume();
            // Subscribing here and unsubscribing in OnPause stops the long-lived model from
            // calling into a paused fragment. The immediate bind picks up changes made while
            // paused, such as edits made in FavoriteFragment.
            GlobalBookerModel.Instance.FavoritesChanged += OnFavoritesChanged;
            BindFavorites();
        }

        public override void OnPause()
        {
            GlobalBookerModel.Instance.FavoritesChanged -= OnFavoritesChanged;
            base.OnPause();
        }

        private void OnFavoritesChanged(object sender, FavoriteLocations favorites)
        {
            // Rebinding is moved onto the UI thread; when the fragment has no Activity, the update
            // is dropped.
            Activity?.RunOnUiThread(BindFavorites);
        }

        private void BindFavorites()
        {
            _favorites.Clear();
            // Null sources count as empty. For example, 2 home and 3 roaming places give 5 rows
            // with the home places first, and the empty label is hidden.
            _favorites.AddRange(GlobalBookerModel.Instance.FavoriteHomeLocations ?? Enumerable.Empty<FavoriteLocation>());
            _favorites.AddRange(GlobalBookerModel.Instance.FavoriteRoamingLocations ?? Enumerable.Empty<FavoriteLocation>());
            _adapter.NotifyDataSetChanged();

            // The empty label is shown only when both sources yield nothing.
            _lblNoFavorites.Visibility = _favorites.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
        }

        /// <summary>
        /// The editor closes itself through its callback, after a save, an update or a delete.
        /// </summary>
        private void OpenFavorite(FavoriteLocation favorite)
        {
            var activity = (AppCompatActivity)Activity;
            // The editor's callback ignores the location and only removes the editor, using the
            // activity captured here. The list itself is refreshed through FavoritesChanged or
            // OnResume.
            FragmentsManager.Instance.AddFragment(activity, Resource.Id.frameContainer,
                new FavoriteFragment(favorite, (location, fragment) => FragmentsManager.Instance.RemoveFragment(activity, fragment)), true);
        }

        /// <summary>
        /// Deletes a swiped favourite on the host of its place; callbackAction gets whether it was
        /// deleted, and a failure is shown.
        /// </summary>
        public void RemoveFavorite(FavoriteLocation favorite, Action<bool> callbackAction)
        {
            _progressBar.Visibility = ViewStates.Visible;
            // Whether the place is a home place is decided from its GEOLocation, and that flag is
            // passed to DeleteFavorite.
            bool isHome = GlobalBookerModel.Instance.IsHomeLocation(favorite?.Address?.GEOLocation);
            GlobalBookerModel.Instance.DeleteFavorite(favorite?.Identifier, isHome, (success, errorMessage) => Activity?.RunOnUiThread(() =>
            {
                _progressBar.Visibility = ViewStates.Gone;
                // An alert is shown only when the delete failed and a non-blank message came back;
                // a failure without a message stays silent.
                if (!success && !string.IsNullOrWhiteSpace(errorMessage))
                    MessageDisplayManager.Instance.DisplayAlertBox(Resources.GetString(Resource.String.favorites), errorMessage, Activity);
                // callbackAction gets the outcome, success or failure, after the progress bar is
                // hidden.
                callbackAction?.Invoke(success);
            }));
        }

        public void OnBackButtonClick()
        {
            // Leaves without calling _callbackAction, so a chooser gets no favourite.
            FragmentsManager.Instance.RemoveFragment((AppCompatActivity)Activity, this);
        }
    }
}
