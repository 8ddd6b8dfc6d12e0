/*
 * Changes the brightness of the window it was built with, through that window's layout attributes;
 * BackToAuto removes the override.
 */
using Android.Views;
using ValtaRen.Core.Helpers;

namespace ValtaRen.Droid.Core.Helpers
{
    /// <summary>
    /// Sets the brightness of one activity's window, not the system setting.
    /// </summary>
    public class ScreenBrightness : IScreenBrightness
    {
        readonly Window window;

        public ScreenBrightness(Window window)
        {
            this.window = window;
        }

        public void ChangeBrightness(float value)
        {
            // Read, changed and assigned back, because Android applies a change only when
            // Window.Attributes is assigned.
            WindowManagerLayoutParams attributes = window.Attributes;
            attributes.ScreenBrightness = value;
            window.Attributes = attributes;
        }

        public void BackToAuto()
        {
            // BrightnessOverrideNone (-1) lets the window follow the system brightness again.
            ChangeBrightness(WindowManagerLayoutParams.BrightnessOverrideNone);
        }
    }
}
