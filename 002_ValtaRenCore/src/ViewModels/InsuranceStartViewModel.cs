/*
 * Supplies the colours, background image and switch state that the terms-acceptance start page
 * binds to. Colours come from application resources and flags come from the configuration
 * singleton. IsChecked is the one piece of state that the circle and switch colours are computed
 * from, so its setter re-announces all of them and the bound view recolours. The page sets
 * ButtonOpacity when the switch is toggled.
 */
using Plugin.Media;
using System.Windows.Input;
using Acr.UserDialogs;
using ValtaRen.Core.Analytics;
using ValtaRen.Core.Helpers;
using ValtaRen.Core.Interfaces;
using MvvmCross.Platform;
using ValtaRen.Core.Services;
using Xamarin.Forms;
using System;
using MvvmCross.Core.ViewModels;
using ValtaRen.Core.Model;
using ValtaRen.Core.Resources;

namespace ValtaRen.Core.ViewModels
{
    public class InsuranceStartViewModel : BaseViewModel
    {
        /// <summary>
        /// Resolved through Mvx.Resolve at each read, unlike ConfigurationSettings below, which
        /// asks for the singleton of the same interface.
        /// </summary>
        private IConfigurationSettings ConfigStaging => Mvx.Resolve<IConfigurationSettings>();
        public static IConfigurationSettings ConfigurationSettings => Mvx.GetSingleton<IConfigurationSettings>();

        bool _isChecked = false;
        /// <summary>
        /// Read once when the view model is built, and Image raises no change notification, so a
        /// later change to LoginBackground is not shown.
        /// </summary>
        string _image = ConfigurationSettings.LoginBackground;
        int _buttonOpacity = 0;

        public InsuranceStartViewModel()
        {
        }

        public Color ElementsColor
        {
            get { return ConfigurationSettings.IsMB ? (Color) Application.Current.Resources["partnerSecondaryColor"] : (Color)Application.Current.Resources["colorDarkGrey"]; }
        }

        public Color SwitchForeground
        {
            // Only on iOS does the colour follow IsChecked; on other platforms Color.Default
            // leaves the platform's own switch styling.
            get { return Device.RuntimePlatform == Device.iOS ? IsChecked ? (Color)Application.Current.Resources["renvefenMainColor"] : (Color)Application.Current.Resources["renvefenLightGreyTextColor"] : Color.Default; }
        }


        public Color SwitchBackground
        {
            // When checked, the colour is parsed from the configured partner hex string; when
            // unchecked, colorMediumGrey is round-tripped through hex.
            get { return Device.RuntimePlatform == Device.iOS ? IsChecked ? Xamarin.Forms.Color.FromHex(Mvx.Resolve<IConfigurationSettings>().PartnerLightColor) : Color.FromHex(((Color)Application.Current.Resources["colorMediumGrey"]).ToHex()) : Color.Default; }
        }

        public Color ElementsColorRenvefenMainColor
        {
            get { return ConfigurationSettings.IsMB ? (Color)Application.Current.Resources["partnerSecondaryColor"] : (Color)Application.Current.Resources["renvefenMainColor"]; }
        }

        public bool IsMB
        {
            get { return ConfigurationSettings.IsMB; }
        }

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                // The computed colour properties have no backing fields, so these notifications
                // are the only way bindings re-read them after a toggle.
                RaisePropertyChanged("IsChecked");
                RaisePropertyChanged("OnCircleBackground");
                RaisePropertyChanged("SwitchForeground");
                RaisePropertyChanged("SwitchBackground");
            }
        }
        public int ButtonOpacity
        {
            get { return _buttonOpacity; }
            set { _buttonOpacity = value; RaisePropertyChanged("ButtonOpacity"); }
        }

        public string Image { get { return _image; } }

        public ICommand ShowTermOfUseCommand
        {
            get
            {
                // A new Command is built each time the getter is read.
                return new Command(() =>
                {
                    try
                    {
                        // Any exception from building the Uri or opening it is discarded, so the
                        // page stays as it is.
                        Device.OpenUri(new Uri(ConfigStaging.WebServiceLegalNoticeUrl));
                    }
                    catch(Exception)
                    {
                    }
                });
            }
        }

        public Color OnCircleBackground
        {
            get { return IsChecked ? (Color)Application.Current.Resources["renvefenMainColorLight"] : (Color)Application.Current.Resources["renvefenLightGreyTextColor"]; }
        }
    }
}
