/*
 * Picker with a bindable AlignRight flag, false by default; this class only stores the value and
 * never reads it itself.
 */
using Xamarin.Forms;

namespace ValtaRen.Core.Controls
{
    public class RenvefenPicker : Picker
    {
        public static readonly BindableProperty AlignRightProperty =
            BindableProperty.Create(nameof(AlignRight), typeof(bool), typeof(RenvefenPicker), false);

        public bool AlignRight
        {
            get => (bool)GetValue(AlignRightProperty);
            set => SetValue(AlignRightProperty, value);
        }
    }
}
