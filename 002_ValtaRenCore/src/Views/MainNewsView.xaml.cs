/*
 * Shows a news page whose content comes from a MainNewsViewModel. The constructor that takes the
 * main view model binds the page to that view model, and each appearance records a page view and
 * reloads the data. The parameterless constructor builds only the XAML and leaves ViewModel unset.
 */
using ValtaRen.Core.Analytics;
using ValtaRen.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValtaRen.Core.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MainNewsView : BaseContentPage
	{
		private MainNewsViewModel _viewModel;
		public MainNewsViewModel ViewModel { get => _viewModel; set => _viewModel = value; }

		public MainNewsView()
		{

			InitializeComponent();
		}

		public MainNewsView(MainViewModel mainViewModel) : this()
		{
			ViewModel = new MainNewsViewModel(mainViewModel);
			BindingContext = ViewModel;
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			DependencyService.Get<IGAService>().Track_App_Page("ActualitePartenaire");
			ViewModel.LoadData();
		}
	}
}
