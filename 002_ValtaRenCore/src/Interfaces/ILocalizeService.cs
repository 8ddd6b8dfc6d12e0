/*
 * Contract with one method that returns a CultureInfo for the current culture.
 */
using System.Globalization;

namespace ValtaRen.Core.Interfaces
{
    public interface ILocalizeService
    {
        CultureInfo GetCurrentCultureInfo();
    }
}
