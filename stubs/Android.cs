// Stand-in for Android itself (Mono.Android): only the types and members the app calls, plus the host's
// side: Launcher starts the app's launcher activity in a new process, SendBroadcast plays DataWedge,
// PerformClick and PickSuggestion play a user's tap. One process, no screen; the UI thread is the caller's.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label, Icon, Theme;
        public bool MainLauncher;
        public ScreenOrientation ScreenOrientation;
        public ConfigChanges ConfigurationChanges;
    }

    public sealed class ServiceAttribute : Attribute { }

    public enum Result { Canceled = 0, Ok = -1 }

    public enum StartCommandResult { Sticky = 1 }

    [Flags] public enum StartCommandFlags { None = 0 }

    public class Application : Context
    {
        public static Context Context { get; internal set; }
    }

    /// <summary>The device's launcher: starts the app's MainLauncher activity in a new process.</summary>
    public static class Launcher
    {
        /// <summary>Every activity of the task, finished ones too, in the order they started.</summary>
        public static IReadOnlyList<Activity> Activities => Activity.Task;

        /// <summary>Android gives the app its own data folder; here it is the Personal folder.</summary>
        public static void Start(Assembly app, string dataFolder)
        {
            Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", dataFolder);
            Activity.Task.Clear();
            Context.NewProcess();
            AndroidEnvironment.NewProcess();
            Java.Lang.Thread.DefaultUncaughtExceptionHandler = null;
            ServicePointManager.ServerCertificateValidationCallback = null;
            Xamarin.Forms.Forms.NewProcess();
            Application.Context = new Application();
            // Single throws when the app declares no MainLauncher activity or more than one of
            // them.
            var launcher = app.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Application.Context.StartActivity(new Intent(Application.Context, launcher));
        }
    }

    public class Activity : Context
    {
        internal static readonly List<Activity> Task = new List<Activity>();
        readonly Dictionary<int, View> views = new Dictionary<int, View>();

        bool created, started;

        public bool IsFinishing { get; private set; }
        public ScreenOrientation RequestedOrientation { get; set; } = ScreenOrientation.Unspecified;
        public Window Window { get; } = new Window();

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnResume() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }

        /// <summary>Finishes the activity: one that has started is stopped, then it is destroyed.</summary>
        public void Finish()
        {
            if (IsFinishing)
                return;
            // Here the activity is destroyed at once, inside this call, and no OnPause runs.
            // Android finishes later, through onPause, onStop and onDestroy.
            IsFinishing = true;
            if (created)
                PerformDestroy();
        }

        public void FinishAffinity() => Task.ForEach(a => a.Finish());
        /// <summary>
        /// The action runs immediately on whatever thread calls this. Android runs it at once only
        /// on its UI thread and otherwise posts it there.
        /// </summary>
        public void RunOnUiThread(Action action) => AndroidEnvironment.OnUiThread(action);

        internal static void Start(Type type)
        {
            var activity = (Activity)Activator.CreateInstance(type);
            Task.Add(activity);
            AndroidEnvironment.OnUiThread(() => activity.OnCreate(null));
            activity.created = true;
            if (activity.IsFinishing)
                activity.PerformDestroy();
            else
                activity.PerformRestart();
        }

        void PerformDestroy() => AndroidEnvironment.OnUiThread(() =>
        {
            if (started)
                PerformStop();
            OnDestroy();
        });

        // The system's side of the lifecycle.
        public void PerformStop() => AndroidEnvironment.OnUiThread(() => { started = false; OnStop(); });
        public void PerformRestart() => AndroidEnvironment.OnUiThread(() => { started = true; OnStart(); OnResume(); });
        public void DispatchActivityResult(int requestCode, Result resultCode, Intent data) =>
            AndroidEnvironment.OnUiThread(() => OnActivityResult(requestCode, resultCode, data));

        /// <summary>Builds the views of the layout file named as the app's Resource.Layout field of that id.</summary>
        public void SetContentView(int layoutResID)
        {
            // Only ids and element names are read from the layout. Other attributes, such as text
            // or hint, are ignored, and unknown element names become plain View objects.
            var layouts = GetType().Assembly.GetTypes().Single(t => t.FullName.EndsWith(".Resource+Layout"));
            var name = layouts.GetFields().Single(f => (int)f.GetValue(null) == layoutResID).Name;
            var ids = layouts.DeclaringType.GetNestedType("Id");
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", "layout", name + ".xml");
            foreach (var element in XDocument.Load(file).Descendants())
            {
                var type = typeof(View).Assembly.GetType("Android.Widget." + element.Name.LocalName) ?? typeof(View);
                var id = (string)element.Attribute(XName.Get("id", "http://schemas.android.com/apk/res/android"));
                var view = (View)Activator.CreateInstance(type, this);
                if (id != null)
                    views[(int)ids.GetField(id.Split('/')[1]).GetValue(null)] = view;
            }
        }

        public T FindViewById<T>(int id) where T : View => views.TryGetValue(id, out var view) ? (T)view : null;
    }

    public abstract class Service : Context
    {
        public virtual void OnCreate() { }
        public abstract StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId);
        public abstract IBinder OnBind(Intent intent);
        public virtual void OnDestroy() { }
    }
}

namespace Android.Content
{
    public abstract class Context
    {
        static readonly Dictionary<BroadcastReceiver, List<IntentFilter>> receivers = new Dictionary<BroadcastReceiver, List<IntentFilter>>();
        static readonly Dictionary<Type, Service> services = new Dictionary<Type, Service>();
        static int lastStartId;

        internal static void NewProcess()
        {
            receivers.Clear();
            services.Clear();
        }

        public Context ApplicationContext => Application.Context;
        public AssetManager Assets { get; } = new AssetManager();
        public ContentResolver ContentResolver { get; } = new ContentResolver();

        /// <summary>
        /// Android queues a launch, but here the new activity is created, started and resumed
        /// before this call returns.
        /// </summary>
        public void StartActivity(Intent intent) => Activity.Start(intent.Component);

        /// <summary>Creates the service once, then hands it each start.</summary>
        public void StartService(Intent intent)
        {
            if (!services.TryGetValue(intent.Component, out var service))
            {
                services[intent.Component] = service = (Service)Activator.CreateInstance(intent.Component);
                service.OnCreate();
            }
            // OnCreate and OnStartCommand run synchronously on the caller's thread. The returned
            // StartCommandResult is ignored, so a Sticky service is never restarted.
            service.OnStartCommand(intent, StartCommandFlags.None, ++lastStartId);
        }

        public void RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            if (!receivers.TryGetValue(receiver, out var filters))
                receivers[receiver] = filters = new List<IntentFilter>();
            filters.Add(filter);
        }

        public void UnregisterReceiver(BroadcastReceiver receiver)
        {
            if (!receivers.Remove(receiver))
                throw new ArgumentException("Receiver not registered: " + receiver);
        }

        /// <summary>Reaches each registered receiver whose filters have the intent's action, once.</summary>
        public void SendBroadcast(Intent intent)
        {
            // Receivers run synchronously before this returns, matched by action alone; Android
            // delivers broadcasts later.
            foreach (var receiver in receivers.Where(r => r.Value.Any(f => f.HasAction(intent.Action))).Select(r => r.Key).ToList())
                AndroidEnvironment.OnUiThread(() => receiver.OnReceive(this, intent));
        }
    }

    public class ContentResolver { }

    public abstract class BroadcastReceiver
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled;
    }

    [Flags] public enum ActivityFlags { ClearTask = 0x8000, NewTask = 0x10000000 }

    public class Intent
    {
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        readonly Dictionary<string, string> extras = new Dictionary<string, string>();

        public Intent(string action) => Action = action;
        public Intent(Context context, Type type) => Component = type;

        public string Action { get; }
        internal Type Component { get; }
        /// <summary>The data's URI; the host sets it, as the picker sets the picked item's.</summary>
        public string DataString { get; set; }

        public Intent PutExtra(string name, string value)
        {
            extras[name] = value;
            return this;
        }

        public string GetStringExtra(string name) => extras.GetValueOrDefault(name);
        /// <summary>
        /// Flags are dropped, so ClearTask and NewTask have no effect here.
        /// </summary>
        public Intent SetFlags(ActivityFlags flags) => this;
    }

    public class IntentFilter
    {
        readonly List<string> actions = new List<string>();

        public void AddAction(string action) => actions.Add(action);
        public void AddCategory(string category) { }
        public bool HasAction(string action) => actions.Contains(action);
    }

    public class AssetManager
    {
        /// <summary>Reads the app's Assets folder, copied beside the app.</summary>
        public Stream Open(string fileName) => File.OpenRead(Path.Combine(AppContext.BaseDirectory, "Assets", fileName));
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }
    [Flags] public enum ConfigChanges { Orientation = 0x80, ScreenSize = 0x400 }
    public enum Permission { Denied = -1, Granted = 0 }
}

namespace Android.OS
{
    public class Bundle { }

    /// <summary>The device's build; the host sets it.</summary>
    public static class Build
    {
        public static string Manufacturer, Tags;
    }

    public enum ThreadPriority { Background = 10 }

    public interface IBinder { }

    public class Message { }

    public class Looper
    {
        /// <summary>
        /// Quit completes this queue, so messages already queued still run, as with Android's
        /// quitSafely; Android's quit drops them.
        /// </summary>
        internal readonly BlockingCollection<Action> Queue = new BlockingCollection<Action>();

        /// <summary>Ends its thread once the messages already queued have run.</summary>
        public void Quit() => Queue.CompleteAdding();
    }

    /// <summary>A thread that runs its looper's messages one after another.</summary>
    public class HandlerThread
    {
        readonly string name;

        /// <summary>
        /// The priority is ignored in this stub.
        /// </summary>
        public HandlerThread(string name, int priority) => this.name = name;

        public Looper Looper { get; } = new Looper();

        public void Start() => new System.Threading.Thread(() =>
        {
            foreach (var work in Looper.Queue.GetConsumingEnumerable())
                work();
        }) { Name = name, IsBackground = true }.Start();
    }

    public class Handler
    {
        readonly Looper looper;

        public Handler(Looper looper) => this.looper = looper;

        public bool SendMessage(Message msg)
        {
            // After Quit, Add throws InvalidOperationException here; Android's sendMessage returns
            // false instead.
            looper.Queue.Add(() => HandleMessage(msg));
            return true;
        }

        public virtual void HandleMessage(Message msg) { }
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        /// <summary>The device's secure settings; the host sets its id.</summary>
        public static class Secure
        {
            public const string AndroidId = "android_id";
            public static readonly Dictionary<string, string> Values = new Dictionary<string, string>();

            public static string GetString(ContentResolver resolver, string name) => Values.GetValueOrDefault(name);
        }
    }
}

namespace Android.Runtime
{
    public sealed class GeneratedEnumAttribute : Attribute { }

    public static class ResourceIdManager
    {
        public static void UpdateIdValues() { }
    }

    public class RaiseThrowableEventArgs : EventArgs
    {
        public RaiseThrowableEventArgs(Exception exception) => Exception = exception;

        public Exception Exception { get; }
    }

    public static class AndroidEnvironment
    {
        public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;

        internal static void NewProcess() => UnhandledExceptionRaiser = null;

        /// <summary>Runs UI-thread work; an exception escaping it goes to the raiser, as on Android.</summary>
        internal static void OnUiThread(Action work)
        {
            try
            {
                work();
            }
            catch (Exception e) when (UnhandledExceptionRaiser != null)
            {
                // This stub has no Handled flag. Once a raiser is subscribed, every UI-thread
                // exception counts as handled and the caller goes on. Xamarin.Android ends the
                // process unless a handler sets Handled.
                UnhandledExceptionRaiser(null, new RaiseThrowableEventArgs(e));
            }
        }
    }
}

namespace Java.Lang
{
    public class Object { }

    public class Throwable : Exception
    {
        public Throwable(string message, Exception cause = null) : base(message, cause) { }

        public Throwable Cause => InnerException as Throwable;
    }

    public class Thread
    {
        public interface IUncaughtExceptionHandler
        {
            void UncaughtException(Thread t, Throwable e);
        }

        /// <summary>Gets each exception that escapes a thread.</summary>
        public static IUncaughtExceptionHandler DefaultUncaughtExceptionHandler { get; set; }

        readonly Action run;

        public Thread(Action run) => this.run = run;

        public void Start() => new System.Threading.Thread(() =>
        {
            try
            {
                run();
            }
            catch (Exception e)
            {
                // When no default handler is set, the exception is dropped and the thread ends
                // quietly. On Android it would end the process.
                DefaultUncaughtExceptionHandler?.UncaughtException(this, e as Throwable ?? new Throwable(e.Message, e));
            }
        }).Start();
    }
}
