using System;
using System.Globalization;
using Xamarin.Forms;

namespace ValtaRen.Core.Converters
{
    /// <summary>
    /// Chooses between the enabled and the disabled button style from a bool.
    /// </summary>
    public class ButtonStyleConverter : IValueConverter
    {
        /// <summary>
        /// Conversion d'un bool en style de bouton (actif ou désactivé)
        /// </summary>
        /// <param name="value">la valeur en bool</param>
        /// <param name="targetType">le type attendu</param>
        /// <param name="parameter">un param utilisateur</param>
        /// <param name="culture">la culture utilisateur</param>
        /// <returns>le style du bouton</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
        
            // A null or non-bool value throws an exception here.
            bool apply = (bool)value;
            if (apply)
            {
                // The style must exist in the application resources, otherwise the lookup throws.
                return (Style)Application.Current.Resources["RenvefenButton"];
            } else
            {
                return (Style)Application.Current.Resources["RenvefenButtonDisabled"];
            }
        }

        /// <summary>
        /// Conversion inverse
        /// </summary>
        /// <param name="value">la valeur à convertir</param>
        /// <param name="targetType">le type attendu</param>
        /// <param name="parameter">un param utilisateur</param>
        /// <param name="culture">la culture utilisateur</param>
        /// <returns>rien, génère une exception</returns>
        /// <exception cref="NotImplementedException">jamais appellé</exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
