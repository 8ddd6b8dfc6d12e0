namespace ValtaRen.Core.Helpers
{
    /// <summary>
    /// Screen brightness service
    /// </summary>
    public interface IScreenBrightness
    {
        /// <summary>
        /// Set the screen brightness to a value defined in parameter (attention : iOS ignores the value that we set as a parameter !!!)
        /// </summary>
        /// <param name="value">Value to set</param>
        void ChangeBrightness(float value);

        /// <summary>
        /// Set the screen brightness to automatic mode
        /// </summary>
        void BackToAuto();
    }
}
