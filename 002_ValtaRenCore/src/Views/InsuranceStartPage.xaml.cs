/*
 * Hosts the page where the user must accept the terms before continuing, bound to a fresh
 * InsuranceStartViewModel. Each time it appears, it resets the switch, registers its
 * MessagingCenter handlers and logs a page view. The continue tap sends one of two messages to
 * this page itself. Their handlers either replace this page with a login page built from the MB
 * partner configuration or push the insurance list above it. The list can later send
 * CloseStartPage to close this page. Toggling the switch sets the continue label's opacity and
 * IsChecked.
 */
using System;
using ValtaRen.Core.Analytics;
using ValtaRen.Core.Interfaces;
using ValtaRen.Core.Model;
using ValtaRen.Core.ViewModels;
using MvvmCross.Platform;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValtaRen.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InsuranceStartPage : ContentPage
    {
        /// <summary>
        /// Static and resolved once, when the class is first used, so all instances share it.
        /// </summary>
        public static INavigationService NavigationService = Mvx.Resolve<INavigationService>();

        public static IConfigurationSettings ConfigurationSettings
        {
            get { return Mvx.GetSingleton<IConfigurationSettings>(); }
        }

        public InsuranceStartViewModel ViewModel { get; set; }

        public InsuranceStartPage()
        {
            InitializeComponent();
            ViewModel = new InsuranceStartViewModel();
            BindingContext = ViewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Resetting on each appearance means that returning from the login or list page
            // requires accepting the terms again. The setter also recolours the switch.
            ViewModel.IsChecked = false;
            // "CloseStartPage" stays subscribed while the list is on top, so it is renewed here
            // and removed once it has closed this page; the two GOTO messages are removed in
            // OnDisappearing.
            MessagingCenter.Unsubscribe<InsuranceListPage>(this, "CloseStartPage");
            MessagingCenter.Subscribe<InsuranceListPage>(this, "CloseStartPage", (sender) =>
            {
                MessagingCenter.Unsubscribe<InsuranceListPage>(this, "CloseStartPage");
                NavigationService.ClosePage(Navigation, this);
            });
            // Only messages sent by an InsuranceStartPage reach this handler; NextPageClick sends
            // them with this page as sender.
            MessagingCenter.Subscribe<InsuranceStartPage>(this, "GOTO_LOGIN_PAGE", (sender) =>
            {

                // Each Partner field is copied from ConfigurationMB.
                var LoginPage = new LoginPage(new Partner()
                {
                    IdPartner = ConfigurationSettings.ConfigurationMB.IdPartenaire,
                    IdentifierType = ConfigurationSettings.ConfigurationMB.LoginPlaceholder,
                    IdInstitution = ConfigurationSettings.ConfigurationMB.IdInstitution,
                    MainColor = ConfigurationSettings.ConfigurationMB.PartnerMainColor,
                    Name = ConfigurationSettings.ConfigurationMB.PartnerName,
                    UrlWebsite = ConfigurationSettings.ConfigurationMB.PartnerUrlWebsite
                }, false);
                NavigationService.ShowPageOnSameLevel(Navigation, this, LoginPage);
            });
            MessagingCenter.Subscribe<InsuranceStartPage>(this, "GOTO_INSURANCELIST_PAGE", (sender) =>
            {
                var InsuranceListPage = new InsuranceListPage(true);
                NavigationService.ShowPageAbove(Navigation, InsuranceListPage);
            });

            // A page view is logged on every appearance, not only the first.
            DependencyService.Get<IGAService>().Track_App_Page("ChoixMutuelleCGU");

        }

        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<MenuSelectionPopup>(this, "CloseStartPage");
            MessagingCenter.Unsubscribe<InsuranceStartPage>(this, "GOTO_LOGIN_PAGE");
            MessagingCenter.Unsubscribe<InsuranceStartPage>(this, "GOTO_INSURANCELIST_PAGE");
        }

        async void NextPageClick(object sender, EventArgs args)
        {
            // The continue label is tappable even at opacity 0: nothing happens until the terms are accepted.
            if (!ViewModel.IsChecked)
            {
                return;
            }
            // The IsMB flag alone chooses between the login route and the insurance-list route.
            if (ConfigurationSettings.IsMB)
            {
                MessagingCenter.Send(this, "GOTO_LOGIN_PAGE");
            }
            else
            {
                MessagingCenter.Send(this, "GOTO_INSURANCELIST_PAGE");
            }
        }

        protected override bool OnBackButtonPressed()
        {
            this.ClosePage();
            // Returning true marks the back press as handled, so the default back navigation does
            // not also run.
            return true;
        }

        void AcceptTermsUse_Changed(object sender, ToggledEventArgs e)
        {
            if (e.Value)
            {
                //go to cgu google analytics
                DependencyService.Get<IGAService>().Track_App_Event(GAConstantes.EVENT_TYPE_LINK, GAConstantes.EVENT_ACTION_LINKCGU, null);

                // Opacity 1 makes the continue label visible; 0 hides it again.
                ViewModel.ButtonOpacity = 1;
            }
            else
            {
                ViewModel.ButtonOpacity = 0;
            }

            // Set after the opacity so the view model's colour notifications fire. NextPageClick
            // then reads this value to decide whether to continue.
            ViewModel.IsChecked = e.Value;
        }
    }
}
