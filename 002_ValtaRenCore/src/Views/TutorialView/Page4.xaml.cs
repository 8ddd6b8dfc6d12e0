/*
 * Tutorial content view whose constructor only loads its compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValtaRen.Core.Views.TutorialView
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page4 : ContentView
    {
        public Page4()
        {
            // Without this call the XAML-defined children are never created.
            InitializeComponent();
        }
    }
}
