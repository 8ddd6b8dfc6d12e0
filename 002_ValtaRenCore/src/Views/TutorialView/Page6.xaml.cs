/*
 * Tutorial content view whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValtaRen.Core.Views.TutorialView
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Page6 : ContentView
	{
		public Page6 ()
		{
			// Builds the XAML-declared child controls.
			InitializeComponent ();
		}
	}
}
