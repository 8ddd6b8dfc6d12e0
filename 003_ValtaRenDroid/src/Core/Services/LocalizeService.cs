using System.Globalization;
using ValtaRen.Core.Interfaces;

namespace ValtaRen.Droid.Core.Services
{
    public class LocalizeService : ILocalizeService
    {
        /// <summary>
        /// The phone's language, or French when the system names none.
        /// </summary>
        public CultureInfo GetCurrentCultureInfo()
        {
            CultureInfo culture = CultureInfo.CurrentUICulture;
            return culture.Name == "" ? new CultureInfo("fr-FR") : culture;
        }
    }
}
