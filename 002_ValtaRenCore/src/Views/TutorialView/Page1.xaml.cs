/*
 * Tutorial view that binds to itself, exposing two opposite flags read from the configuration
 * settings singleton that Mvx resolves on each access.
 */
using MvvmCross.Platform;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValtaRen.Core.Views.TutorialView
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page1 : ContentView
    {
        private static IConfigurationSettings ConfigurationSettings => Mvx.GetSingleton<IConfigurationSettings>();

        /// <summary>
        /// Partie fonctionnelle personnalisée
        /// </summary>
        public Page1()
        {
            InitializeComponent();
            // Binding to itself lets the XAML bind IsMB and IsNotMB directly.
            BindingContext = this; 
        }

        public bool IsMB => ConfigurationSettings.IsMB;
        /// <summary>
        /// Always the negation of IsMB, so the XAML can show the opposite content without a
        /// converter.
        /// </summary>
        public bool IsNotMB => !ConfigurationSettings.IsMB;
    }
}
