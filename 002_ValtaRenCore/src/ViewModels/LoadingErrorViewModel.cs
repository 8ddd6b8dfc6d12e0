/*
 * Supplies an error screen with three things: the message given at construction, a fixed
 * background image, and an accent colour. The colour is taken from application resources and
 * depends on the IsMB configuration flag.
 */
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;
using Xamarin.Forms;

namespace ValtaRen.Core.ViewModels
{
    public class LoadingErrorViewModel : BaseViewModel
    {
        public string ErrorMessage { get; set; }
        string _image = "login_background.png";

        public LoadingErrorViewModel(string errorMessage)
        {

            ErrorMessage = errorMessage;
        }

        public string Image { get { return _image; } }

        public static IConfigurationSettings ConfigurationSettings
        {
            get { return Mvx.GetSingleton<IConfigurationSettings>(); }
        }

        public Color ElementsColor
        {
            // Evaluated on every read, so it follows the current configuration singleton and
            // resource dictionary, not a value captured at construction.
            get { return ConfigurationSettings.IsMB ? (Color)Application.Current.Resources["partnerSecondaryColor"] : (Color)Application.Current.Resources["colorDarkGrey"]; }
        }
    }
}
