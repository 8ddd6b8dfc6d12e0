/*
 * Code-behind for a content view whose layout is defined in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValtaRen.Core.Views.TutorialView
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Page2 : ContentView
	{
		public Page2 ()
		{
			// Builds the XAML-declared child elements, which don't exist before this call.
			InitializeComponent ();
		}
	}
}
