// Stand-in for MvvmCross.Forms.Core (assembly MvvmCross.Forms, MvvmCross 5): Forms application and page bases.
using MvvmCross.Core.ViewModels;
using Xamarin.Forms;

namespace MvvmCross.Forms.Core
{
    public class MvxFormsApplication : Application
    {
    }

    public class MvxContentPage : ContentPage
    {
        public IMvxViewModel ViewModel
        {
            get => BindingContext as IMvxViewModel;
            set => BindingContext = value;
        }
    }
}
