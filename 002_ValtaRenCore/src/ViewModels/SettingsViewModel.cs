/*
 * Exposes the fingerprint settings screen state: on construction it asks Plugin.Fingerprint
 * whether fingerprint authentication is available, and it keeps the user's on/off choice in the
 * SQLite settings singleton row. Availability drives the label colour and the incompatibility
 * message. When fingerprint is unavailable, the setter also forces the stored choice off. The
 * switch colours are recomputed from the stored flag on every read, using iOS-only resources;
 * other platforms get Color.Default.
 */
using ValtaRen.Core.ViewModels;
using MvvmCross.Platform;
using System;
namespace ValtaRen.Core.ViewModels
{
    public class SettingsViewModel : BaseViewModel
    {
        /// <summary>
        /// Starts false, so the screen shows the unavailable state until the asynchronous check
        /// finishes.
        /// </summary>
        private bool _isAvailableFingerprint;

        private string _image = "background.png";

        public SettingsViewModel()
        {
            AvailableFingerprint();
        }

        /// <summary>
        /// Has no backing field and raises no change of its own; the IsAvailableFingerprint setter
        /// raises it.
        /// </summary>
        public bool ShowIncompatibleMessage
        {
            get
            {
                return !IsAvailableFingerprint;
            }
        }

        /// <summary>
        /// Black matches the available state; the IsAvailableFingerprint setter switches it to
        /// LightGray when fingerprint is unavailable.
        /// </summary>
        private Xamarin.Forms.Color _colorLabelFingerprint = Xamarin.Forms.Color.Black;

        public Xamarin.Forms.Color ColorLabelFingerprint
        {
            get
            {
                return _colorLabelFingerprint;
            }

            set
            {
                _colorLabelFingerprint = value;
                RaisePropertyChanged("ColorLabelFingerprint");
            }
        }

        /// <summary>
        /// Fire-and-forget from the constructor: the result may land after construction, so bindings
        /// first see false and ShowIncompatibleMessage as true until the check completes and raises
        /// their change. The false argument leaves alternative authentication disallowed in the
        /// availability check.
        /// </summary>
        private async void AvailableFingerprint()
        {
            IsAvailableFingerprint = await Plugin.Fingerprint.CrossFingerprint.Current.IsAvailableAsync(false);
        }

        public bool IsAvailableFingerprint
        {
            get
            {
                return _isAvailableFingerprint;
            }
            set
            {
                _isAvailableFingerprint = value;
                // When unavailable, the stored choice is also written as false through
                // FingerprintEnabled, which updates the database and re-raises the switch
                // properties.
                if (!value)
                {
                    ColorLabelFingerprint = Xamarin.Forms.Color.LightGray;
                    FingerprintEnabled = false;
                }
                else
                {
                    ColorLabelFingerprint = Xamarin.Forms.Color.Black;
                }

                // ShowIncompatibleMessage is derived from this value, so its change is raised too.
                RaisePropertyChanged(() => IsAvailableFingerprint);
                RaisePropertyChanged(() => ShowIncompatibleMessage);
                RaisePropertyChanged(() => ColorLabelFingerprint);
            }
        }

        /// <summary>
        /// Not cached: each get opens a new connection and reads the singleton row, so every
        /// binding read goes to the database.
        /// </summary>
        public bool FingerprintEnabled
        {
            get
            {
                using (var conn = SQLiteService.CreateConnection())
                {
                    var daoSettings = new Database.DbSettingsDao(conn);
                    var dbSettings = daoSettings.GetSingleton();
                    return dbSettings.FingerprintEnabled;
                }
            }

            set
            {
                using (var conn = SQLiteService.CreateConnection())
                {
                    var daoSettings = new Database.DbSettingsDao(conn);
                    var dbSettings = daoSettings.GetSingleton();
                    dbSettings.FingerprintEnabled = value;
                    // The whole singleton row is written back with only this flag changed.
                    conn.Update(dbSettings);
                }

                // The switch and its colours are computed from the stored flag, so they must be
                // re-raised after each write or the switch keeps its old state and colours.
                RaisePropertyChanged(() => FingerprintEnabled);
                RaisePropertyChanged(() => SwitchForeground);
                RaisePropertyChanged(() => SwitchBackground);
            }
        }

        /// <summary>
        /// Only iOS gets custom colours, taken from Application resources, so both resource keys
        /// must exist there.
        /// </summary>
        public Xamarin.Forms.Color SwitchForeground
        {
            get
            {
                if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS)
                {
                    return FingerprintEnabled ? (Xamarin.Forms.Color)Xamarin.Forms.Application.Current.Resources["renvefenMainColor"] : (Xamarin.Forms.Color)Xamarin.Forms.Application.Current.Resources["renvefenLightGreyTextColor"];
                }

                return Xamarin.Forms.Color.Default;
            }
        }

        public Xamarin.Forms.Color SwitchBackground
        {
            get
            {
                if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS)
                {
                    // The enabled colour comes from the partner hex string in the resolved
                    // IConfigurationSettings; the disabled colour comes from the shared resources.
                    return FingerprintEnabled ? Xamarin.Forms.Color.FromHex(Mvx.Resolve<IConfigurationSettings>().PartnerLightColor) : (Xamarin.Forms.Color)Xamarin.Forms.Application.Current.Resources["colorMediumGrey"];
                }

                return Xamarin.Forms.Color.Default;
            }
        }

        /// <summary>
        /// Fixed background image name; the class never changes it.
        /// </summary>
        public string Image
        {
            get
            {
                return _image;
            }
        }
    }
}
