/*
 * Read-only configuration read at run time. It covers the database key seed, certificate
 * acceptance and the HTTP timeout, web service keys and URLs, and analytics and map keys. It also
 * covers branding images and colours, an IsMB flag and a ConfigurationMB object. Every member is a
 * getter, so callers cannot change settings through this contract.
 */
namespace ValtaRen.Core
{
    public interface IConfigurationSettings
    {
        string DatabaseKeySeed { get; }
        bool AcceptInvalidCertificates { get; }
        int HttpTimeOutDuration { get; }
        string WebServiceAPIKey { get; }
        string WebServiceSimulationURL { get; }
        string WebServiceLegalNoticeUrl { get; }
        string GeoApiURL { get; }
        string GATrackingId { get; }
        string GoogleMapAPIKey { get; }

        bool IsMB { get; }
        string PartnerBackgroundImage { get; }
        string ShareGuaranteesImage { get; }
        string LogoBig { get; }
        string LogoSquare { get; }
        string LogoAppStore { get; }
        string LogoGooglePlay { get; }
        string TutorialBackground { get; }
        string LoginBackground { get; }
        string PartnerLightColor { get; }
        string ColoredCircle { get; }

        ConfigurationMB ConfigurationMB { get; }
    }
}
