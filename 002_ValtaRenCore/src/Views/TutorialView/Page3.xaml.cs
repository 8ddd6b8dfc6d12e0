/*
 * Tutorial page view whose layout comes from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValtaRen.Core.Views.TutorialView
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page3 : ContentView
    {
        public Page3()
        {
            // Builds the controls declared in the XAML.
            InitializeComponent();
        }
    }
}
