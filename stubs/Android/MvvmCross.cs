// Stand-in for MvvmCross 5's Android setup (MvvmCross.Droid) and MvvmCross.Forms' Android page presenter.
using System;
using System.Linq;
using Android.Content;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Droid.Views;
using MvvmCross.Forms.Core;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;
using Xamarin.Forms;

namespace MvvmCross.Droid.Views
{
    public interface IMvxAndroidViewPresenter : IMvxViewPresenter
    {
    }
}

namespace MvvmCross.Droid.Platform
{
    public abstract class MvxAndroidSetup
    {
        protected MvxAndroidSetup(Context applicationContext)
        {
            ApplicationContext = applicationContext;
        }

        public Context ApplicationContext { get; }

        protected virtual void InitializeFirstChance() { }
        protected abstract IMvxTrace CreateDebugTrace();
        protected abstract IMvxApplication CreateApp();
        protected abstract IMvxAndroidViewPresenter CreateViewPresenter();

        /// <summary>
        /// Registers only the debug trace, the app and the view presenter, and calls no last-chance
        /// step; the MvvmCross setup also initializes further services such as settings, the plugin
        /// framework, the view dispatcher and view lookup.
        /// </summary>
        public virtual void Initialize()
        {
            InitializeFirstChance();
            Mvx.RegisterSingleton(CreateDebugTrace());
            var app = CreateApp();
            Mvx.RegisterSingleton(app);
            app.Initialize();
            Mvx.RegisterSingleton(CreateViewPresenter());
        }
    }

    public class MvxAndroidSetupSingleton
    {
        static MvxAndroidSetupSingleton instance;
        readonly MvxAndroidSetup setup;
        bool initialized;

        MvxAndroidSetupSingleton(MvxAndroidSetup setup)
        {
            this.setup = setup;
        }

        /// <summary>Builds the app's class named Setup (in the application's assembly) once per application.</summary>
        public static MvxAndroidSetupSingleton EnsureSingletonAvailable(Context applicationContext)
        {
            if (instance == null || instance.setup.ApplicationContext != applicationContext)
            {
                var type = applicationContext.GetType().Assembly.GetTypes().Single(t => t.Name == "Setup" && typeof(MvxAndroidSetup).IsAssignableFrom(t));
                instance = new MvxAndroidSetupSingleton((MvxAndroidSetup)Activator.CreateInstance(type, applicationContext));
            }
            return instance;
        }

        public void EnsureInitialized()
        {
            if (initialized)
                return;
            initialized = true;
            setup.Initialize();
        }
    }
}

namespace MvvmCross.Forms.Droid.Presenters
{
    /// <summary>The app never asks MvvmCross to show a view model, so the presenter only holds the Forms application.</summary>
    public class MvxFormsDroidPagePresenter : IMvxAndroidViewPresenter
    {
        public MvxFormsDroidPagePresenter()
        {
        }

        public MvxFormsDroidPagePresenter(MvxFormsApplication formsApplication)
        {
            FormsApplication = formsApplication;
        }

        public MvxFormsApplication FormsApplication { get; set; }

        protected virtual void CustomPlatformInitialization(NavigationPage mainPage)
        {
        }
    }
}
