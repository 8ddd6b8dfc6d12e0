using System;
using System.Globalization;
using Xamarin.Forms;

namespace ValtaRen.Core.Converters
{
    /// <summary>
    /// Classe utilitaire de conversion String -> Bool spécialisée dans le cas " pas null ou vide"
    /// </summary>
    public class NotNullOrEmptyConverter : IValueConverter
    {
        /// <summary>
        /// Conversion pour les bindings IHM
        /// </summary>
        /// <param name="value">la valeur à convertir</param>
        /// <param name="targetType">le type attendu</param>
        /// <param name="parameter">un param utilisateur</param>
        /// <param name="culture">la culture utilisateur</param>
        /// <returns>TRUE si la valeur n'est ni null ni vide</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Uses the text of the value, so any object whose ToString is non-empty counts as
            // true. Null counts as false.
            return !string.IsNullOrEmpty(value?.ToString());
        }

        /// <summary>
        /// Conversion inverse
        /// </summary>
        /// <param name="value">la valeur à convertir</param>
        /// <param name="targetType">le type attendu</param>
        /// <param name="parameter">un param utilisateur</param>
        /// <param name="culture">la culture utilisateur</param>
        /// <returns>rien, génère une exception</returns>
        /// <exception cref="InvalidOperationException">jamais appellé</exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Going from a bool back to a string has no meaning, so the reverse conversion throws.
            throw new InvalidOperationException("Impossible to convert bool to string");
        }

    }
}
