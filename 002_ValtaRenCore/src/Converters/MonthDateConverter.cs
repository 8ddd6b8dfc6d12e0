using System;
using System.Globalization;
using ValtaRen.Core.Resources;
using Xamarin.Forms;

namespace ValtaRen.Core.Converters
{
    /// <summary>
    /// Conversion standard pour récupérer le mois au format abrégé
    /// </summary>
    public class MonthDateConverter : IValueConverter
    {
        /// <summary>
        /// Conversion d'un numéro de mois en son AbbreviatedMonthName (ex: janv,fev, etc...)
        /// </summary>
        /// <param name="value">le numéro du mois</param>
        /// <param name="targetType">le type attendu</param>
        /// <param name="parameter">un param utilisateur</param>
        /// <param name="culture">la culture utilisateur</param>
        /// <returns>Un string, le mois au bon format culture</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is a month number from 1 to 13, with 13 for calendars that have thirteen
            // months. Any other number throws. A value that is not an int gives null.
            if (value is int) {
                var tvalue = (int) value;
                // AppResources.Culture decides the language, not the culture parameter.
                return $"{AppResources.Culture.DateTimeFormat.GetAbbreviatedMonthName(tvalue)}";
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
