/*
 * Tutorial page view that binds its XAML to itself, exposing IsMB, read from the registered
 * configuration settings singleton.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MvvmCross.Platform;

namespace ValtaRen.Core.Views.TutorialView
{
    [XamlCompilationAttribute(XamlCompilationOptions.Compile)]
    public partial class Page5 : ContentView
    {
        private static IConfigurationSettings ConfigurationSettings => Mvx.GetSingleton<IConfigurationSettings>();

        public Page5()
        {
            InitializeComponent();
            // Self-binding lets the markup bind to IsMB directly, without a separate view model.
            this.BindingContext = this;
        }

        public bool IsMB => ConfigurationSettings.IsMB;
    }
}
