// The host's part of a phone, for the Device and the tests: the server stand-in in this process,
// the app's data folder, the [Application] class made as Android makes it, the launcher activity,
// the main looper pumped until the app is idle, and a finger for the screen (tap, type, item, swipe,
// pick, drag, back).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Activity = Android.App.Activity;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.Navigation;
using Google.Android.Material.Snackbar;
using Server;

namespace Device
{
    /// <summary>A command that cannot be carried out (no such id, no such view…); the app is not at fault.</summary>
    public sealed class CommandException : Exception
    {
        public CommandException(string message) : base(message)
        {
        }
    }

    public sealed partial class Host : IDisposable
    {
        // How long the app must stay quiet (nothing run, no HTTP in flight) to count as idle: after
        // a command, and (shorter) between the steps of a wait.
        static readonly TimeSpan Quiet = TimeSpan.FromMilliseconds(300), StepQuiet = TimeSpan.FromMilliseconds(50);
        static readonly TimeSpan Step = TimeSpan.FromMilliseconds(250);

        readonly Action<Exception> _onError;
        // The app's assembly and those it references: where its activities are.
        Type[] _appTypes;
        int _intentsSeen, _messagesSeen;
        Snackbar _snackbarSeen;

        Host(Action<Exception> onError)
        {
            _onError = onError;
        }

        /// <summary>The server stand-in the app talks to (its State holds what it stored and sent).</summary>
        public StubServer Server { get; private set; }

        /// <summary>HOME of the app: its Documents subfolder holds the Realm files and shared preferences.</summary>
        public string DataFolder { get; private set; }

        public Application Application { get; private set; }

        public Activity Foreground => ActivityStack.Foreground;

        /// <summary>
        /// Starts the server (its state kept in dataFolder when one is given), points the app at it,
        /// sets HOME to dataFolder (default: a fresh temp folder), creates the [Application] class
        /// through its (IntPtr, JniHandleOwnership) constructor, calls OnCreate, starts the MainLauncher activity and pumps until idle.
        /// Exceptions the app throws on the main thread go to onError, or are thrown when it is null.
        /// </summary>
        public static Host Start(string dataFolder = null, Action<Exception> onError = null)
        {
            var host = new Host(onError);
            host.DataFolder = Path.GetFullPath(dataFolder ?? Path.Combine(Path.GetTempPath(), "globalbooker-device-" + Guid.NewGuid().ToString("N")));
            Directory.CreateDirectory(Path.Combine(host.DataFolder, "Documents"));
            Environment.SetEnvironmentVariable("HOME", host.DataFolder);
            HttpWatch.Start();
            host.Server = OffLooper(() => StubServer.Start(dataFolder: dataFolder != null ? host.DataFolder : null));
            host.Server.SetEnvironment();
            host._messagesSeen = host.Server.State.Messages.Count;  // those of an earlier run were shown then
            Looper.PrepareMainLooper();
            ActivityStack.Clear();
            host._snackbarSeen = Snackbar.Last;

            var appAssembly = Assembly.Load("WelraRen");
            var appType = Types(appAssembly).FirstOrDefault(t => t.GetCustomAttribute<ApplicationAttribute>() != null && typeof(Application).IsAssignableFrom(t))
                ?? throw new InvalidOperationException("No [Application] class in " + appAssembly.GetName().Name);
            host.Application = (Application)Activator.CreateInstance(appType, IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
            host.Application.OnCreate();
            host._appTypes = new[] { appAssembly }.Concat(appAssembly.GetReferencedAssemblies().Select(Assembly.Load)).SelectMany(Types).ToArray();
            host.Launch(null);
            return host;
        }

        static IEnumerable<Type> Types(Assembly assembly)
        {
            try { return assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }

        // ---- the looper ----------------------------------------------------------------------

        /// <summary>Pumps the main looper until nothing ran and no HTTP request was in flight for a
        /// short quiet period; false when the app is still busy after the timeout (default 10 s).</summary>
        public bool PumpUntilIdle(TimeSpan? timeout = null, TimeSpan? quiet = null)
        {
            var total = Stopwatch.StartNew();
            var quietFor = Stopwatch.StartNew();
            while (true)
            {
                if (RunPending() > 0 || HttpWatch.InFlight > 0) quietFor.Restart();
                else if (quietFor.Elapsed >= (quiet ?? Quiet)) return true;
                if (total.Elapsed >= (timeout ?? TimeSpan.FromSeconds(10))) return false;
                Pump(() => false, TimeSpan.FromMilliseconds(10));
            }
        }

        /// <summary>Pumps the main looper until done() holds; false when the timeout (default 10 s) passes first.</summary>
        public bool RunUntil(Func<bool> done, TimeSpan? timeout = null) => Pump(done, timeout ?? TimeSpan.FromSeconds(10));

        /// <summary>Lets time pass for the app (the looper clock) and the server (its clock) in
        /// short steps, running what falls due (with the server's pushes to this phone), without
        /// waiting for real.</summary>
        public void Wait(TimeSpan time)
        {
            for (var left = time; left > TimeSpan.Zero; left -= Step)
            {
                var step = left < Step ? left : Step;
                Server.AdvanceTime(step);
                DeliverPushes();
                Looper.MainLooper.AdvanceTime(step);
                if (RunPending() > 0) PumpUntilIdle(quiet: StepQuiet);
            }
            PumpUntilIdle();
        }

        int RunPending()
        {
            Looper.PrepareMainLooper();
            for (int thrown = 0; ; thrown++)
            {
                try { return thrown + Looper.MainLooper.RunPending(); }
                catch (Exception e) when (_onError != null) { _onError(e); }
            }
        }

        bool Pump(Func<bool> done, TimeSpan timeout)
        {
            Looper.PrepareMainLooper();
            var watch = Stopwatch.StartNew();
            while (true)
            {
                var left = timeout - watch.Elapsed;
                try { return Looper.MainLooper.RunUntil(done, left > TimeSpan.Zero ? left : TimeSpan.Zero); }
                catch (Exception e) when (_onError != null) { _onError(e); }
            }
        }

        // ---- the finger ------------------------------------------------------------------------

        /// <summary>The id of a name in Resource.Id (framework ids also without "android:"); throws when there is none.</summary>
        public static int IdOf(string name) => IdsOf(name)[0];

        // The app's id of that name and the framework's (android:id/home and the app's home differ).
        static int[] IdsOf(string name)
        {
            var ids = new[] { ResourceTable.GetId("id", name), ResourceTable.GetId("id", "android:" + name) }.Where(id => id != 0).ToArray();
            return ids.Length > 0 ? ids : throw new CommandException("No id named " + name + " in Resource.Id.");
        }

        /// <summary>The windows of the foreground activity, top-most first: its dialogs, then the activity.</summary>
        public IEnumerable<View> Windows()
        {
            var top = Foreground;
            if (top == null) yield break;
            foreach (var dialog in top.ShownDialogs.Reverse().Where(d => d.IsShowing)) yield return dialog.Window.DecorView;
            yield return top.Window.DecorView;
        }

        /// <summary>A view and the views below it that are shown (a hidden view hides its subtree).</summary>
        public static IEnumerable<View> Shown(View view)
        {
            if (view == null || view.Visibility != ViewStates.Visible) yield break;
            yield return view;
            if (view is ViewGroup group)
                for (int i = 0; i < group.ChildCount; i++)
                    foreach (var child in Shown(group.GetChildAt(i)))
                        yield return child;
        }

        /// <summary>The shown view with that id, top-most first (the top dialog, and in a window the
        /// view drawn last, as a fragment added over another), or null.</summary>
        public View Find(string id)
        {
            var ids = IdsOf(id);
            return Windows().Select(w => Shown(w).LastOrDefault(v => ids.Contains(v.Id))).FirstOrDefault(v => v != null);
        }

        public T Find<T>(string id) where T : View => Find(id) as T;

        // The view with that id once it is shown: like a user, a command waits (pumping, up to a few
        // seconds) for the screen it needs to come up.
        View Require(string id) => Shown(() => Find(id)) ?? throw new CommandException("No view " + id + " is shown.");

        T Shown<T>(Func<T> find) where T : class
        {
            T found = null;
            RunUntil(() => (found = find()) != null, TimeSpan.FromSeconds(5));
            return found;
        }

        /// <summary>Taps the shown view with that id (a checkable toggles); the id of a shown item of a
        /// drawer's menu selects that item even while the drawer is closed; snackbar_action presses
        /// the shown snackbar's button. Then pumps until idle.</summary>
        public void Tap(string id)
        {
            if (id == "snackbar_action" && Snackbar.Current != null)
            {
                if (!Snackbar.Current.PerformAction()) throw new CommandException("The snackbar has no button.");
                PumpUntilIdle();
                return;
            }
            int n = IdOf(id);
            var view = Shown(() => Find(id) ?? Windows().SelectMany(w => w.Descendants()).OfType<NavigationView>()
                .Select(v => v.Menu.FindItem(n) != null ? v.FindViewById(n) : null).FirstOrDefault(v => v?.Visibility == ViewStates.Visible));
            Touch(view ?? throw new CommandException("No view " + id + " is shown."));
            PumpUntilIdle();
        }

        /// <summary>Types into the shown text field with that id as a user does: focus, clear, then one
        /// character at a time (each raising the text-changed events). Then pumps until idle.</summary>
        public void Type(string id, string text)
        {
            var field = Require(id) as TextView ?? throw new CommandException(id + " is no text field.");
            field.RequestFocus();
            if (field.Length() > 0) field.Text = string.Empty;
            foreach (char c in text ?? string.Empty) field.Append(c.ToString());
            PumpUntilIdle();
        }

        /// <summary>Taps row n (0-based) of the shown RecyclerView or list with that id. Then pumps until idle.</summary>
        public void Item(string listId, int n)
        {
            var row = Shown(() => Find(listId) switch
            {
                RecyclerView recycler => recycler.FindViewHolderForAdapterPosition(n)?.ItemView,
                ViewGroup list => list.GetChildAt(n),
                _ => null
            });
            Touch(row ?? throw new CommandException(listId + " has no row " + n + " shown."));
            PumpUntilIdle();
        }

        /// <summary>Swipes row n (0-based) of the shown RecyclerView with that id off to the left, as a
        /// finger flings it, through the list's ItemTouchHelper. Then pumps until idle.</summary>
        public void Swipe(string listId, int n)
        {
            var list = Require(listId) as RecyclerView ?? throw new CommandException(listId + " is no RecyclerView.");
            if (!ItemTouchHelper.SwipeItem(list, n, ItemTouchHelper.Left)) throw new CommandException(listId + " has no row " + n + " that swipes.");
            PumpUntilIdle();
        }

        /// <summary>Turns the shown number picker with that id to value n, as a finger scrolls its
        /// wheel (a rating bar: gives it n stars). Then pumps until idle.</summary>
        public void Pick(string id, int n)
        {
            var view = Require(id);
            if (view is RatingBar stars)
                stars.SetRatingByUser(n);
            else
                (view as NumberPicker ?? throw new CommandException(id + " is no number picker.")).SetValueByUser(n);
            PumpUntilIdle();
        }

        /// <summary>Turns the shown picker with that id to the value, as a finger does: a date picker
        /// to a date ("yyyy-MM-dd"), a time picker to a time ("H:mm", the hour first, then the
        /// minute), a number picker or a rating bar as Pick(id, n). Each change raises the picker's
        /// events. Then pumps until idle.</summary>
        public void Pick(string id, string value)
        {
            var view = Require(id);
            if (view is DatePicker datePicker)
            {
                var date = DateTime.ParseExact(value, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                datePicker.UpdateDate(date.Year, date.Month - 1, date.Day);
            }
            else if (view is TimePicker timePicker)
            {
                var time = DateTime.ParseExact(value, "H:mm", System.Globalization.CultureInfo.InvariantCulture);
                timePicker.Hour = time.Hour;
                timePicker.Minute = time.Minute;
            }
            else
            {
                Pick(id, int.Parse(value));
                return;
            }
            PumpUntilIdle();
        }

        /// <summary>Drags the shown map (the top-most one) until its centre is over the position
        /// ("lat,lng"), as a finger does. Then pumps until idle.</summary>
        public void Drag(string position)
        {
            string[] parts = (position ?? "").Split(',');
            var target = new Android.Gms.Maps.Model.LatLng(double.Parse(parts[0], System.Globalization.CultureInfo.InvariantCulture),
                double.Parse(parts[parts.Length - 1], System.Globalization.CultureInfo.InvariantCulture));
            IEnumerable<AndroidX.Fragment.App.Fragment> All(AndroidX.Fragment.App.FragmentManager manager) =>
                manager.Fragments.SelectMany(f => new[] { f }.Concat(All(f.ChildFragmentManager)));
            var map = (Foreground as AndroidX.Fragment.App.FragmentActivity)?.SupportFragmentManager is AndroidX.Fragment.App.FragmentManager fragments
                ? All(fragments).OfType<Android.Gms.Maps.SupportMapFragment>().LastOrDefault(f => f.View?.IsShown == true) : null;
            (map ?? throw new CommandException("No map is shown.")).GetMapAsync(new MapReady(target));
            PumpUntilIdle();
        }

        sealed class MapReady : Java.Lang.Object, Android.Gms.Maps.IOnMapReadyCallback
        {
            readonly Android.Gms.Maps.Model.LatLng _target;

            public MapReady(Android.Gms.Maps.Model.LatLng target) => _target = target;

            public void OnMapReady(Android.Gms.Maps.GoogleMap googleMap) => googleMap.Drag(_target);
        }

        /// <summary>Presses Back: cancels the top dialog when it is cancelable, else the activity's OnBackPressed. Then pumps until idle.</summary>
        public void Back()
        {
            if (!ActivityStack.PressBack()) throw new CommandException("No activity is shown.");
            PumpUntilIdle();
        }

        /// <summary>Opens a link with the app closed (its screens left), as a tap on it in a message
        /// does: the activity whose view filter takes the link's path starts with the link as its
        /// data. Then pumps until idle.</summary>
        public void Open(string link)
        {
            string path = Uri.TryCreate(link, UriKind.Absolute, out var parsed) ? parsed.AbsolutePath.TrimStart('/') : throw new CommandException("Not a link: " + link);
            var type = _appTypes.FirstOrDefault(t => t.GetCustomAttributes<IntentFilterAttribute>()
                    .Any(f => f.Actions.Contains(Android.Content.Intent.ActionView) && f.DataPathPrefix != null && path.StartsWith(f.DataPathPrefix.TrimStart('/'))))
                ?? throw new CommandException("No activity opens " + link);
            Relaunch(new Android.Content.Intent(Application, type) { Action = Android.Content.Intent.ActionView, Data = Android.Net.Uri.Parse(link) });
        }

        /// <summary>Opens the app again in its live process, as from the launcher or a link: every
        /// activity finishes and the activity of the intent starts (null: the MainLauncher activity).
        /// Then pumps until idle.</summary>
        public void Relaunch(Android.Content.Intent intent = null)
        {
            foreach (var activity in ActivityStack.Activities.Reverse())
                activity.Finish();
            PumpUntilIdle();
            Launch(intent);
        }

        // Starts the activity of the intent (null: the MainLauncher activity), as Android does from
        // the main looper, and pumps until idle.
        void Launch(Android.Content.Intent intent)
        {
            intent ??= new Android.Content.Intent(Application, _appTypes.FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
                ?? throw new InvalidOperationException("No activity with MainLauncher = true"));
            Looper.MainLooper.Post(() => ActivityStack.Start(intent), 0);
            PumpUntilIdle();
        }

        // A finger on the view: the touch goes to it, or up to the first parent that takes it; a
        // row that takes no touch itself passes it to its first clickable view.
        static void Touch(View view)
        {
            if (view.Tap()) return;
            var inner = Shown(view).FirstOrDefault(v => v.Clickable);
            if (inner == null || !inner.Tap()) throw new CommandException("Nothing takes a tap on " + Describe(view) + ".");
        }

        // ---- what the screen shows ---------------------------------------------------------------

        /// <summary>The screen as text: the foreground activity, its fragments, the snackbar, each
        /// shown view (id name, type, text, state), the closed drawer's menu, and the dialogs on top.</summary>
        public string Screen()
        {
            var top = Foreground;
            if (top == null) return "(no activity)\n";
            var text = new System.Text.StringBuilder();
            var below = ActivityStack.Activities.Where(a => a != top).Select(a => a.GetType().Name).ToList();
            text.AppendLine("activity " + top.GetType().Name + (below.Count > 0 ? "   (below: " + string.Join(", ", below) + ")" : ""));
            if (top is AndroidX.Fragment.App.FragmentActivity fragmentActivity)
                foreach (var fragment in fragmentActivity.SupportFragmentManager.Fragments) Fragment(text, fragment, "  ");
            if (Snackbar.Current is Snackbar bar) text.AppendLine("  snackbar \"" + bar.Text + "\"" + (bar.ActionText != null ? " [" + bar.ActionText + "]" : ""));
            Views(text, top.Window.DecorView, "  ");
            foreach (var navigation in top.Window.DecorView.Descendants().OfType<NavigationView>().Where(v => !v.IsShown))
            {
                var items = Enumerable.Range(0, navigation.Menu.Size()).Select(navigation.Menu.GetItem).Where(i => i.IsVisible);
                text.AppendLine("  drawer menu (closed; tap an item to select it): " + string.Join(", ", items.Select(i => Name(i.ItemId) + " \"" + i.TitleFormatted + "\"")));
            }
            foreach (var dialog in top.ShownDialogs.Where(d => d.IsShowing))
            {
                var owner = (top as AndroidX.Fragment.App.FragmentActivity)?.SupportFragmentManager.Fragments.OfType<AndroidX.Fragment.App.DialogFragment>().FirstOrDefault(f => f.Dialog == dialog);
                text.AppendLine("dialog " + (owner ?? (object)dialog).GetType().Name + (!string.IsNullOrEmpty(dialog.Title) ? " \"" + dialog.Title + "\"" : ""));
                Views(text, dialog.Window.DecorView, "  ");
            }
            return text.ToString();
        }

        static void Fragment(System.Text.StringBuilder text, AndroidX.Fragment.App.Fragment fragment, string indent)
        {
            string where = fragment is AndroidX.Fragment.App.DialogFragment ? " (dialog)" : fragment.Id != 0 && Name(fragment.Id) != null ? " in " + Name(fragment.Id) : "";
            text.AppendLine(indent + "fragment " + fragment.GetType().Name + where);
            foreach (var child in fragment.ChildFragmentManager.Fragments) Fragment(text, child, indent + "  ");
        }

        // Each shown view with an id name or text; the rows of a list are numbered for `item`.
        static void Views(System.Text.StringBuilder text, View view, string indent, string row = "")
        {
            if (view == null || view.Visibility != ViewStates.Visible) return;
            string line = Describe(view);
            bool listed = row.Length > 0 || Name(view.Id) != null || view is RecyclerView || view is ListView || (view is TextView t && t.Text.Length > 0);
            if (listed) text.AppendLine(indent + row + line);
            string inner = listed ? indent + "  " : indent;
            if (!(view is ViewGroup group)) return;
            bool isList = view is RecyclerView || view is ListView;
            for (int i = 0; i < group.ChildCount; i++)
                Views(text, group.GetChildAt(i), inner, isList ? "[" + i + "] " : "");
        }

        static string Describe(View view)
        {
            var parts = new List<string>();
            if (Name(view.Id) is string name) parts.Add(name);
            parts.Add(view.GetType().Name);
            if (view is TextView t)
            {
                if (t.Text.Length > 0) parts.Add("\"" + t.Text.Replace("\n", "\\n") + "\"");
                else if (view is EditText && !string.IsNullOrEmpty(t.Hint)) parts.Add("hint \"" + t.Hint + "\"");
            }
            if (view is CompoundButton c) parts.Add(c.Checked ? "[checked]" : "[unchecked]");
            if (view is NumberPicker picker) parts.Add("= " + picker.Value + " \"" + picker.DisplayedValue + "\" (" + picker.MinValue + "-" + picker.MaxValue + ")");
            if (view is DatePicker date) parts.Add("= " + date.DateTime.ToString("yyyy-MM-dd"));
            if (view is TimePicker time) parts.Add("= " + time.Hour + ":" + time.Minute.ToString("00"));
            if (view is RecyclerView r) parts.Add("(" + (r.GetAdapter()?.ItemCount ?? 0) + " rows)");
            if (!view.Enabled) parts.Add("[disabled]");
            return string.Join(" ", parts);
        }

        static string Name(int id)
        {
            if (id == View.NoId || id == 0) return null;
            var name = ResourceTable.GetName(id);
            if (name == null || name.Value.Type != "id") return null;
            return name.Value.Name.StartsWith("android:") ? name.Value.Name.Substring(8) : name.Value.Name;
        }

        /// <summary>What the app sent out since the last call: intents for other apps (dial, e-mail,
        /// share, browser…), snackbars, and the server's SMS and e-mails. One line each.</summary>
        public string SentOut()
        {
            var text = new System.Text.StringBuilder();
            var intents = ActivityStack.ExternalIntents;
            for (; _intentsSeen < intents.Count; _intentsSeen++) text.AppendLine("sent " + intents[_intentsSeen]);
            if (Snackbar.Last != null && Snackbar.Last != _snackbarSeen)
            {
                _snackbarSeen = Snackbar.Last;
                text.AppendLine("snackbar \"" + _snackbarSeen.Text + "\"");
            }
            lock (Server.State)
                for (; _messagesSeen < Server.State.Messages.Count; _messagesSeen++) text.AppendLine("server sent " + Server.State.Messages[_messagesSeen]);
            return text.ToString();
        }

        public void Dispose() => OffLooper(() => { Server?.Stop(); return Server; });

        // The server starts and stops by blocking on its tasks: their continuations must not wait
        // for this thread's looper.
        static T OffLooper<T>(Func<T> work)
        {
            var context = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(null);
            try { return work(); }
            finally { SynchronizationContext.SetSynchronizationContext(context); }
        }

        // Counts the HttpClient requests in flight, from the events of .NET's HTTP handler.
        sealed class HttpWatch : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
        {
            static int _inFlight, _started;

            public static int InFlight => Volatile.Read(ref _inFlight);

            public static void Start()
            {
                if (Interlocked.Exchange(ref _started, 1) == 0) DiagnosticListener.AllListeners.Subscribe(new HttpWatch());
            }

            public void OnNext(DiagnosticListener listener)
            {
                if (listener.Name == "HttpHandlerDiagnosticListener")
                    listener.Subscribe(this, name => name == "System.Net.Http.Request" || name == "System.Net.Http.Response");
            }

            public void OnNext(KeyValuePair<string, object> e)
            {
                if (e.Key == "System.Net.Http.Request") Interlocked.Increment(ref _inFlight);
                else if (e.Key == "System.Net.Http.Response") Interlocked.Decrement(ref _inFlight);
            }

            public void OnCompleted()
            {
            }

            public void OnError(Exception error)
            {
            }
        }
    }
}
