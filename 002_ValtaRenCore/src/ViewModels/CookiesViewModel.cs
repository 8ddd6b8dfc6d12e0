/*
 * Backs a cookies settings page whose analytics-cookie switch is stored in the local SQLite
 * settings row. FirebaseCookiesEnabled reads that row on each get. On each set it writes the row,
 * applies the value to analytics collection and refreshes the switch colors. The constructor
 * copies the stored value into IsAvailableFirebaseCookies and picks the policy link from IsMB.
 * TapCommand opens a link in the system browser.
 */
using System;
using System.Windows.Input;
using ValtaRen.Core.Analytics;
using ValtaRen.Core.Database;
using ValtaRen.Core.Resources;
using ValtaRen.Core.Services;
using MvvmCross.Platform;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace ValtaRen.Core.ViewModels
{
    public class CookiesViewModel : BaseViewModel
    {
        private bool _isAvailableFirebaseCookies;
        private static IConfigurationSettings ConfigurationSettings => Mvx.GetSingleton<IConfigurationSettings>();
        public bool IsMB => ConfigurationSettings.IsMB;
        string _image = "background.png";
        private Color _colorLabelFirebaseCookies = Color.Black;
        private string _cookiesLabel;
        private string _cookiesLink;

        public CookiesViewModel()
        {
            // Runs synchronously despite async void, so IsAvailableFirebaseCookies already holds
            // the stored flag when the constructor ends.
            AvailableFirebaseCookies();

            // IsMB reads the configuration singleton, which must be registered before this view
            // model is built.
            CookiesLink = IsMB ? AppResources.CookiesLinkExtVelronia : AppResources.CookiesLinkExtRenvefen;

        }

        public bool ShowIncompatibleMessage => !IsAvailableFirebaseCookies;

        public Color ColorLabelFirebaseCookies
        {
            get { return _colorLabelFirebaseCookies; }
            set
            {
                _colorLabelFirebaseCookies = value;
                RaisePropertyChanged("ColorLabelFirebaseCookies");
            }
        }
        public string CookiesLabel
        {
            get { return _cookiesLabel; }
            set
            {
                _cookiesLabel = value;
                RaisePropertyChanged("CookiesLabel");
            }
        }

        public string CookiesLink
        {
            get => _cookiesLink;
            set
            {
                _cookiesLink = value;
                RaisePropertyChanged("CookiesLink");
            }
        }

        private async void AvailableFirebaseCookies()
        {
            IsAvailableFirebaseCookies = FirebaseCookiesEnabled;
        }

        public bool IsAvailableFirebaseCookies
        {
            get { return _isAvailableFirebaseCookies; }
            set
            {
                _isAvailableFirebaseCookies = value;
                RaisePropertyChanged(() => IsAvailableFirebaseCookies);
            }
        }



        /// <summary>
        /// Each get and set opens its own connection and disposes it. Every read of the switch
        /// colors therefore queries the database as well.
        /// </summary>
        public bool FirebaseCookiesEnabled
        {
            get
            {
                using (var conn = SQLiteService.CreateConnection())
                {
                    var dbSettingsDao = new DbSettingsDao(conn);
                    return dbSettingsDao.GetSingleton().FirebaseCookiesEnabled;
                }
            }
            set
            {
                using (var conn = SQLiteService.CreateConnection())
                {
                    var dbSettingsDao = new DbSettingsDao(conn);
                    var dbSettings = dbSettingsDao.GetSingleton();

                    dbSettings.FirebaseCookiesEnabled = value;

                    // Analytics collection is switched along with the stored flag, so the setting
                    // takes effect without a restart.
                    DependencyService.Get<IGAService>().AnalyticsCollectionEnabled(value);

                    conn.Update(dbSettings);
                }
                // Both colors are computed from FirebaseCookiesEnabled, so they are raised after
                // the row is saved.
                RaisePropertyChanged(() => SwitchForeground);
                RaisePropertyChanged(() => SwitchBackground);
            }
        }

        public Color SwitchForeground
        {
            get
            {
                // Only iOS gets custom switch colors. Other platforms keep Color.Default whatever
                // the setting.
                if (Device.RuntimePlatform != Device.iOS)
                {
                    return Color.Default;
                }

                return FirebaseCookiesEnabled
                    ? (Color) Application.Current.Resources["renvefenMainColor"]
                    : (Color) Application.Current.Resources["renvefenLightGreyTextColor"];
            }
        }

        public Color SwitchBackground
        {
            get
            {
                if (Device.RuntimePlatform != Device.iOS)
                {
                    return Color.Default;
                }

                return FirebaseCookiesEnabled
                    ? Color.FromHex(Mvx.Resolve<IConfigurationSettings>().PartnerLightColor)
                    : (Color) Application.Current.Resources["colorMediumGrey"];
            }
        }

        public string Image
        {
            get { return _image; }
        }

        /// <summary>
        /// The URL is bound as the command parameter. Any exception, such as a malformed or null
        /// URL, is swallowed, so a failed open does nothing.
        /// </summary>
        public ICommand TapCommand => new Command<string>(async (string url) =>
        {
            try
            {
                await Browser.OpenAsync(new Uri(url), BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception)
            {
            }
        });

    }
}
