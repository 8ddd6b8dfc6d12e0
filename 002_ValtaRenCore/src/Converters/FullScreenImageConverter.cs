using System;
using System.Globalization;
using System.IO;
using Xamarin.Forms;

namespace ValtaRen.Core.Converters
{
    /// <summary>
    /// Classe de conversion du nom d'image plein écran selon la taille de l'écran
    /// </summary>
    public class FullScreenImageConverter : IValueConverter
    {
        /// <summary>
        /// Conversion ajoutant au nom de l'image le suffixe correspondant à la taille de l'écran iOS
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            
            // A null value stays null. On platforms other than iOS, the text is returned
            // unchanged.
            var s = value?.ToString();
            if (Device.RuntimePlatform == Device.iOS)
            {
                try
                {
                    // Each test works from the widest screens down to the narrowest. The first
                    // threshold that fits picks the suffix.
                    var width = App.ScreenWidth;
                    var height = App.ScreenHeight;
                    var ext = Path.GetExtension(s);
                    s = Path.GetFileNameWithoutExtension(s);

                    // For example, with 375 and 812, the name "bg" becomes "bg-812h@3x".
                    if (width >= 414 && height >= 896)
                        s += "-1242h@3x" + ext;
                    else if (width >= 414)
                        s += "-736h@3x" + ext;
                    else if (width >= 375 && height >= 812)
                        s += "-812h@3x" + ext;
                    else if (width >= 375)
                        s += "-667h@2x" + ext;
                    else if (width >= 320 && height >= 568)
                        s += "-568h@2x" + ext;
                    else if (width >= 320)
                        s += "@2x" + ext;
                    else
                        s += ext;

                }
                catch (Exception e)
                {
                    // If anything fails, the name built so far is returned as it stands.
                    string s1 = e.Message;
                }


            }
            return s;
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
