// Stand-in for Xamarin.Forms.Platform.Android (XF 5): Forms.Init and the platform services it installs, and
// FormsAppCompatActivity, which shows the application's pages: it sends them Appearing and Disappearing as they
// come and go on the screen, makes the renderers the app exports for their views, and puts DisplayAlert and
// DisplayActionSheet up as prompts (Stubs.Phone) for the user.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Stubs;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public class ViewInitializedEventArgs : EventArgs
    {
        public VisualElement View { get; internal set; }
        public global::Android.Views.View NativeView { get; internal set; }
    }

    public static class Forms
    {
        public static Context Context { get; private set; }

        public static event EventHandler<ViewInitializedEventArgs> ViewInitialized;

        /// <summary>
        /// Xamarin.Forms on Android sets the idiom to Tablet on large screens. It also registers
        /// exported cells, image source handlers and fonts. This stub always sets Phone and
        /// registers only renderers.
        /// </summary>
        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            Device.PlatformServices = new AndroidPlatformServices(activity.GetType().Assembly);
            Device.Info = new AndroidDeviceInfo(activity.Resources.DisplayMetrics);
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, AndroidSystemResourcesProvider>();
            // The renderers the app's assemblies export; this also hands them to DependencyService, which takes their
            // [assembly: Dependency] types.
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
        }

        internal static void SendViewInitialized(VisualElement view, global::Android.Views.View nativeView) =>
            ViewInitialized?.Invoke(view, new ViewInitializedEventArgs { View = view, NativeView = nativeView });
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }

    class AndroidDeviceInfo : DeviceInfo
    {
        readonly global::Android.Util.DisplayMetrics metrics;

        public AndroidDeviceInfo(global::Android.Util.DisplayMetrics metrics)
        {
            this.metrics = metrics;
            // The orientation stays Portrait here, while Xamarin.Forms on Android updates it when
            // the device's configuration changes.
            CurrentOrientation = DeviceOrientation.Portrait;
        }

        public override Size PixelScreenSize => new Size(metrics.WidthPixels, metrics.HeightPixels);
        public override Size ScaledScreenSize => new Size(metrics.WidthPixels / metrics.Density, metrics.HeightPixels / metrics.Density);
        public override double ScalingFactor => metrics.Density;
    }

    class AndroidSystemResourcesProvider : ISystemResourcesProvider
    {
        /// <summary>
        /// This stub always returns an empty dictionary, so the Device.Styles keys find no style.
        /// Xamarin.Forms on Android builds those styles from the theme's text appearances.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    class MainThreadTicker : Ticker
    {
        Timer timer;

        protected override void EnableTimer() => timer = new Timer(_ => MainThread.Instance.Post(__ => SendSignals(), null), null, 16, 16);

        protected override void DisableTimer()
        {
            timer?.Dispose();
            timer = null;
        }
    }

    class AndroidPlatformServices : IPlatformServices
    {
        static readonly HttpClient http = new HttpClient();
        readonly Assembly[] assemblies;

        public AndroidPlatformServices(Assembly app)
        {
            // The app's assembly and every non-framework assembly it references, as the app package holds them.
            var found = new Dictionary<string, Assembly>();
            void Add(Assembly assembly)
            {
                if (found.ContainsKey(assembly.FullName))
                    return;
                found[assembly.FullName] = assembly;
                foreach (var reference in assembly.GetReferencedAssemblies())
                    if (!new[] { "System", "Microsoft", "netstandard", "mscorlib" }.Any(reference.Name.StartsWith))
                        Add(Assembly.Load(reference));
            }
            Add(app);
            assemblies = found.Values.ToArray();
        }

        public bool IsInvokeRequired => !MainThread.Instance.IsCurrent;
        public string RuntimePlatform => Device.Android;
        /// <summary>
        /// This stub always returns Light, unlike Xamarin.Forms on Android, which reads dark or
        /// light mode from the device's configuration.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => MainThread.Instance.Post(_ => action(), null);

        public void StartTimer(TimeSpan interval, Func<bool> callback) =>
            Task.Delay(interval).ContinueWith(_ => MainThread.Instance.Post(__ =>
            {
                if (callback())
                    StartTimer(interval, callback);
            }, null));

        public Ticker CreateTicker() => new MainThreadTicker();
        public Assembly[] GetAssemblies() => assemblies;
        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input) => string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 12;
                case NamedSize.Medium: return 16;
                case NamedSize.Large: return 22;
                case NamedSize.Title: return 24;
                case NamedSize.Caption: return 12;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => http.GetStreamAsync(uri, cancellationToken);
        public IIsolatedStorageFile GetUserStoreForApplication() => new AppStorage();
        /// <summary>
        /// The URI is only written to the phone's log here, while Xamarin.Forms on Android starts a
        /// view intent for it.
        /// </summary>
        public void OpenUriAction(Uri uri) => Phone.Tell("browser opened: " + uri);
        /// <summary>
        /// This stub always returns an empty size request, unlike Xamarin.Forms on Android, which
        /// measures the view through its renderer.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();
        public void QuitApplication() => ((global::Android.App.Activity)Forms.Context).Finish();
    }
}

namespace Xamarin.Forms
{
    /// <summary>The application's own storage (image cache), a folder in its private files.</summary>
    class AppStorage : IIsolatedStorageFile
    {
        static string Full(string path) => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".store", path);

        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));
        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        internal PageTracker Pages { get; private set; }

        protected void LoadApplication(Application application)
        {
            Xamarin.Forms.Application.SetCurrentApplication(application);
            Pages?.Detach();
            Pages = new PageTracker(application);
        }

        public override void OnBackPressed()
        {
            if (!Pages.Top.SendBackButtonPressed())
                base.OnBackPressed();
        }
    }

    /// <summary>What the platform's renderers do for the pages: the pages on screen, from the top modal page (or
    /// MainPage) down through the navigation and tabbed pages' current pages, get Appearing when they come on screen
    /// and Disappearing when they leave it, after each navigation, on the main thread.</summary>
    class PageTracker
    {
        readonly Application application;
        readonly HashSet<Page> hooked = new HashSet<Page>();
        List<Page> shown = new List<Page>();

        public PageTracker(Application application)
        {
            this.application = application;
            application.PropertyChanged += OnApplicationPropertyChanged;
            application.ModalPushed += OnModalChanged;
            application.ModalPopped += OnModalChanged;
            application.PageAppearing += OnPageAppearing;
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, OnAlert);
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, OnActionSheet);
            Update();
        }

        public Page Top => application.MainPage?.Navigation.ModalStack.LastOrDefault() ?? application.MainPage;

        /// <summary>The pages on screen, outermost first.</summary>
        public List<Page> Shown => shown;

        public void Detach()
        {
            application.PropertyChanged -= OnApplicationPropertyChanged;
            application.ModalPushed -= OnModalChanged;
            application.ModalPopped -= OnModalChanged;
            application.PageAppearing -= OnPageAppearing;
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
        }

        void OnApplicationPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Application.MainPage))
                Update();
        }

        // A page (or popup) comes on screen: its views that have a renderer get one.
        void OnPageAppearing(object sender, Page page) => Renderers.Create(page);

        void OnModalChanged(object sender, ModalEventArgs e) => Update();
        void OnNavigation(object sender, EventArgs e) => Update();

        void Update() => MainThread.Instance.Post(_ => Refresh(), null);

        void Refresh()
        {
            var chain = new List<Page>();
            for (var page = Top; page != null; page = (page as IPageContainer<Page>)?.CurrentPage)
            {
                chain.Add(page);
                Hook(page);
            }
            var leaving = Enumerable.Reverse(shown).Except(chain).ToList();
            var coming = chain.Except(shown).ToList();
            shown = chain;
            foreach (var page in leaving)
                page.SendDisappearing();
            foreach (var page in coming)
            {
                // A page with a renderer: alerts it asked for before it was on screen come up now.
                ((IVisualElementController)page).IsPlatformEnabled = true;
                page.SendAppearing();
            }
        }

        void Hook(Page page)
        {
            if (!hooked.Add(page))
                return;
            if (page is INavigationPageController navigation)
            {
                navigation.PushRequested += OnNavigation;
                navigation.PopRequested += OnNavigation;
                navigation.PopToRootRequested += OnNavigation;
                navigation.RemovePageRequested += OnNavigation;
                navigation.InsertPageBeforeRequested += OnNavigation;
            }
            if (page is MultiPage<Page> tabs)
                tabs.CurrentPageChanged += OnNavigation;
        }

        // Android builds the dialog on the thread that asks for it, which throws on any thread but the main one.
        static void CheckMainThread()
        {
            if (!MainThread.Instance.IsCurrent)
                throw new InvalidOperationException("Can't create handler inside thread that has not called Looper.prepare()");
        }

        void OnAlert(Page sender, AlertArguments arguments)
        {
            CheckMainThread();
            Phone.Ask(arguments.Title, arguments.Message, arguments.Accept, arguments.Cancel)
                .ContinueWith(answer => MainThread.Instance.Post(_ => arguments.SetResult(answer.Result == arguments.Accept), null));
        }

        void OnActionSheet(Page sender, ActionSheetArguments arguments)
        {
            CheckMainThread();
            Phone.Ask(arguments.Title, null, new[] { arguments.Destruction }.Concat(arguments.Buttons).Concat(new[] { arguments.Cancel }).ToArray())
                .ContinueWith(answer => MainThread.Instance.Post(_ => arguments.SetResult(answer.Result), null));
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public interface IVisualElementRenderer : IRegisterable
    {
        global::Android.Views.View View { get; }
        void SetElement(VisualElement element);
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        /// <summary>
        /// These args carry only the new element, while Xamarin.Forms' ElementChangedEventArgs also
        /// carries the old one.
        /// </summary>
        public ElementChangedEventArgs(TElement newElement)
        {
            NewElement = newElement;
        }

        public TElement NewElement { get; }
    }

    /// <summary>A native view (this group) holding the native control that shows a Forms view.</summary>
    public abstract class ViewRenderer<TView, TNativeView> : global::Android.Views.ViewGroup, IVisualElementRenderer
        where TView : View where TNativeView : global::Android.Views.View
    {
        protected ViewRenderer(Context context) : base(context)
        {
        }

        public TView Element { get; private set; }
        public TNativeView Control { get; private set; }
        public global::Android.Views.View View => this;

        public void SetElement(VisualElement element)
        {
            Element = (TView)element;
            Element.PropertyChanged += OnElementPropertyChanged;
            OnElementChanged(new ElementChangedEventArgs<TView>(Element));
            Forms.SendViewInitialized(element, this);
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e) { }
        protected virtual void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) { }

        protected void SetNativeControl(TNativeView control)
        {
            Control = control;
            Children.Add(control);
        }
    }

    /// <summary>The renderers made for the views on screen: one for each view whose type has an [ExportRenderer].</summary>
    static class Renderers
    {
        static readonly System.Runtime.CompilerServices.ConditionalWeakTable<VisualElement, IVisualElementRenderer> made =
            new System.Runtime.CompilerServices.ConditionalWeakTable<VisualElement, IVisualElementRenderer>();

        public static IVisualElementRenderer Get(VisualElement element) => made.TryGetValue(element, out var renderer) ? renderer : null;

        /// <summary>
        /// Only views whose type has an exported renderer get one here. Xamarin.Forms on Android
        /// gives every view on screen a renderer, built-in views included.
        /// </summary>
        public static void Create(Element element)
        {
            if (element is VisualElement visual && Get(visual) == null
                && Registrar.Registered.GetHandlerForObject<IVisualElementRenderer>(visual, Forms.Context) is IVisualElementRenderer renderer)
            {
                made.Add(visual, renderer);
                renderer.SetElement(visual);
            }
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                Create(child);
        }
    }
}
