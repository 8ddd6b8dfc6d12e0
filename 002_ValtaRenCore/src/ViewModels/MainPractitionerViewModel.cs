/*
 * Shows the selected card of the main view model on the practitioner page, with its labelled
 * numbers, validity text and a datamatrix image read from the local SQLite database. The
 * constructor and UpdateCurrentCard copy the card, manager and user info from MainViewModel.
 * Setting CurrentCard raises change events for the computed text properties and reloads the image.
 * A change-card command exists only when more than one card is available.
 */
using ValtaRen.Core.Database;
using ValtaRen.Core.Resources;
using ValtaRen.Core.Security;
using System.IO;
using System.Linq;
using System.Windows.Input;
using System;
using MvvmCross.Platform;
using Xamarin.Forms;
using ValtaRen.Core.Interfaces;
using Rg.Plugins.Popup.Services;
using ValtaRen.Core.Model;
using ValtaRen.Core.Security.Data;

namespace ValtaRen.Core.ViewModels
{
    /// <summary>
    /// The computed text properties have no backing fields, so they must be refreshed through
    /// UpdateCardInfo whenever the card changes.
    /// </summary>
    public class MainPractitionerViewModel : BaseViewModel
    {
        private MainViewModel _mainViewModel;
        private Card _currentCard;
        private Manager _manager;
        private UserInfo _userInfo;
        private ImageSource _datamatrixImage;

        public MainPractitionerViewModel(MainViewModel mainViewModel)
        {
            MainViewModel = mainViewModel;
            CurrentCard = MainViewModel.CurrentCard;
            DatamatrixImage = null;
            // The CurrentCard setter above already loaded this image, so the lookup runs twice
            // during construction.
            DatamatrixImage = GetDatamatrixImage(CurrentCard.Datamatrix);
            Manager = MainViewModel.Manager;
            UserInfo = MainViewModel.UserInfo;
        }

        /// <summary>
        /// This is true only for two or more cards; one card hides the button, and
        /// ChangeCardCommand then returns null.
        /// </summary>
        public bool IsButtonChangeCardVisible => MainViewModel.Cards.Count() > 1;

        public MainViewModel MainViewModel
        {
            get => _mainViewModel;
            set
            {
                _mainViewModel = value;
                RaisePropertyChanged(nameof(MainViewModel));
            }
        }

        public Card CurrentCard
        {
            get => _currentCard;
            set
            {
                _currentCard = value;
                UpdateCardInfo();
                // Clearing the image first makes the setter's reference check pass, so bound views
                // receive null and then the new image.
                DatamatrixImage = null;
                DatamatrixImage = GetDatamatrixImage(CurrentCard.Datamatrix);
                RaisePropertyChanged(nameof(CurrentCard));
            }
        }

        public Manager Manager
        {
            get => _manager;
            set
            {
                _manager = value;
                RaisePropertyChanged(nameof(Manager));
            }
        }

        public UserInfo UserInfo
        {
            get => _userInfo;
            set
            {
                _userInfo = value;
                RaisePropertyChanged(nameof(UserInfo));
            }
        }

        public string ValidityCardPeriod
        {
            // The resource string supplies the placeholders: the start date fills {0} and the end
            // date fills {1}, formatted under the current culture.
            get => string.Format(AppResources.Validity_Card_Information, CurrentCard.ValidityStartDate, CurrentCard.ValidityEndDate);
        }

        public string UpdateCardDate
        {
            get => string.Format(AppResources.Card_Update_Date, CurrentCard.UpdateDate);
        }

        public string AMCNumber
        {
            // Joins the label, a space and the card value, for example a label "AMC:" and number
            // 123 give "AMC: 123".
            get => AppResources.PractitionerPage_AMCNumber + " " + CurrentCard.AMCNumber;
        }

        public string ConventionType
        {
            get => AppResources.PractitionerPage_Conv + " " + CurrentCard.ConventionType;
        }

        public string AdherentNumber
        {
            get => AppResources.PractitionerPage_Member + " " + CurrentCard.AdherentNumber;
        }

        public string SIREN
        {
            // This reads Manager rather than the card, so it reflects whichever manager was last
            // copied from MainViewModel.
            get => AppResources.PractitionerPage_SIREN + " " + Manager.Siren;
        }

        public ImageSource DatamatrixImage
        {
            get => _datamatrixImage;
            set
            {
                if (_datamatrixImage != value)
                {
                    _datamatrixImage = value;
                    RaisePropertyChanged(() => DatamatrixImage);
                }
            }
        }

        public ILoginService LoginService
        {
            // The service is resolved from the MvvmCross container on every read; no instance is
            // cached here.
            get => Mvx.Resolve<ILoginService>();
        }

        public ICommand ChangeCardCommand
        {
            get
            {
                // Each read builds a new Command. When there is only one card, no command is
                // returned at all.
                if (!IsButtonChangeCardVisible)
                {
                    return null;
                }

                return new Command(async () =>
                {
                    // The popup instance belongs to MainViewModel and is shared, so every push
                    // shows the same object.
                    await PopupNavigation.PushAsync(MainViewModel.YearSelectionPopup);
                });
            }
        }

        private ImageSource GetDatamatrixImage(string datamatrixCode)
        {
            // Each lookup opens its own connection and disposes it before the method returns.
            using (var connection = SQLiteService.CreateConnection())
            {
                DatamatrixDao dao = new DatamatrixDao(connection);

                var dataMatrix = dao.GetDatamatrix(datamatrixCode);

                if (!string.IsNullOrEmpty(dataMatrix?.ImageBase64))
                {
                    // The lambda decodes the Base64 text again each time the stream is requested.
                    // It uses the row already read, so the closed connection is not needed. Text
                    // that is not valid Base64 throws FormatException at that point.
                    return ImageSource.FromStream(() =>
                    {
                        return new MemoryStream(Convert.FromBase64String(dataMatrix.ImageBase64));
                    });
                } 
                else
                {
                    // When no row or no image data is found, a string-converted image source is
                    // returned instead of null.
                    return "";
                }                        
            }
        }

        /// <summary>
        /// The names are passed as literal strings, so renaming one of these properties also needs
        /// its name changed here.
        /// </summary>
        private void UpdateCardInfo()
        {
            OnPropertyChanged("ValidityCardPeriod");
            OnPropertyChanged("UpdateCardDate");
            OnPropertyChanged("AMCNumber");
            OnPropertyChanged("ConventionType");
            OnPropertyChanged("AdherentNumber");
            OnPropertyChanged("SIREN");
        }

        public void UpdateCurrentCard()
        {
            CurrentCard = MainViewModel.CurrentCard;
            // Assigning CurrentCard already reloaded the image, so this second lookup gives the
            // same picture, without the null reset.
            DatamatrixImage = GetDatamatrixImage(CurrentCard.Datamatrix);
            Manager = MainViewModel.Manager;
            UserInfo = MainViewModel.UserInfo;
        }
    }
}
