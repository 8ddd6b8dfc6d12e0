/*
 * Gives the procedures page its logo and partner. The logo comes from configuration when IsMB is
 * set, and otherwise from the partner's square logo URL.
 */
using ValtaRen.Core.Model;
using MvvmCross.Platform;
using Xamarin.Forms;

namespace ValtaRen.Core.ViewModels
{
    public class MainProceduresViewModel : BaseViewModel
    {
        /// <summary>
        /// The singleton is fetched on every access, so Logo always reads the current registration.
        /// </summary>
        public static IConfigurationSettings ConfigurationSettings => Mvx.GetSingleton<IConfigurationSettings>();

        private Partner _partner;
        private MainViewModel _mainViewModel;

        public MainProceduresViewModel(MainViewModel mainViewModel)
        {
            MainViewModel = mainViewModel;
            // The backing field is assigned directly, so no change event for Partner is raised
            // during construction.
            _partner = mainViewModel.Partner;
        }

        public MainViewModel MainViewModel
        {
            get => _mainViewModel;
            set
            {
                _mainViewModel = value;
                RaisePropertyChanged(nameof(MainViewModel));
            }
        }

        public string Logo
        {
            get
            {
                if (ConfigurationSettings.IsMB)
                {
                    return ConfigurationSettings.LogoBig;
                }
                else
                {
                    // When IsMB is false, this needs a non-null Partner, or the read throws.
                    return Partner.UrlLogoSquare;
                }
            }
        }

        public Partner Partner
        {
            get => _partner;
            set
            {
                _partner = value;
                RaisePropertyChanged(nameof(Partner));
            }
        }
    }
}
