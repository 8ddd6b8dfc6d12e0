/*
 * Code-behind for a tutorial content view whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValtaRen.Core.Views.TutorialView
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page8 : ContentView
    {
        public Page8()
        {
            // Creates the controls declared in the paired XAML; they don't exist before this call.
            InitializeComponent();
        }
    }
}
