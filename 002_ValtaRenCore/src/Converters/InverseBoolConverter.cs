using System;
using System.Globalization;
using Xamarin.Forms;

namespace ValtaRen.Core.Converters
{
    /// <summary>
    /// Classe de conversion utilisée pour des tests bool
    /// </summary>
    public class InverseBoolConverter : IValueConverter
    {
        /// <summary>
        /// Conversion inverse du bool
        /// </summary>
        /// <param name="value">la valeur à convertir</param>
        /// <param name="targetType">le type attendu</param>
        /// <param name="parameter">un param utilisateur</param>
        /// <param name="culture">la culture utilisateur</param>
        /// <returns>TRUE si la valeur est FALSE, FALSE si elle est TRUE</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a bool, otherwise the cast throws. Both directions just negate the
            // value.
            return !(bool)value;
        }

        /// <summary>
        /// The inverse is the same negation, so two-way bindings work.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }
    }
}
