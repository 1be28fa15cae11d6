// Stand-in for Android.Content.Context and ContextWrapper (Mono.Android): the base of the
// application, activities and services. Resources come from Android.Content.Res.ResourceTable;
// StartActivity goes to the screen host through Context.ActivityStarter; broadcasts are delivered
// on the main looper to the receivers registered with RegisterReceiver.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Util;

namespace Android.Content
{
    public partial class Context : Java.Lang.Object
    {
        public const string ConnectivityService = "connectivity";
        public const string InputMethodService = "input_method";
        public const string NotificationService = "notification";

        // System services by name, created on first use; the type may come from any stand-in folder.
        private static readonly Dictionary<string, string> ServiceTypes = new Dictionary<string, string>
        {
            [ConnectivityService] = "Android.Net.ConnectivityManager",
            [InputMethodService] = "Android.Views.InputMethods.InputMethodManager",
            [NotificationService] = "Android.App.NotificationManager",
        };
        private static readonly Dictionary<string, Java.Lang.Object> Services = new Dictionary<string, Java.Lang.Object>();
        private static readonly List<(Context Context, BroadcastReceiver Receiver, IntentFilter Filter)> Receivers =
            new List<(Context, BroadcastReceiver, IntentFilter)>();

        public Context()
        {
        }

        public Context(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        // Set by the screen host: starts the activity an intent names (or an outside app's action).
        public static Action<Context, Intent> ActivityStarter { get; set; }

        public virtual Context ApplicationContext => Android.App.Application.Context ?? this;

        public virtual Resources Resources => Resources.App;

        public virtual PackageManager PackageManager { get; } = new PackageManager();

        public virtual ContentResolver ContentResolver { get; } = new ContentResolver();

        // The package attribute of the AndroidManifest.xml beside the assemblies, else the
        // application class's namespace in lower case.
        public virtual string PackageName => ReadPackageName();

        public string GetString(int resId) => Resources.GetString(resId);

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            lock (Services)
            {
                if (!Services.TryGetValue(name, out var service) && ServiceTypes.TryGetValue(name, out var typeName))
                {
                    var type = typeof(Context).Assembly.GetType(typeName);
                    service = type == null ? null : (Java.Lang.Object)Activator.CreateInstance(type, true);
                    Services[name] = service;
                }
                return service;
            }
        }

        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => SharedPreferences.Get(name);

        /// <summary>
        /// Every permission reads as granted here, while Android answers Denied for a dangerous
        /// permission the user has not granted.
        /// </summary>
        public virtual Permission CheckSelfPermission(string permission) => Permission.Granted;

        public virtual void StartActivity(Intent intent)
        {
            // Android throws this when no activity resolves the intent; this stub throws it only
            // when no host has set ActivityStarter.
            if (ActivityStarter == null) throw new ActivityNotFoundException("No activity host handles " + intent);
            ActivityStarter(this, intent);
        }

        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (Receivers) Receivers.Add((this, receiver, filter));
            // Always null here, while Android returns the current sticky broadcast that matches
            // the filter, if there is one.
            return null;
        }

        public virtual void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (Receivers)
            {
                if (Receivers.RemoveAll(r => r.Receiver == receiver) == 0)
                    throw new ArgumentException("Receiver not registered: " + receiver);
            }
        }

        // Each receiver whose filter has the intent's action gets it on the main looper.
        public virtual void SendBroadcast(Intent intent)
        {
            lock (Receivers)
            {
                // Only the action is matched here, while an Android IntentFilter also checks
                // categories, data and type.
                foreach (var r in Receivers.Where(r => r.Filter.HasAction(intent.Action)).ToList())
                    Looper.MainLooper.Post(() => r.Receiver.OnReceive(r.Context, intent), 0);
            }
        }

        public TypedArray ObtainStyledAttributes(IAttributeSet set, int[] attrs) => new TypedArray(set, attrs);

        public TypedArray ObtainStyledAttributes(IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes) =>
            new TypedArray(set, attrs);

        private string ReadPackageName()
        {
            var manifest = Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml");
            var package = File.Exists(manifest) ? (string)XDocument.Load(manifest).Root?.Attribute("package") : null;
            return package ?? ApplicationContext.GetType().Namespace?.ToLowerInvariant();
        }
    }

    public partial class ContextWrapper : Context
    {
        public ContextWrapper()
        {
        }

        public ContextWrapper(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }
    }

    public enum FileCreationMode
    {
        Private = 0
    }

    public partial class ActivityNotFoundException : Exception
    {
        public ActivityNotFoundException(string message) : base(message)
        {
        }
    }
}
