// Stand-in for the Android OS API (Mono.Android) and AndroidX that 003 and 001 call: application, activity and its
// lifecycle, bundles, windows, views inflated from the app's layout resources, list views with adapters, and permission checks.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Plugin.Permissions;
using Stubs;
using PluginPermission = Plugin.Permissions.Abstractions.Permission;
using PluginPermissionStatus = Plugin.Permissions.Abstractions.PermissionStatus;

namespace Android.Runtime
{
    public enum JniHandleOwnership { DoNotTransfer, TransferLocalRef, TransferGlobalRef }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public class GeneratedEnumAttribute : Attribute
    {
    }

    /// <summary>Names the generated Resource class of an assembly; the layout inflater finds resources through it.</summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public class ResourceDesignerAttribute : Attribute
    {
        public ResourceDesignerAttribute(string fullName) { FullName = fullName; }
        public string FullName { get; }
        public bool IsApplication { get; set; }
    }

    public static class ResourceIdManager
    {
        // The ids are final when aapt generates them: nothing to renumber.
        public static void UpdateIdValues() { }
    }
}

namespace Android.OS
{
    public class Bundle
    {
        readonly Dictionary<string, string> strings = new Dictionary<string, string>();

        /// <summary>
        /// Only stores strings and offers no way to read them back, unlike Android's Bundle, which
        /// also reads values and holds other types.
        /// </summary>
        public void PutString(string key, string value) => strings[key] = value;
    }
}

namespace Android.Util
{
    public class DisplayMetrics
    {
        /// <summary>
        /// Fixed sizes of a 1080 by 1920 screen at density 3, where Android reports the real
        /// display.
        /// </summary>
        public int WidthPixels { get; set; } = 1080;
        public int HeightPixels { get; set; } = 1920;
        public float Density { get; set; } = 3;
    }
}

namespace Android.Content.Res
{
    public class Resources
    {
        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();
    }
}

namespace Android.Content.PM
{
    public enum Permission { Denied = -1, Granted = 0 }
}

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
        }
    }
}

namespace Android.Content
{
    public abstract partial class Context
    {
        static readonly Resources resources = new Resources();

        public abstract Context ApplicationContext { get; }
        public Resources Resources => resources;
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ApplicationAttribute : Attribute
    {
        public string Label { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
    }

    public class Application : Context
    {
        readonly List<IActivityLifecycleCallbacks> callbacks = new List<IActivityLifecycleCallbacks>();

        public Application(IntPtr javaReference, JniHandleOwnership transfer)
        {
        }

        public override Context ApplicationContext => this;

        public virtual void OnCreate() { }
        public virtual void OnTerminate() { }

        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => callbacks.Add(callback);
        public void UnregisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => callbacks.Remove(callback);

        internal void Dispatch(Action<IActivityLifecycleCallbacks> call)
        {
            foreach (var callback in callbacks.ToList())
                call(callback);
        }

        public interface IActivityLifecycleCallbacks
        {
            void OnActivityCreated(Activity activity, Bundle savedInstanceState);
            void OnActivityDestroyed(Activity activity);
            void OnActivityPaused(Activity activity);
            void OnActivityResumed(Activity activity);
            void OnActivitySaveInstanceState(Activity activity, Bundle outState);
            void OnActivityStarted(Activity activity);
            void OnActivityStopped(Activity activity);
        }
    }

    /// <summary>The device (Stubs.Device) drives the lifecycle; each step tells the application's callbacks, as Android does.</summary>
    public class Activity : Context
    {
        public Application Application { get; internal set; }
        public override Context ApplicationContext => Application;
        public Window Window { get; } = new Window();
        public LayoutInflater LayoutInflater { get; } = new LayoutInflater();
        public bool IsFinishing { get; private set; }

        protected internal virtual void OnCreate(Bundle savedInstanceState) => Application.Dispatch(c => c.OnActivityCreated(this, savedInstanceState));
        protected internal virtual void OnStart() => Application.Dispatch(c => c.OnActivityStarted(this));
        protected internal virtual void OnResume() => Application.Dispatch(c => c.OnActivityResumed(this));
        protected internal virtual void OnPause() => Application.Dispatch(c => c.OnActivityPaused(this));
        protected internal virtual void OnStop() => Application.Dispatch(c => c.OnActivityStopped(this));
        protected internal virtual void OnDestroy() => Application.Dispatch(c => c.OnActivityDestroyed(this));

        public virtual void OnBackPressed() => Finish();
        /// <summary>
        /// Only sets IsFinishing; on Android, Finish also ends the activity, which then goes on to
        /// be paused, stopped and destroyed.
        /// </summary>
        public void Finish() => IsFinishing = true;

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }
    }
}

namespace Android.Views
{
    public class WindowManagerLayoutParams
    {
        public const float BrightnessOverrideNone = -1f;
        public float ScreenBrightness { get; set; } = BrightnessOverrideNone;
    }

    public class Window
    {
        public WindowManagerLayoutParams Attributes { get; set; } = new WindowManagerLayoutParams();
    }

    public class View
    {
        public View()
        {
        }

        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }
        public int Id { get; set; }
        public string ContentDescription { get; set; }

        public T FindViewById<T>(int id) where T : View => (T)Find(id);

        internal virtual View Find(int id) => Id == id ? this : null;
    }

    public class ViewGroup : View
    {
        internal readonly List<View> Children = new List<View>();

        public ViewGroup()
        {
        }

        public ViewGroup(Context context) : base(context)
        {
        }

        internal override View Find(int id) => base.Find(id) ?? Children.Select(child => child.Find(id)).FirstOrDefault(view => view != null);
    }

    /// <summary>Builds views from a layout XML that an assembly embeds as Resources/layout/NAME.xml, NAME being the
    /// field of its Resource.Layout class that holds the id.</summary>
    public class LayoutInflater
    {
        /// <summary>
        /// root is ignored and the view is returned unattached, whereas Android adds the view to a
        /// given root and returns the root.
        /// </summary>
        public View Inflate(int resource, ViewGroup root)
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                var designer = assembly.GetCustomAttribute<ResourceDesignerAttribute>();
                var resourceClass = designer == null ? null : assembly.GetType(designer.FullName);
                var name = Names(resourceClass, "Layout").FirstOrDefault(field => (int)field.GetValue(null) == resource)?.Name;
                if (name == null)
                    continue;
                using (var stream = assembly.GetManifestResourceStream("Resources/layout/" + name + ".xml"))
                    return Create(XElement.Load(stream), Names(resourceClass, "Id").ToDictionary(field => field.Name, field => (int)field.GetValue(null)));
            }
            throw new ArgumentException("No layout resource " + resource);
        }

        static IEnumerable<FieldInfo> Names(Type resourceClass, string kind) =>
            resourceClass?.GetNestedType(kind)?.GetFields(BindingFlags.Public | BindingFlags.Static) ?? Enumerable.Empty<FieldInfo>();

        static View Create(XElement element, Dictionary<string, int> ids)
        {
            // Only TextView is built as its own class; any other element becomes a plain ViewGroup
            // or View, whereas Android creates the named widget.
            View view = element.Name.LocalName == "TextView" ? new TextView() : element.HasElements ? new ViewGroup() : new View();
            var id = (string)element.Attribute(XName.Get("id", "http://schemas.android.com/apk/res/android"));
            if (id != null)
                view.Id = ids[id.Substring(id.IndexOf('/') + 1)];
            foreach (var child in element.Elements())
                ((ViewGroup)view).Children.Add(Create(child, ids));
            return view;
        }
    }
}

namespace Android.Widget
{
    public class TextView : View
    {
        public string Text { get; set; }
    }

    public interface IListAdapter
    {
        int Count { get; }
        long GetItemId(int position);
        View GetView(int position, View convertView, ViewGroup parent);
    }

    public abstract class BaseAdapter : IListAdapter
    {
        public abstract int Count { get; }
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);

        // A list view asks its adapter for its rows again each time it is drawn.
        public void NotifyDataSetChanged() { }
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
    }

    public abstract class AdapterView : ViewGroup
    {
        protected AdapterView(Context context) : base(context)
        {
        }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        /// <summary>The user's touch on a row: tells the ItemClick listeners, true if there was one.</summary>
        public bool PerformItemClick(View view, int position, long id)
        {
            ItemClick?.Invoke(this, new ItemClickEventArgs(position));
            return ItemClick != null;
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(int position)
            {
                Position = position;
            }

            public int Position { get; }
        }
    }

    public class ListView : AdapterView
    {
        List<View> rows = new List<View>();

        public ListView(Context context) : base(context)
        {
        }

        public IListAdapter Adapter { get; set; }

        /// <summary>Draws the rows: the adapter's view for each position, given the row drawn there before to re-use.</summary>
        internal List<View> Rows()
        {
            rows = Enumerable.Range(0, Adapter?.Count ?? 0).Select(i => Adapter.GetView(i, i < rows.Count ? rows[i] : null, this)).ToList();
            return rows;
        }
    }
}

namespace AndroidX.Core.Content
{
    /// <summary>Android's location permissions are the phone's Location permission (Stubs.Phone.Permissions).</summary>
    public static class ContextCompat
    {
        /// <summary>
        /// The permission name and context are ignored: every permission is answered from the
        /// Location permission, whereas Android checks the named one.
        /// </summary>
        public static Permission CheckSelfPermission(Context context, string permission) =>
            PermissionsImplementation.Current.CheckPermissionStatusAsync(PluginPermission.Location).Result == PluginPermissionStatus.Granted ? Permission.Granted : Permission.Denied;
    }
}

namespace AndroidX.Core.App
{
    public static class ActivityCompat
    {
        /// <summary>The user answers the system dialog (Stubs.Phone.PermissionAnswer); the activity gets the result later on the main thread.</summary>
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            // Blocks until the answer comes, and gives that one answer to every name in
            // permissions; Android shows its dialog without blocking the caller.
            var granted = PermissionsImplementation.Current.RequestPermissionsAsync(PluginPermission.Location).Result[PluginPermission.Location] == PluginPermissionStatus.Granted;
            MainThread.Instance.Post(_ => activity.OnRequestPermissionsResult(requestCode, permissions, permissions.Select(p => granted ? Permission.Granted : Permission.Denied).ToArray()), null);
        }
    }
}
