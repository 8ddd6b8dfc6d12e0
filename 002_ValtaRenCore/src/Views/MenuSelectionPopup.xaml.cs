/*
 * Popup menu whose entries open tutorial, legal notice, settings or cookie pages above the current
 * page and then close the popup itself. The disconnect entry closes the popup first, then
 * broadcasts a "Disconnect" message through MessagingCenter to any subscriber. PageExtension adds
 * a ClosePage helper that routes closing through the navigation service singleton.
 */
using System;
using ValtaRen.Core.Interfaces;
using ValtaRen.Core.ViewModels;
using MvvmCross.Platform;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ValtaRen.Core.Views
{
    public partial class MenuSelectionPopup : PopupPage
    {
        public MenuSelectionPopup(MainViewModel mainViewModel)
        {
            InitializeComponent();
            MainViewModel = mainViewModel;
        }

        public MainViewModel MainViewModel
        {
            get { return this._mainViewModel; }
            set { _mainViewModel = value; }
        }
        MainViewModel _mainViewModel;

        /// <summary>
        /// The target page is pushed before PopPopupAsync is awaited, so navigation goes through
        /// this popup's Navigation while the popup is still open. The tutorial page also gets the
        /// current partner and a false flag.
        /// </summary>
        async void OnOpenTutorial(object sender, EventArgs e)
        {
            Mvx.Resolve<INavigationService>().ShowPageAbove(Navigation, new TutorialPage(MainViewModel.Partner, false));
            await Navigation.PopPopupAsync();
        }

        async void OnOpenLegalMentions(object sender, EventArgs e)
        {
            Mvx.Resolve<INavigationService>().ShowPageAbove(Navigation, new LegalNoticePage(MainViewModel));
            await Navigation.PopPopupAsync();
        }

        async void OnOpenSettings(object sender, EventArgs e)
        {
            Mvx.Resolve<INavigationService>().ShowPageAbove(Navigation, new SettingsPage());
            await Navigation.PopPopupAsync();
        }

        async void OnOpenCookies(object sender, EventArgs e)
        {
            Mvx.Resolve<INavigationService>().ShowPageAbove(Navigation, new CookiesPage());
            await Navigation.PopPopupAsync();
        }
        
        /// <summary>
        /// Order is reversed here: the popup is dismissed before the message is sent, so
        /// subscribers run with the popup already closed.
        /// </summary>
        async void OnDisconnect(object sender, EventArgs e)
        {
            await Navigation.PopPopupAsync();
            MessagingCenter.Send(this, "Disconnect");
        }

        async void OnClose(object sender, EventArgs e)
        {
            await Navigation.PopPopupAsync();
        }
    }

    public static class PageExtension
    {
        public static void ClosePage(this Page page)
        {
            Mvx.GetSingleton<INavigationService>().ClosePage(page.Navigation, page);
        }
    }
}
