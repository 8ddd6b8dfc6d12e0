using System;
using System.Globalization;
using Xamarin.Forms;

namespace ValtaRen.Core.Converters
{
    /// <summary>
    /// Classe de conversion lowercase.
    /// </summary>
    public class LowercaseConverter : IValueConverter
    {
        /// <summary>
        /// Conversion lowercase à utiliser dans les binding IHM
        /// </summary>
        /// <param name="value">la valeur à convertir</param>
        /// <param name="targetType">le type attendu</param>
        /// <param name="parameter">un param utilisateur</param>
        /// <param name="culture">la culture utilisateur</param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value throws an exception. Lowercasing uses the current culture.
            return value.ToString().ToLower();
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
            throw new InvalidOperationException("Impossible to get lowercase for this text");
        }

    }
}
