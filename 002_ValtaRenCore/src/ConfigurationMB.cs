/*
 * Holds partner branding and identification settings as plain settable strings, with no validation
 * or defaults, so each property is null until assigned.
 */
namespace ValtaRen.Core
{
    public class ConfigurationMB
    {
        public string PartnerName { get; set; }
        public string IdPartenaire { get; set; }
        public string IdInstitution { get; set; }
        public string PartnerMainColor { get; set; }
        public string PartnerSecondaryColor { get; set; }
        public string LoginPlaceholder { get; set; }
        public string PartnerUrlWebsite { get; set; }

        public ConfigurationMB() { }
    }
}
