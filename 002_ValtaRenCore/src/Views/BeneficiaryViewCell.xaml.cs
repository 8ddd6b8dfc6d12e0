/*
 * Code-behind for a list cell whose layout is loaded by the compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValtaRen.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BeneficiaryViewCell : ViewCell
    {
        public BeneficiaryViewCell()
        {
            InitializeComponent();
        }
    }
}
