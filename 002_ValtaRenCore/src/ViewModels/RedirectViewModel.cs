/*
 * Supplies the branding for the redirect screen: the logos, the background image and the partner's
 * main colour. These come from the IConfigurationSettings singleton or from Partner. When the
 * configuration's IsMB flag is set, the constructor builds a Partner from the MB configuration and
 * ignores the partner passed in; otherwise it uses the partner passed in.
 */
using System;
using ValtaRen.Core.Model;
using MvvmCross.Platform;
using Xamarin.Forms;

namespace ValtaRen.Core.ViewModels
{
    public class RedirectViewModel: BaseViewModel
    {        
        public static IConfigurationSettings ConfigurationSettings => Mvx.GetSingleton<IConfigurationSettings>();
        public bool IsNotMB => !ConfigurationSettings.IsMB;
        /// <summary>
        /// Unlike the expression-bodied logo properties, the background is read only once, when the
        /// instance is created.
        /// </summary>
        public string Image { get; } = ConfigurationSettings.LoginBackground;
        public string LogoSquare => ConfigurationSettings.LogoSquare;
        public string LogoAppStore => ConfigurationSettings.LogoAppStore;
        public string LogoGooglePlay => ConfigurationSettings.LogoGooglePlay;

        public Xamarin.Forms.Color PartnerMainColor
        {
            get
            {
                // Falls back to the application's resource colour when there is no partner or no
                // colour. A value without a leading # gets one, so FF0000 becomes #FF0000 before
                // Color.FromHex parses it.
                if(string.IsNullOrEmpty(this.Partner?.MainColor)) return (Xamarin.Forms.Color)Xamarin.Forms.Application.Current.Resources["renvefenMainColor"];

                string color = this.Partner.MainColor;
                if (!this.Partner.MainColor.StartsWith("#", StringComparison.CurrentCulture))
                {
                    color = "#" + color;
                }
                return Xamarin.Forms.Color.FromHex(color);
            }
        }

        public string UrlPartnerLogo
        {
            get
            {
                if(ConfigurationSettings.IsMB)
                { 
                    return ConfigurationSettings.LogoBig;
                }
                return (this.Partner != null) ? this.Partner.UrlLogoLight : null;
            }
        }

        public new Partner Partner
        {
            get
            {
                return base.Partner;
            }
            set
            {
                // Change notifications, including those for the derived logo and colour, fire only
                // when a different partner is assigned.
                if (base.Partner != value)
                {
                    base.Partner = value;
                    RaisePropertyChanged(() => Partner);
                    RaisePropertyChanged(() => UrlPartnerLogo);
                    RaisePropertyChanged(() => PartnerMainColor);
                }
            }
        }

        public RedirectViewModel(Partner selectedPartner, bool isDisconnectActionFromUser = false)
        {
            if (ConfigurationSettings.IsMB)
            {
                Partner = new Partner();
                // A missing id or name from the configuration becomes an empty string.
                Partner.IdInstitution = ConfigurationSettings.ConfigurationMB.IdInstitution??"";
                Partner.IdPartner = ConfigurationSettings.ConfigurationMB.IdPartenaire ?? "";
                Partner.Name = ConfigurationSettings.ConfigurationMB.PartnerName ?? "";
            }
            else
            {
                Partner = selectedPartner;
            }
        }

    }
}
