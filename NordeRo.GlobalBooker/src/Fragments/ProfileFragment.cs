/*
 * Shows and edits the signed-in customer's profile in an Android fragment. OnCreateView inflates
 * the layout, fills the name and contact fields from GlobalBookerModel.Instance.Customer, and
 * wires text watchers that keep each action button enabled only while its input is complete. Save
 * Details validates the trimmed fields in a fixed order, then sends the edited details through
 * ChangeDetails. Update Password validates the three password fields and calls ChangePassword.
 * Both buttons share one busy flag guarded by a lock, so another tap on either does nothing until
 * validation fails or the model's callback has run on the UI thread.
 */
using System;
using AndroidX.Fragment.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Color = Android.Graphics.Color;
using AndroidX.AppCompat.App;
using Android.Graphics.Drawables;
using NordeRo.GlobalBooker.Models;
using NordeRo.GlobalBooker.Managers;

namespace NordeRo.GlobalBooker.Fragments
{
	public class ProfileFragment : Fragment
	{
        /// <summary>
        /// Used only for its WindowToken when the click handlers hide the soft keyboard.
        /// </summary>
        RelativeLayout _rootLayout;
        EditText _txtFirstName;
        EditText _txtLastName;
        EditText _txtEmail;
        EditText _txtContactNumber;
        EditText _txtCurrentPassword; 
        EditText _txtNewPassword;
        EditText _txtPasswordConfirm; 
        Button _btnSaveDetails;
        Button _btnUpdatePassword;
        ProgressBar _progressBar;

        /// <summary>
        /// Set when either button starts work, and cleared on a validation failure or in the
        /// model's callback. While it is set, taps on both buttons return at once, so a pending
        /// details save also blocks a password change and the reverse.
        /// </summary>
        bool _saveClicked;
        /// <summary>
        /// Guards every read and write of _saveClicked, so the test and the set in each click
        /// handler happen as one step.
        /// </summary>
        readonly object _saveLock = new object();

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.ProfileFragment, null);

            _rootLayout = view.FindViewById<RelativeLayout>(Resource.Id.rootLayout);
            var toolbar = view.FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
            if (toolbar != null) toolbar.SetBackgroundColor(new Android.Graphics.Color(AndroidX.Core.Content.ContextCompat.GetColor(Activity, Resource.Color.toolbarColor)));

            ((AppCompatActivity)Activity).SetSupportActionBar(toolbar);
            var actionbar = ((AppCompatActivity)Activity).SupportActionBar;
            actionbar.SetDisplayHomeAsUpEnabled(true);

            // Draws the home icon into a 75 by 75 rectangle, in a colour parsed from a string
            // resource, and installs it as the up indicator.
            var image = CustomControl.AppStyle.ImageOfHomeMenuIcon(new Android.Graphics.RectF(0, 0, 75, 75), (int)Android.Graphics.Color.ParseColor(Resources.GetString(Resource.String.menuIconColor)));
            actionbar.SetHomeAsUpIndicator(new Android.Graphics.Drawables.BitmapDrawable(Resources, image));

            // This same instance is captured by both click handlers, while
            // EnableDisableSaveDetailsButton fetches it again on each call.
            var model = GlobalBookerModel.Instance;

            _txtFirstName = view.FindViewById<EditText>(Resource.Id.txtFirstName);
            _txtLastName = view.FindViewById<EditText>(Resource.Id.txtLastName);
            _txtEmail = view.FindViewById<EditText>(Resource.Id.txtEmail);
            // The email appears only as a hint, and clearing KeyListener stops typed input. Its
            // Text is never set, and EnableDisableSaveDetailsButton does not read it.
            _txtEmail.Hint = model?.Customer?.Email;
            _txtEmail.KeyListener = null;
            _txtContactNumber = view.FindViewById<EditText>(Resource.Id.txtContactNumber);
            _btnSaveDetails = view.FindViewById<Button>(Resource.Id.btnSaveDetails);
            _btnUpdatePassword = view.FindViewById<Button>(Resource.Id.btnUpdatePassword);

            // The watchers are attached before the fields are filled, so each assignment below
            // runs EnableDisableSaveDetailsButton. That works only because _btnSaveDetails and all
            // three fields were already found above.
            _txtFirstName.TextChanged += (sender, args) => {
                EnableDisableSaveDetailsButton();
            };
            _txtLastName.TextChanged += (sender, args) =>
            {
                EnableDisableSaveDetailsButton();
            };
            _txtContactNumber.TextChanged += (sender, args) =>
            {
                EnableDisableSaveDetailsButton();
            };

            // The null-conditional reads leave a field empty when there is no model or customer,
            // and an empty field keeps Save Details disabled.
            _txtFirstName.Text = model?.Customer?.FirstName;
            _txtLastName.Text = model?.Customer?.LastName;
            _txtContactNumber.Text = model?.Customer?.ContactNumber;

            var rlPasswordCurrent = view.FindViewById<RelativeLayout>(Resource.Id.rlPasswordCurrent);
            _txtCurrentPassword = view.FindViewById<EditText>(Resource.Id.txtCurrentPassword);
            var rlPasswordNew = view.FindViewById<RelativeLayout>(Resource.Id.rlPasswordNew);
            _txtNewPassword = view.FindViewById<EditText>(Resource.Id.txtPasswordNew);
            var rlPasswordConfirm = view.FindViewById<RelativeLayout>(Resource.Id.rlPasswordConfirm);
            _txtPasswordConfirm = view.FindViewById<EditText>(Resource.Id.txtPasswordConfirm);

            // Open-auth customers get no password section. The three rows and the button are
            // hidden and no watchers are attached, so EnableDisableUpdatePasswordButton never runs
            // for them.
            if (model != null && model.Customer?.IsOpenAuthCustomer == true)
            {
                rlPasswordCurrent.Visibility = ViewStates.Gone;
                rlPasswordNew.Visibility = ViewStates.Gone;
                rlPasswordConfirm.Visibility = ViewStates.Gone;
                _btnUpdatePassword.Visibility = ViewStates.Gone;
            }
            else
            {
                _txtCurrentPassword.TextChanged += (sender, args) => {
                    EnableDisableUpdatePasswordButton();
                };

                _txtNewPassword.TextChanged += (sender, args) => {
                    EnableDisableUpdatePasswordButton();
                };

                _txtPasswordConfirm.TextChanged += (sender, args) => {
                    EnableDisableUpdatePasswordButton();
                };

                // Sets the button state before any typing, since TextChanged fires only once a
                // field changes.
                EnableDisableUpdatePasswordButton();
            }

            _btnSaveDetails.Click += (sender, args) =>
            {
                // Test-and-set under the lock: a tap while a save or password change is pending
                // returns here and does nothing.
                lock (_saveLock) {
                    if (_saveClicked) return;
                    _saveClicked = true;
                }

                // Clears the busy flag on each validation failure, because no model callback will
                // arrive to clear it.
                void RearmSave()
                {
                    lock (_saveLock) {
                        _saveClicked = false;
                    }
                }

                // Focus is cleared from whichever field holds it, and the keyboard is hidden,
                // before validation runs.
                if (_txtFirstName.IsFocused)
                    _txtFirstName.ClearFocus();

                if (_txtLastName.IsFocused)
                    _txtLastName.ClearFocus();

                if (_txtContactNumber.IsFocused)
                    _txtContactNumber.ClearFocus();

                if (_txtCurrentPassword.IsFocused)
                    _txtCurrentPassword.ClearFocus();

                if (_txtNewPassword.IsFocused)
                    _txtNewPassword.ClearFocus();

                if (_txtPasswordConfirm.IsFocused)
                    _txtPasswordConfirm.ClearFocus();

                var inputManager = ((Android.Views.InputMethods.InputMethodManager)Activity.GetSystemService(Android.Content.Context.InputMethodService));
                inputManager.HideSoftInputFromWindow(_rootLayout.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.None);

                // The checks run in this order and stop at the first failure: first name length
                // (limit 30), first name format, last name length (30), last name format, contact
                // number length (20), then contact number format. Each failure shows an alert,
                // focuses that field, forces the keyboard open and rearms the button. Values are
                // trimmed first, so " Ann " is checked as "Ann".
                if (ValidationManager.Instance.IsValueTooLong(_txtFirstName.Text.Trim(), 30)) {
                    MessageDisplayManager.Instance.DisplayAlertBox(Resources.GetString(Resource.String.invalid_profile_details), Resources.GetString(Resource.String.long_first_name), Activity, false, null);
                    _txtFirstName.RequestFocus();
                    inputManager.ToggleSoftInput(Android.Views.InputMethods.ShowFlags.Forced, Android.Views.InputMethods.HideSoftInputFlags.None);
                    RearmSave();
                } else if (!ValidationManager.Instance.IsNameValid(_txtFirstName.Text.Trim())) {
                    MessageDisplayManager.Instance.DisplayAlertBox(Resources.GetString(Resource.String.invalid_profile_details), Resources.GetString(Resource.String.invalid_first_name), Activity, false, null);
                    _txtFirstName.RequestFocus();
                    inputManager.ToggleSoftInput(Android.Views.InputMethods.ShowFlags.Forced, Android.Views.InputMethods.HideSoftInputFlags.None);
                    RearmSave();
                } else if (ValidationManager.Instance.IsValueTooLong(_txtLastName.Text.Trim(), 30)) {
                    MessageDisplayManager.Instance.DisplayAlertBox(Resources.GetString(Resource.String.invalid_profile_details), Resources.GetString(Resource.String.long_last_name), Activity, false, null);
                    _txtLastName.RequestFocus();
                    inputManager.ToggleSoftInput(Android.Views.InputMethods.ShowFlags.Forced, Android.Views.InputMethods.HideSoftInputFlags.None);
                    RearmSave();
                } else if (!ValidationManager.Instance.IsNameValid(_txtLastName.Text.Trim())) {
                    MessageDisplayManager.Instance.DisplayAlertBox(Resources.GetString(Resource.String.invalid_profile_details), Resources.GetString(Resource.String.invalid_last_name), Activity, false, null);
                    _txtLastName.RequestFocus();
                    inputManager.ToggleSoftInput(Android.Views.InputMethods.ShowFlags.Forced, Android.Views.InputMethods.HideSoftInputFlags.None);
                    RearmSave();
                } else if (ValidationManager.Instance.IsValueTooLong(_txtContactNumber.Text.Trim(), 20)) {
                    MessageDisplayManager.Instance.DisplayAlertBox(Resources.GetString(Resource.String.invalid_profile_details), Resources.GetString(Resource.String.long_contact_number), Activity, false, null);
                    _txtContactNumber.RequestFocus();
                    inputManager.ToggleSoftInput(Android.Views.InputMethods.ShowFlags.Forced, Android.Views.InputMethods.HideSoftInputFlags.None);
                    RearmSave();
                } else if (!ValidationManager.Instance.IsMobileNumberValid(_txtContactNumber.Text.Trim())) {
                    MessageDisplayManager.Instance.DisplayAlertBox(Resources.GetString(Resource.String.invalid_profile_details), Resources.GetString(Resource.String.invalid_contact_number), Activity, false, null);
                    _txtContactNumber.RequestFocus();
                    inputManager.ToggleSoftInput(Android.Views.InputMethods.ShowFlags.Forced, Android.Views.InputMethods.HideSoftInputFlags.None);
                    RearmSave();
                } else {
                    // The progress bar is shown here, and it is hidden and the busy flag cleared
                    // only inside the callback.
                    _progressBar.Visibility = ViewStates.Visible;
                    // The edits go into the object that Clone() returns. The as cast yields null
                    // when there are no customer details or Clone() returns another type, and that
                    // null is then passed on unedited.
                    var updateCustomerDetailsMain = (model?.Customer?.CustomerDetailsMain?.Clone() as CustomerDetailsMain);
                    if (updateCustomerDetailsMain != null) {
                        updateCustomerDetailsMain.FirstName = _txtFirstName.Text.Trim();
                        updateCustomerDetailsMain.LastName = _txtLastName.Text.Trim();
                        updateCustomerDetailsMain.ContactNumber = _txtContactNumber.Text.Trim();
                    }
                    // The settings object is passed as Clone() returns it; no changes are made to
                    // it here.
                    var updateCustomerSettings = (model?.Customer?.Settings?.Clone() as CustomerSettings);
                    model?.ChangeDetails(
                        updateCustomerDetailsMain, 
                        updateCustomerSettings,
                        (bool success, string errorMessage) => {
                        // View updates are posted through RunOnUiThread. When Activity is null at
                        // that point, the whole block is skipped.
                        Activity?.RunOnUiThread(() => {
                            _progressBar.Visibility = ViewStates.Gone;
                            lock (_saveLock) {
                                _saveClicked = false;
                            }
                            // Whether an alert appears depends only on errorMessage being
                            // non-blank. The alert is also skipped while the activity is
                            // finishing.
                            if (!string.IsNullOrWhiteSpace(errorMessage))
                            {
                                if (Activity?.IsFinishing == true)
                                    return;

                                MessageDisplayManager.Instance.DisplayAlertBox(Resources.GetString(Resource.String.profile_update_failed), errorMessage, Activity, false, null);
                            }
                        });
                    });
                }
            };

            // Sets the state explicitly once the listeners exist, which covers any field whose
            // assigned text raised no change event.
            EnableDisableSaveDetailsButton();

            // Uses the same _saveClicked flag as Save Details, so neither request can start while
            // the other is pending.
            _btnUpdatePassword.Click += (sender, args) =>
            {
                lock (_saveLock) {
                    if (_saveClicked) return;
                    _saveClicked = true;
                }
                void RearmSave()
                {
                    lock (_saveLock) {
                        _saveClicked = false;
                    }
                }

                if (_txtFirstName.IsFocused)
                    _txtFirstName.ClearFocus();

                if (_txtLastName.IsFocused)
                    _txtLastName.ClearFocus();

                if (_txtContactNumber.IsFocused)
                    _txtContactNumber.ClearFocus();

                if (_txtCurrentPassword.IsFocused)
                    _txtCurrentPassword.ClearFocus();

                if (_txtNewPassword.IsFocused)
                    _txtNewPassword.ClearFocus();

                if (_txtPasswordConfirm.IsFocused)
                    _txtPasswordConfirm.ClearFocus();

                var inputManager = ((Android.Views.InputMethods.InputMethodManager)Activity.GetSystemService(Android.Content.Context.InputMethodService));
                inputManager.HideSoftInputFromWindow(_rootLayout.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.None);

                // The password checks also stop at the first failure: first the new password's
                // validity rule, then the current password against model.LocalSettings.Password,
                // then the new password against its confirmation. Passwords are not trimmed, so
                // surrounding spaces count. These alerts neither move focus nor reopen the
                // keyboard.
                if (!ValidationManager.Instance.IsPasswordValid(_txtNewPassword.Text))
                {
                    MessageDisplayManager.Instance.DisplayAlertBox(Resources.GetString(Resource.String.invalid_password), Resources.GetString(Resource.String.short_password), Activity, false, null);
                    RearmSave();
                }
                else if (!ValidationManager.Instance.IsPasswordMatch(_txtCurrentPassword.Text, model?.LocalSettings?.Password))
                {
                    MessageDisplayManager.Instance.DisplayAlertBox(Resources.GetString(Resource.String.invalid_password), Resources.GetString(Resource.String.incorrect_password), Activity, false, null);
                    RearmSave();
                }
                else if (!ValidationManager.Instance.IsPasswordMatch(_txtNewPassword.Text, _txtPasswordConfirm.Text))
                {
                    MessageDisplayManager.Instance.DisplayAlertBox(Resources.GetString(Resource.String.invalid_password), Resources.GetString(Resource.String.password_do_not_match), Activity, false, null);
                    RearmSave();
                }
                else
                {
                    _progressBar.Visibility = ViewStates.Visible;
                    // Every path through this callback clears the busy flag. An alert is shown
                    // only for a non-blank errorMessage while the activity is not finishing.
                    model?.ChangePassword(_txtCurrentPassword.Text, _txtNewPassword.Text, (string errorMessage) => {
                        Activity?.RunOnUiThread(() => {
                            _progressBar.Visibility = ViewStates.Gone;
                            if (string.IsNullOrWhiteSpace(errorMessage))
                            {
                                lock (_saveLock) {
                                    _saveClicked = false;
                                }
                            }
                            else
                            {
                                if (Activity?.IsFinishing == true)
                                {
                                    lock (_saveLock) {
                                        _saveClicked = false;
                                    }
                                    return;
                                }

                                lock (_saveLock) {
                                    _saveClicked = false;
                                }
                                MessageDisplayManager.Instance.DisplayAlertBox(Resources.GetString(Resource.String.password_update_failed), errorMessage, Activity, false, null);
                            }
                        });
                    });
                }
            };

            // Found after the click handlers are attached, which is fine because the handlers read
            // _progressBar only when they run, after this assignment.
            _progressBar = view.FindViewById<ProgressBar>(Resource.Id.progressBar);

            return view;
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            // Hides the keyboard using the fragment's own view token once the activity has been
            // created.
            var inputManager = ((Android.Views.InputMethods.InputMethodManager)Activity.GetSystemService(Android.Content.Context.InputMethodService));
            inputManager.HideSoftInputFromWindow(this.View.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.None);
        }

        /// <summary>
        /// Enables Save Details only when all three fields are non-blank after trimming and at
        /// least one differs from the stored customer value. If the model, the customer or the
        /// stored value is null, the comparison yields null, which is not 0, so that field counts
        /// as changed. Example: stored first name "Ann" and field "Ann " gives "Ann" after
        /// trimming; CompareTo returns 0, so that field alone does not enable the button.
        /// </summary>
        public void EnableDisableSaveDetailsButton()
        {
            var model = GlobalBookerModel.Instance;
            bool b = !string.IsNullOrWhiteSpace(_txtFirstName.Text.Trim()) &&
                     !string.IsNullOrWhiteSpace(_txtLastName.Text.Trim()) &&
                     !string.IsNullOrWhiteSpace(_txtContactNumber.Text.Trim()) &&
                     (
                        model?.Customer?.FirstName?.CompareTo(_txtFirstName.Text.Trim()) != 0 ||
                        model?.Customer?.LastName?.CompareTo(_txtLastName.Text.Trim()) != 0 ||
                        model?.Customer?.ContactNumber?.CompareTo(_txtContactNumber.Text.Trim()) != 0
                     );
            _btnSaveDetails.Enabled = b; 
        }

        /// <summary>
        /// Checks only that all three password fields are non-blank. The validity and matching
        /// rules run when the button is clicked.
        /// </summary>
        public void EnableDisableUpdatePasswordButton()
        {
            bool b = !string.IsNullOrWhiteSpace(_txtCurrentPassword.Text) &&
                     !string.IsNullOrWhiteSpace(_txtNewPassword.Text) &&
                     !string.IsNullOrWhiteSpace(_txtPasswordConfirm.Text);
            _btnUpdatePassword.Enabled = b;
        }
    }
}
