/*
 * XAML markup extension that looks up the localized string for Text in AppResources; a static
 * helper does the same from code.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MvvmCross.Platform;
using ValtaRen.Core.Interfaces;

namespace ValtaRen.Core.Resources
{
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        private readonly CultureInfo _cultureInfo;

        //Utilisation : <Label Text="{Locale:Translate NomDeLaClé}"/>
        public TranslateExtension()
        {
            // The culture is read once here, so ILocalizeService must be registered before XAML
            // loads. Later culture changes are not picked up by this instance.
            _cultureInfo = Mvx.Resolve<ILocalizeService>().GetCurrentCultureInfo();
        }

        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Text == null)
            {
                return null;
            }

            //String key form the Resources.Ressx
            return AppResources.ResourceManager.GetString(Text, _cultureInfo);
        }

        /// <summary>
        /// No culture is passed, so ResourceManager falls back to the current UI culture.
        /// </summary>
        public static String Translate(string key)
        {
            return AppResources.ResourceManager.GetString(key);
        }
    }
}
