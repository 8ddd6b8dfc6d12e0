/*
 * Supplies the Android app's fixed settings to the shared core through IConfigurationSettings,
 * which Setup registers as a singleton. The simulation web service and the geo API both point at
 * ServerUrl. Every other value is a constant.
 */
using System;
using ValtaRen.Core;

namespace ValtaRen.Droid.Renvefen
{
    /// <summary>
    /// The Renvefen app's settings. The back end (and the geo API beside it) is at VALTAREN_SERVER_URL.
    /// </summary>
    public class ConfigurationSettings : IConfigurationSettings
    {
        static string ServerUrl => (Environment.GetEnvironmentVariable("VALTAREN_SERVER_URL") ?? "http://127.0.0.1:5080/").TrimEnd('/');

        public string DatabaseKeySeed => "Renvefen-8f3a61c2-database";
        public bool AcceptInvalidCertificates => false;
        public int HttpTimeOutDuration => 30000;
        public string WebServiceAPIKey => "renvefen-local-7f3c9a21e5b84d06";
        public string WebServiceSimulationURL => ServerUrl;
        public string WebServiceLegalNoticeUrl => "https://renvefen.example/mentions-legales";
        public string GeoApiURL => ServerUrl;
        public string GATrackingId => "UA-00000000-1";
        public string GoogleMapAPIKey => "renvefen-maps-key";

        public bool IsMB => false;

        public string PartnerBackgroundImage => "background.png";
        public string ShareGuaranteesImage => "share_guarantees.png";
        public string LogoBig => "main_logo.png";
        public string LogoSquare => "logo_square.png";
        public string LogoAppStore => "logo_appstore.png";
        public string LogoGooglePlay => "logo_googleplay.png";
        public string TutorialBackground => "tutorial_background.png";
        public string LoginBackground => "login_background.png";
        public string PartnerLightColor => "#F5C6CB";
        public string ColoredCircle => "ic_circle_red.png";

        /// <summary>
        /// Created once with this settings object and returned unchanged on every read.
        /// </summary>
        public ConfigurationMB ConfigurationMB { get; } = new ConfigurationMB();
    }
}
