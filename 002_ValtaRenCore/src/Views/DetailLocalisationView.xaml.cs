/*
 * Shows the selected map pin's details in a full-screen panel that slides up from the bottom, with
 * a row of action buttons underneath. The constructor wraps the main localisation view model in
 * its own view model and binds to it. SetCurrentPin stores the pin, and InitView then refreshes
 * the view model and rebuilds the buttons from its enable flags. The buttons place a call, open
 * map directions, save the contact, share it as text, or open the care-request flow. Sharing and
 * the care-request flow hide the panel without animation before they leave it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Connectivity;

using SlideOverKit;

using ValtaRen.Core.Resources;
using ValtaRen.Core.ViewModels;
using ValtaRen.Core.Controls;
using ValtaRen.Core.Interfaces;

using Acr.UserDialogs;
using MvvmCross.Platform;
using ValtaRen.Core.Model;
using System.Collections.Generic;

namespace ValtaRen.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailLocalisationView : SlideMenuView
    {
        /// <summary>
        /// Set only by the constructor that takes a main view model, so the handlers and InitView
        /// need this instance to have been built that way.
        /// </summary>
        public DetailLocalisationViewModel ViewModel { get; set; }

        public DetailLocalisationView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor so that the XAML is loaded first. The binding
        /// context is assigned last, once the view model exists.
        /// </summary>
        public DetailLocalisationView(MainLocalisationViewModel mainLocalisationViewModel) : this()
        {
            this.ViewModel = new DetailLocalisationViewModel(mainLocalisationViewModel);

            IsFullScreen = true;
            MenuOrientations = MenuOrientation.BottomToTop;
            BackgroundColor = Color.White;
            BackgroundViewColor = Color.Transparent;

            HeightRequest = 180;


            BindingContext = ViewModel;
        }

        private void GoToAppelerClick(object sender, EventArgs e)
        {
            // The call is made only with a non-empty number: the mobile one, else the office one.
            if (!string.IsNullOrEmpty(ViewModel.CurrentPin.MobileNumber) || !string.IsNullOrEmpty(ViewModel.CurrentPin.OfficeNumber))
            {
                string numberToCall = !string.IsNullOrEmpty(ViewModel.CurrentPin.MobileNumber) ? ViewModel.CurrentPin.MobileNumber : ViewModel.CurrentPin.OfficeNumber;

                // The call itself is delegated to the main view model. This panel only chooses
                // which number to pass.
                ViewModel.MainLocalisationViewModel.MainViewModel.PhoneCall(numberToCall);
            }
        }

        /// <summary>
        /// Opens directions to the current pin. Navigate returns without doing anything when the
        /// pin or its position is null.
        /// </summary>
        private void GoToItineraireClick(object sender, EventArgs e)
        {
            Navigate();
        }

        private void GoToAjouterContactClick(object sender, EventArgs e)
        {
            // Hands the whole current pin to the platform contacts service, which is resolved
            // through DependencyService on each click.
            DependencyService.Get<IContactsService>().SaveContact(ViewModel.CurrentPin);
        }

        private void GoToPartagerContactClick(object sender, EventArgs e)
        {
            ShareContact();
        }

        private void GoToPECClick(object sender, EventArgs e)
        {
            CreatePECDemand();
        }


        /// <summary>
        /// Only stores the pin. The buttons are not rebuilt until InitView runs.
        /// </summary>
        public void SetCurrentPin(RenvefenPin pin)
        {
            ViewModel.CurrentPin = pin;
        }

        private async void ShareContact()
        {
            string textContact = GenerateContactToShare();

            // The panel is hidden before the share sheet is requested.
            HideWithoutAnimations();

            await Share.RequestAsync(new ShareTextRequest
            {
                Text = textContact,
                Title = "Coordonnées Professionnel de santé",
                Subject = "Coordonnées Professionnel de santé"
            });
        }

        private async Task Navigate()
        {
            if (ViewModel.CurrentPin == null || ViewModel.CurrentPin.Position == null)
                return;

            var location = new Location(ViewModel.CurrentPin.Position.Latitude, ViewModel.CurrentPin.Position.Longitude);
            // The pin's label becomes the destination name shown by the map application.
            var options = new MapLaunchOptions { Name = ViewModel.CurrentPin.Label };

            await Xamarin.Essentials.Map.OpenAsync(location, options);
        }

        private string GenerateContactToShare()
        {
            RenvefenPin pin = ViewModel.CurrentPin;

            if (pin == null)
                return "";

            // The same rule as the call button is used here: the mobile number if it is not empty,
            // otherwise the office number, otherwise nothing.
            string phone = "";
            if (!string.IsNullOrEmpty(pin.MobileNumber))
            {
                phone = pin.MobileNumber;
            }
            else if (!string.IsNullOrEmpty(pin.OfficeNumber))
            {
                phone = pin.OfficeNumber;
            }

            string contact = "";
            // Each optional field is added on its own line only when it is not empty. For example,
            // label "A", an empty job and the address "1 rue X" with no phone give "A\n1 rue X".
            // Trim drops the leading newline when the label itself is empty.
            contact = pin.Label +
                         (!string.IsNullOrEmpty(pin.Job) ? "\n" + pin.Job : "") +
                         (!string.IsNullOrEmpty(pin.AdressComplete) ? "\n" + pin.AdressComplete : "") +
                         (!string.IsNullOrEmpty(pin.LocationComplete) ? "\n" + pin.LocationComplete : "") +
                         (!string.IsNullOrEmpty(phone) ? "\n" + phone : "");

            contact = contact.Trim();

            Console.WriteLine("Partage contact : " + contact);

            return contact;
        }

        /// <summary>
        /// The view model is initialised first because CreateNeededButtons reads its enable flags.
        /// </summary>
        public void InitView()
        {
            ViewModel.InitView();

            CreateNeededButtons();
        }


        /// <summary>
        /// Buttons are added in a fixed order: call, directions, add contact, share, care request.
        /// Only the enabled ones are kept, so disabled actions leave no gap.
        /// </summary>
        private void CreateNeededButtons()
        {
            List<Button> buttonsToDisplay = new List<Button>();

            if (ViewModel.AppelerEnable)
            {
                Button button = new Button { ImageSource = "appeler.png", BackgroundColor = Color.Transparent };
                button.Clicked += GoToAppelerClick;
                buttonsToDisplay.Add(button);
            }

            if (ViewModel.ItineraireEnable)
            {
                Button button = new Button { ImageSource = "itineraire.png", BackgroundColor = Color.Transparent };
                buttonsToDisplay.Add(button);

                button.Clicked += GoToItineraireClick;
            }

            if (ViewModel.AjouterEnable)
            {
                Button button = new Button { ImageSource = "ajouter_contact.png", BackgroundColor = Color.Transparent };
                buttonsToDisplay.Add(button);

                button.Clicked += GoToAjouterContactClick;
            }

            if (ViewModel.PartagerEnable)
            {
                Button button = new Button { ImageSource = "partager_contact.png", BackgroundColor = Color.Transparent };
                buttonsToDisplay.Add(button);

                button.Clicked += GoToPartagerContactClick;
            }

            // PEC
            if (ViewModel.PECEnable)
            {
                Button button = new Button { ImageSource = "hospital_purple.png", BackgroundColor = Color.Transparent };
                buttonsToDisplay.Add(button);

                button.Clicked += GoToPECClick;
            }

            // The grid gets exactly one default, star-width column per button. With three buttons
            // enabled, each takes a third of the width. Clearing the columns and children first
            // stops repeated InitView calls from piling up old buttons.
            ButtonsGrid.ColumnDefinitions.Clear();
            buttonsToDisplay.ForEach(b => ButtonsGrid.ColumnDefinitions.Add(new ColumnDefinition()));

            ButtonsGrid.Children.Clear();
            for (int i = 0; i < buttonsToDisplay.Count; i++)
            {
                ButtonsGrid.Children.Add(buttonsToDisplay[i], i, 0);
            }
        }

        private async void CreatePECDemand()
        {
            // A department is looked up only when none is already selected. The department code
            // comes from the pin's postal code: codes starting with "97" keep three digits and all
            // others keep two. For example, "97411" gives 974, and "01000" gives 1, which D2
            // formats back to "01".
            if (ViewModel.MainLocalisationViewModel.SelectedDepartment == null)
            {
                // Recuperation du code INSEE
                int departmentCode = int.Parse(ViewModel.MainLocalisationViewModel.CurrentPin.PostalCode.StartsWith("97") ?
                                    ViewModel.MainLocalisationViewModel.CurrentPin.PostalCode.Substring(0, 3) : ViewModel.MainLocalisationViewModel.CurrentPin.PostalCode.Substring(0, 2));
                // Resolution du département
                var response = await Mvx.Resolve<IApiGeoService>().UpdateDepartments(string.Format("{0:D2}", departmentCode));
                // The first department in the service response becomes the selected one.
                ViewModel.MainLocalisationViewModel.SelectedDepartment = response.Data.FirstOrDefault();
            }

            HideWithoutAnimations();
            // The panel is hidden, then the beneficiary chooser is pushed. It wraps a hospital
            // view built from the selected department and an institution made from the pin: the
            // pin's Id is parsed as the Finess number, its label is the name, and the activity
            // list starts empty.
            Mvx.GetSingleton<INavigationService>().ShowPageAbove(Navigation,
                    new ChooseBeneficiaryView(ViewModel.MainLocalisationViewModel.MainViewModel, new MainHospitalView(
                                              ViewModel.MainLocalisationViewModel.MainViewModel,
                                              ViewModel.MainLocalisationViewModel.SelectedDepartment,
                                                new Institution
                                                {
                                                    Finess = int.Parse(ViewModel.MainLocalisationViewModel.CurrentPin.Id),
                                                    Name = ViewModel.MainLocalisationViewModel.CurrentPin.Label,
                                                    Activities = new List<InstitutionActivity>()
                                               }, false), ViewModel.MainLocalisationViewModel.MainViewModel.HospitalView.Title));
        }
    }
}
