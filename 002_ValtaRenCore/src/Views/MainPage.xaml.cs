using System;
using System.Collections.Generic;
using ValtaRen.Core.Controls;
using ValtaRen.Core.Helpers;
using ValtaRen.Core.Interfaces;
using ValtaRen.Core.Model;
using ValtaRen.Core.Resources;
using ValtaRen.Core.Services;
using ValtaRen.Core.ViewModels;
using MvvmCross.Platform;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace ValtaRen.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : BindableTabbedPage
    {
        private MainViewModel _viewModel;
        public MainViewModel ViewModel 
        {
            get
            {
                return _viewModel;
            }
            set
            {
                _viewModel = value;
            }
        }

        public MainPage(Partner selectedPartner, string PartnerBackgroundImage)
        {
            InitializeComponent();

            /// Android settings
            this.On<Android>().SetIsSwipePagingEnabled(false);
            // in case of BottomNavigationView with exactly 5 elements
            this.On<Android>().SetToolbarPlacement(ToolbarPlacement.Bottom);

            // Display menu item or settings depending on OS
            if (Device.RuntimePlatform == Device.iOS)
            {
                ToolbarItems.Remove(TutorialToolBarItem);
                ToolbarItems.Remove(CookiesToolBarItem);
                ToolbarItems.Remove(LegalMentionsToolBarItem);
                ToolbarItems.Remove(SettingsToolBarItem);
                ToolbarItems.Remove(DisconnectToolBarItem);
            }
            else // Device.Android
            {
                ToolbarItems.Remove(MenuToolBarItem);
            }

            // BindingContext is set after InitializeComponent, so the ChildrenList binding to
            // PageList only fills the tabs at this point.
            ViewModel = new MainViewModel(selectedPartner, PartnerBackgroundImage);
            BindingContext = ViewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            //Sent by the popup "more" on the upper right corner of the screen
            MessagingCenter.Subscribe<MenuSelectionPopup>(this, "Disconnect", (sender) =>
            {
                DisconnectToLoginPage();
            });

            MessagingCenter.Subscribe<TokenService>(this, "Disconnect", (sender) => 
            {
                DisconnectToLoginPage(true);
            });

            // Not removed in OnDisappearing, so that a page above this one still signs out on the
            // inactivity timeout: it is renewed here instead of added once more.
            MessagingCenter.Unsubscribe<App>(this, "Disconnect");
            MessagingCenter.Subscribe<App>(this, "Disconnect", (sender) =>
            {
                DisconnectToLoginPage();
            });
        }

        /// <summary>
        /// The subscriptions are re-added on every OnAppearing, so each one removed here is
        /// registered again the next time the page appears; the App one is kept.
        /// </summary>
        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<MenuSelectionPopup>(this, "Disconnect");
            MessagingCenter.Unsubscribe<TokenService>(this, "Disconnect");
        }

        protected override void OnCurrentPageChanged()
        {
            // Only tabs hosted in a NavigationPage are passed to the navigation service; other
            // tabs skip this step.
            var p = CurrentPage as NavigationPage;
            if (p != null)
                Mvx.GetSingleton<INavigationService>().CloseCurrentNavigationPage(Navigation, p);

            base.OnCurrentPageChanged();

        }

        /// <summary>
        /// Called when tap tutorial button
        /// </summary>
        void OnOpenTutorial(object sender, EventArgs e)
        {
            Mvx.Resolve<INavigationService>().ShowPageAbove(Navigation, new TutorialPage(ViewModel.Partner, false));
        }

        void OnOpenCookies(object sender, EventArgs e)
        {
            Mvx.Resolve<INavigationService>().ShowPageAbove(Navigation, new CookiesPage());
        }

        void OnOpenLegalMentions(object sender, EventArgs e)
        {
            Mvx.Resolve<INavigationService>().ShowPageAbove(Navigation, new LegalNoticePage(ViewModel));
        }

        /// <summary>
        /// Called when tap settings button
        /// </summary>
        void OnOpenSettings(object sender, EventArgs e)
        {
            Mvx.Resolve<INavigationService>().ShowPageAbove(Navigation, new SettingsPage());
        }

        void OnDisconnect(object sender, EventArgs e)
        {
            DisconnectToLoginPage();
        }

        /// <summary>
        /// Every logout route lands here, and only the TokenService message passes true, so only
        /// session expiry shows the timeout notice.
        /// </summary>
        async void DisconnectToLoginPage(bool showTimeout = false)
        {
            var navigationService = Mvx.Resolve<INavigationService>();
            var idInstitution = ViewModel.LoginService.LastLogguedUser.IdInstitution;
            var idPartner = ViewModel.LoginService.LastLogguedUser.IdPartner;
            // The login page replaces this page at the same level rather than being pushed above
            // it, so there is no main page to go back to after logout.
            navigationService.ShowPageOnSameLevel(this.Navigation, this, new LoginPage(ViewModel.Partner, true));

            // The alert is awaited after the navigation call, so the expiry notice comes after the
            // switch to the login page.
            if (showTimeout)
            {
                await this.DisplayAlert(AppResources.Session_Timeout, AppResources.Session_Timeout_Message, AppResources.OK);
            }
        }
    }
}
