/*
 * Code-behind for a XAML-defined content view, whose constructor only loads the compiled markup.
 */
using ValtaRen.Core.Resources;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValtaRen.Core.Views.TutorialView
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page7 : ContentView
    {
        public Page7 ()
        {
            // Creates the XAML-declared controls; named elements stay unset until this runs.
            InitializeComponent ();
        }
    }
}
