/*
 * Full-screen redirect page bound to a RedirectViewModel built from the selected partner and a
 * flag marking a user-initiated disconnect. A store badge is picked by device platform, and
 * tapping it calls the platform service's OpenAppOrStore with a fixed URL scheme. A tap gesture
 * opens an insurance list whose chosen partner is copied back into the view model when that list
 * page disappears.
 */
using System;
using System.Collections.Generic;
using ValtaRen.Core.Analytics;
using ValtaRen.Core.Helpers;
using ValtaRen.Core.Interfaces;
using ValtaRen.Core.ViewModels;
using ValtaRen.Core.Views;
using MvvmCross.Platform;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValtaRen.Core.Views
{
    public partial class RedirectPage : ContentPage
    {
        public static IConfigurationSettings ConfigurationSettings
        {
            // Resolved from the MvvmCross container on every read, not stored.
            get => Mvx.GetSingleton<IConfigurationSettings>();
        }

        public RedirectViewModel ViewModel { get; set; }

        public RedirectPage(Model.Partner selectedPartner, bool isDisconnectActionFromUser = false)
        {
            InitializeComponent();

            ViewModel = new RedirectViewModel(selectedPartner, isDisconnectActionFromUser);
            base.BindingContext = ViewModel;

            NavigationPage.SetHasNavigationBar(this, false);

            // Both logo images are taken out of RelativeLayoutLogo and re-added through UITools,
            // one centred and one aligned right, so those helpers set their positions rather than
            // the XAML.
            RelativeLayoutLogo.Children.Remove(imageLogo);
            UITools.AddCenteredInRelativeLayout(RelativeLayoutLogo, imageLogo);

            RelativeLayoutLogo.Children.Remove(imageChangeLogo);
            UITools.AddToRight(RelativeLayoutLogo, imageChangeLogo);
            var platform = Xamarin.Essentials.DeviceInfo.Platform;

            StoreButton.Aspect = Aspect.AspectFit;

            // iOS gets the App Store logo; every other platform gets the Google Play logo.
            if (Xamarin.Essentials.DeviceInfo.Platform == Xamarin.Essentials.DevicePlatform.iOS)
            {
                StoreButton.Source = ViewModel.LogoAppStore;
            }
            else
            {
                StoreButton.Source = ViewModel.LogoGooglePlay;
            }
        }

        private void ImageButton_Clicked(object sender, EventArgs e)
        {
            Mvx.Resolve<IPlatform>().OpenAppOrStore("comexampleappmobile://");
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            DependencyService.Get<IGAService>().Track_App_Page("Redirect");
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // When the configuration's IsMB flag is set, the tap is ignored and no list opens.
            if (ConfigurationSettings.IsMB)
                return;

            var navigationservice = Mvx.Resolve<INavigationService>();
            var InsuranceListPage = new Views.InsuranceListPage(false);

            // The selection is read on Disappearing; a null partner leaves ViewModel.Partner
            // unchanged.
            InsuranceListPage.Disappearing += (s, p) =>
            { if (InsuranceListPage.ViewModel.Partner != null)
                {
                    ViewModel.Partner = InsuranceListPage.ViewModel.Partner;
                }
            };
            navigationservice.ShowPageOnSameLevel(Navigation, this, InsuranceListPage);
        }
    }
}
