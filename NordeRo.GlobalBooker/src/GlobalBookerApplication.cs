/*
 * Android application object that, on creation, keeps the app context for static access, passes
 * the startup config to the shared model, starts App Center analytics and crash reporting, then
 * records install ID, version and build on that model. SetStartupConfigConfig must run before
 * OnCreate for the config to reach the model.
 */
using System;

namespace NordeRo.GlobalBooker
{
	using Android.App;
	using Android.Content;
	using Android.Runtime;
	using Microsoft.AppCenter;
	using Microsoft.AppCenter.Analytics;
	using Microsoft.AppCenter.Crashes;
	using Xamarin.Essentials;
	using Models;

	public class GlobalBookerApplication : Application
	{
		StartupConfig _startupConfig;
		static Context _context;

		protected string DeviceId { get; private set; }

		/// <summary>
		/// Returns null until OnCreate has run.
		/// </summary>
		public static Context AppContext()
		{
			return _context;
		}

		public GlobalBookerApplication (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		public async override void OnCreate()
		{
			base.OnCreate ();

			_context = ApplicationContext;
			GlobalBookerModel.Instance.AppConfig = _startupConfig;

			AppCenter.Start(Resources.GetString(Resource.String.appcenter_token),
			                typeof(Analytics), typeof(Crashes));

			// OnCreate returns to Android at this await, so the model's device, version and tag
			// fields are filled only once the install ID arrives.
			var installID = await AppCenter.GetInstallIdAsync();

			this.DeviceId = installID?.ToString();

			var appVersion = AppInfo.VersionString;
			var appTag = AppInfo.BuildString;

			var model = GlobalBookerModel.Instance;

			model.DeviceID = this.DeviceId;
			model.AppVersion = appVersion;
			model.AppTag = appTag.ToString ();
		}

		protected void SetStartupConfigConfig(AppStartupConfig config) 
		{
			this._startupConfig = new StartupConfig (config);
		}
	}
}
