namespace ValtaRen.Core.Interfaces
{
    /// <summary>
    /// Has one entry point for both platforms, and the implementation picks which store to open.
    /// </summary>
    public interface IPlatform
    {
        /// <summary>
        /// Opens the app store page on IOs and the market page on Android to allow the user to update his app
        /// </summary>
        void OpenAppOrStore(string packageName);
    }
}
