/*
 * Builds the Xamarin.Forms app: the constructor loads XAML resources, starts version tracking,
 * wraps a loading page in a navigation page and styles it as the main page. When IsMB is set,
 * styling first replaces the XAML colours with partner colours from the Mvx-registered
 * configuration. Init supplies the brightness service.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using MvvmCross.Forms.Core;
using ValtaRen.Core.Views;
using Xamarin.Forms.Xaml;
using MvvmCross.Platform;
using ValtaRen.Core.Helpers;

namespace ValtaRen.Core
{
    [XamlCompilationAttribute(XamlCompilationOptions.Compile)]
    public partial class App : MvxFormsApplication
    {
        static public int ScreenWidth;
        static public int ScreenHeight;
        static public bool isIOS11;
        
        /// <summary>
        /// Resolved on every access, so the singleton must be registered before the constructor
        /// runs.
        /// </summary>
        public static IConfigurationSettings ConfigurationSettings
        {
            get
            {
                return Mvx.GetSingleton<IConfigurationSettings>();
            }
        }
        /// <summary>
        /// Order matters: InitializeComponent loads the XAML resources, and OnInitMainPage reads
        /// "renvefenMainColor" from them, so the colours must exist before the page is built.
        /// </summary>
        public App()
        {
            InitializeComponent();
            VersionTracking.Track();
            var mainPage = new NavigationPage(new LoadingPage());
            OnInitMainPage(mainPage);
            MainPage = mainPage;
        }

        public static void OnInitMainPage(NavigationPage mainPage)
        {
            if (ConfigurationSettings.IsMB)
            {
                Application.Current.Resources["renvefenMainColor"] = Color.FromHex(ConfigurationSettings.ConfigurationMB.PartnerMainColor);
                Application.Current.Resources["partnerSecondaryColor"] = Color.FromHex(ConfigurationSettings.ConfigurationMB.PartnerSecondaryColor);
            }

            mainPage.IconImageSource = null;
            mainPage.BarTextColor = Color.White;
            mainPage.BackgroundColor = Color.White;
            mainPage.BarBackgroundColor = (Color)Application.Current.Resources["renvefenMainColor"];
        }

        public static IScreenBrightness ScreenBrightness { get; private set; }

        public static void Init(IScreenBrightness screenBrightness)
        {
            // ScreenBrightness stays null until this is called.
            ScreenBrightness = screenBrightness;
        }
    }
}
