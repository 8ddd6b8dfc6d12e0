/*
 * Collapsible section that shows a guarantee's body on tap, where opening one section collapses
 * the others. Tapping flips IsBodyVisible, and its change callback broadcasts "HideAll" through
 * MessagingCenter so every other live instance hides its body. The callback then shows or hides
 * this body, turns the indicator and centres the section in its enclosing ScrollView. The other
 * instances only hide their body; their IsBodyVisible value stays unchanged. GuaranteeCode and
 * GuaranteeLabel are carried into the localisation page opened from the section.
 */
using System;

using MvvmCross.Platform;
using MvvmCross.Platform.Core;
using Xamarin.Forms.Xaml;
using ValtaRen.Core.Interfaces;
using ValtaRen.Core.Views;
using ValtaRen.Core.Model;
using Xamarin.Forms;
using System.Threading.Tasks;

namespace ValtaRen.Core.Template
{
    public partial class AccordionSectionView : ContentView
    {
        /// <summary>
        /// The change callback passes the new value to UpdateGuaranteeCode; GuaranteeLabelProperty
        /// below does the same with UpdateGuaranteeLabel.
        /// </summary>
        public static BindableProperty GuaranteeCodeProperty = BindableProperty.Create("GuaranteeCodeProperty",
                                                                                       typeof(string),
                                                                                       typeof(AccordionSectionView),
                                                                                       null, propertyChanged: (bindable, oldVal, newVal) => ((AccordionSectionView)bindable).UpdateGuaranteeCode((string)newVal));
        public string GuaranteeCode
        {
            get { return (string)GetValue(GuaranteeCodeProperty); }
            set { SetValue(GuaranteeCodeProperty, value); }
        }

        public static BindableProperty GuaranteeLabelProperty = BindableProperty.Create("GuaranteeLabelProperty",
                                                                                typeof(string),
                                                                                typeof(AccordionSectionView),
                                                                                null, propertyChanged: (bindable, oldVal, newVal) => ((AccordionSectionView)bindable).UpdateGuaranteeLabel((string)newVal));
        public string GuaranteeLabel
        {
            get { return (string)GetValue(GuaranteeLabelProperty); }
            set { SetValue(GuaranteeLabelProperty, value); }
        }

        /// <summary>
        /// Defaults to true, so the constructor's assignment to false is a real change and runs the
        /// callback.
        /// </summary>
        public static BindableProperty IsBodyVisibleProperty = BindableProperty.Create("IsBodyVisible",
                                                               typeof(bool),
                                                               typeof(AccordionSectionView),
                                                               true, propertyChanged: (bindable, oldVal, newVal) => ((AccordionSectionView)bindable).UpdateBodyVisibilityAndHideAll((bool)newVal));

        public bool IsBodyVisible
        {
            get { return (bool)GetValue(IsBodyVisibleProperty); }
            set
            {
                SetValue(IsBodyVisibleProperty, value);
            }
        }

        public AccordionSectionView()
        {
            InitializeComponent();
            // This runs UpdateBodyVisibilityAndHideAll(false) before the subscription below.
            // Creating a section therefore collapses every existing section, hides its own body
            // and turns its indicator to 0. Parent is still null at this point, so no scrolling
            // happens.
            IsBodyVisible = false;

            // The sender check stops a section from hiding itself on its own broadcast, since it
            // is subscribed too.
            MessagingCenter.Subscribe<AccordionSectionView>(this, "HideAll", (sender) =>
            {
                if (sender != this)
                {
                    UpdateBodyVisibility(false);
                }
            });
        }

        public void UpdateGuaranteeCode(string text)
        {
        }

        public void UpdateGuaranteeLabel(string text)
        {
        }

        public async void UpdateBodyVisibilityAndHideAll(bool isVisible)
        {
            MessagingCenter.Send(this, "HideAll");
            UpdateBodyVisibility(isVisible);

            // Scrolling needs a grandparent, which is cast to ScrollView; the section is then
            // centred in it without animation.
            if (this.Parent?.Parent != null)
            {
                ScrollView scrollView = this.Parent.Parent as ScrollView;

                await Task.Delay(10); // l'UI se met à jour, la scroll view actualise sa taille 
                await scrollView.ScrollToAsync(this, ScrollToPosition.Center, false);
            }
        }

        /// <summary>
        /// Changes only the view, not IsBodyVisible, so the HideAll handler can collapse a section
        /// without triggering another broadcast. The indicator turns to 180 degrees when open and
        /// back to 0 when closed, over 100 ms.
        /// </summary>
        public void UpdateBodyVisibility(bool isVisible)
        {
            this.BodyView.IsVisible = isVisible;
            if(isVisible)
            {
                IndicatorImage.RotateTo(180, 100);
                return;
            }

            IndicatorImage.RotateTo(0, 100);
        }

        void Handle_Tapped(object sender, EventArgs e)
        {
            IsBodyVisible = !IsBodyVisible;
        }

        void GoToLocaliserPS(object sender, System.EventArgs e)
        {
            INavigationService _navigationService = Mvx.GetSingleton<INavigationService>();
            // The main page is the root of the navigation stack when the application's MainPage is
            // a NavigationPage, and null otherwise.
            MainPage mainPage = Application.Current.MainPage as NavigationPage != null ? ((NavigationPage)Application.Current.MainPage).Navigation.NavigationStack[0] as MainPage : null;
            _navigationService.ShowPageAbove(Navigation, new MainLocalisationView(mainPage.ViewModel, GuaranteeCode, GuaranteeLabel));
        }
    }
}
