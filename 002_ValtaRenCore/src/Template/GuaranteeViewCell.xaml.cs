/*
 * Expandable cell for one guarantee in a GuaranteeListView. A tap reaches OnTapped, which asks the
 * parent list to flip IsSelected, calls ForceUpdateSize so the row height is recomputed, and fades
 * the body in or out. Each of its three bindable properties raises PropertyChanged again from its
 * change callback. GuaranteeCode and GuaranteeLabel are passed to the localisation page that
 * GoToLocaliserPS pushes onto the main page's navigation.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;
using ValtaRen.Core.Interfaces;
using ValtaRen.Core.Views;

namespace ValtaRen.Core.Template
{
    public partial class GuaranteeViewCell : ViewCell
    {
        public GuaranteeViewCell()
        {
            InitializeComponent();
        }

        void GoToLocaliserPS(object sender, System.EventArgs e)
        {
            INavigationService _navigationService = Mvx.GetSingleton<INavigationService>();
            // The main page is found by walking exactly five parents up the visual tree, so any
            // change in how deep the cell sits makes the cast yield null.
            MainPage mainPage = Parent.Parent.Parent.Parent.Parent as MainPage;
            mainPage.Navigation.PushAsync(new MainLocalisationView(mainPage.ViewModel, GuaranteeCode, GuaranteeLabel));
        }

        void TrapTapOnBody(object sender, System.EventArgs e)
        {
            // Cancel Tap event
        }

        /// <summary>
        /// When the cell is not inside a GuaranteeListView, the tap has no effect beyond the base
        /// handler.
        /// </summary>
        protected override void OnTapped()
        {
            base.OnTapped();

            // Get the listview that contains this viewcell and call his Toggle method to change the state of this cell
            // = Container
            GuaranteeListView listView = Parent as GuaranteeListView;

            if (listView != null)
            {
                // This fix is a dirty fix, but seems to work 
                // Issue seems to be related to the listView.ForceUpdateSize();
                // it changes the opacity of every BodyView when expending BodyView of one cell

                // Fix
                if (!IsSelected)
                {
                    // Opening: the body starts transparent, the cell is selected and resized, then
                    // the body fades to full opacity over 500 ms.
                    BodyView.Opacity = 0;
                    listView.Toggle(this);
                    ForceUpdateSize();
                    BodyView.FadeTo(1, 500);
                }
                else
                {
                    // Closing: the fade-out starts without being awaited, and the cell is
                    // deselected and resized straight away, so the shrink does not wait for the
                    // fade.
                    BodyView.Opacity = 1;
                    BodyView.FadeTo(0, 500);
                    listView.Toggle(this);
                    ForceUpdateSize();
                }
                // End fix
            }
        }

        #region IsSelected
        /// <summary>
        /// A cell starts with IsSelected false unless a binding sets it.
        /// </summary>
        public static readonly BindableProperty IsSelectedProperty =
            BindableProperty.Create<GuaranteeViewCell, bool>(p => p.IsSelected, false, propertyChanged: OnIsSelectedChanged);

        /// <summary>
        /// Bindables that are not a GuaranteeViewCell are ignored; otherwise the instance method
        /// raises PropertyChanged for IsSelected. The code and label callbacks below follow the
        /// same pattern.
        /// </summary>
        static void OnIsSelectedChanged(BindableObject bindable, bool oldValue, bool newValue)
        {
            var cell = bindable as GuaranteeViewCell;
            if (cell == null) return;
            cell.OnIsSelectedChanged();
        }

        void OnIsSelectedChanged()
        {
            OnPropertyChanged(nameof(IsSelected));
        }

        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }
        #endregion

        #region GuaranteeCode
        public static readonly BindableProperty GuaranteeCodeProperty =
            BindableProperty.Create<GuaranteeViewCell, string>(p => p.GuaranteeCode, null, propertyChanged: OnGuaranteeCodeChanged);

        static void OnGuaranteeCodeChanged(BindableObject bindable, string oldValue, string newValue)
        {
            var cell = bindable as GuaranteeViewCell;
            if (cell == null) return;
            cell.OnGuaranteeCodeChanged();
        }

        void OnGuaranteeCodeChanged()
        {
            OnPropertyChanged(nameof(GuaranteeCode));
        }

        public string GuaranteeCode
        {
            get { return (string)GetValue(GuaranteeCodeProperty); }
            set { SetValue(GuaranteeCodeProperty, value); }
        }
        #endregion

        #region GuaranteeLabel
        public static readonly BindableProperty GuaranteeLabelProperty =
            BindableProperty.Create<GuaranteeViewCell, string>(p => p.GuaranteeLabel, null, propertyChanged: OnGuaranteeLabelChanged);

        static void OnGuaranteeLabelChanged(BindableObject bindable, string oldValue, string newValue)
        {
            var cell = bindable as GuaranteeViewCell;
            if (cell == null) return;
            cell.OnGuaranteeLabelChanged();
        }

        void OnGuaranteeLabelChanged()
        {
            OnPropertyChanged(nameof(GuaranteeLabel));
        }

        public string GuaranteeLabel
        {
            get { return (string)GetValue(GuaranteeLabelProperty); }
            set { SetValue(GuaranteeLabelProperty, value); }
        }
        #endregion

        /// <summary>
        /// Reports only the selection state.
        /// </summary>
        public override string ToString()
        {
            return "==== Guarantee Cell ====\n" +
                    "IsSelected : " + IsSelected + "\n";
        }
    }
}
