/*
 * Contract exposing one parameterless method, AccessToSettings, that returns nothing.
 */
namespace ValtaRen.Core.Helpers
{
    public interface IApplicationSettings
    {
        void AccessToSettings();
    }
}
