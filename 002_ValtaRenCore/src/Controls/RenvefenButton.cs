using Xamarin.Forms;

namespace ValtaRen.Core.Controls
{
    /// <summary>
    /// Classe de bouton permettant de gérer un bouton activé
    /// </summary>
    public class RenvefenButton : Button
    {
		/// <summary>
		/// Déclaration de la propriété d'activation du bouton
		/// </summary>
		public static readonly BindableProperty IsActivatedProperty = BindableProperty.Create("IsActivated", typeof(bool), typeof(RenvefenButton),
			               default(bool), BindingMode.OneWay, null, OnChanged);

		/// <summary>
		/// Reacts to each change of IsActivated. The Color resources must exist in the application
		/// resources.
		/// </summary>
		private static void OnChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var o = bindable as RenvefenButton; 
            if ((bool)newValue)
            {
                o.TextColor = (Color)Application.Current.Resources["renvefenMainColor"];
                // A disabled button is drawn dimmed at 0.54 opacity, while an enabled one stays
                // fully opaque.
                o.Opacity = 1;
            }
            else
            {
                o.TextColor = (Color)Application.Current.Resources["renvefenGreyTextColor"];
                o.Opacity = 0.54;
            }
        }

    }
}
