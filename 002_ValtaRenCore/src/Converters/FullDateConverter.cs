using System;
using System.Globalization;
using ValtaRen.Core.Resources;
using Xamarin.Forms;

namespace ValtaRen.Core.Converters
{
    /// <summary>
    /// Conversion standard pour récupérer le mois au format complet avec l'année
    /// </summary>
    public class FullDateConverter : IValueConverter
    {
        /// <summary>
        /// Conversion d'un DateTime en nom de mois complet suivi de l'année, en majuscules
        /// </summary>
        /// <param name="value">la valeur DateTime</param>
        /// <param name="targetType">le type attendu</param>
        /// <param name="parameter">un param utilisateur</param>
        /// <param name="culture">la culture utilisateur</param>
        /// <returns>Un string, le mois et l'année au bon format culture</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any value that is not a DateTime, null included, gives null.
            if (value is DateTime) {
                var tvalue = (DateTime) value;
                // The month name uses AppResources.Culture, not the culture parameter. For
                // example, March 2024 in an English culture gives "MARCH 2024". The uppercase
                // conversion uses the current culture.
                return $"{AppResources.Culture.DateTimeFormat.GetMonthName(tvalue.Month)} {tvalue.Year}".ToUpper();
            }
			
            return null;	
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
            throw new NotImplementedException("Meaningless");
        }
    }
}
