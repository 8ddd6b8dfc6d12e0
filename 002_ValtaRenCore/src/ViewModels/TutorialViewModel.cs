/*
 * Builds the tutorial carousel and handles leaving it. The constructor turns the partner's options
 * on or off from the disabled functions stored in the first user info row. The carousel pages are
 * then chosen from those options and from whether the tutorial was opened at startup. Each
 * Position change recomputes the button label, which reads the page count from the carousel.
 * SkipTutorialCommand marks the tutorial as shown in the settings row, then sends a
 * MessagingCenter message to either the main page or the previous page.
 */
using ValtaRen.Core.Database;
using ValtaRen.Core.Resources;
using ValtaRen.Core.Security.Data;
using ValtaRen.Core.Views.TutorialView;
using MvvmCross.Platform;
using Xamarin.Forms;
using ValtaRen.Core.Model;
using System.Collections.Generic;
using System.Linq;

namespace ValtaRen.Core.ViewModels
{
    /// <summary>
    /// Wraps one content view for each carousel item.
    /// </summary>
    public class TutorialCarouselViewModel
    {
        public ContentView Content { get; set; }

        public TutorialCarouselViewModel()
        {
        }
    }

    public class TutorialViewModel : BaseViewModel
    {
        int _position;

        public const string MessageGotoPageStart = "GOTO_PAGE_START";
        public const string MessageGotoPageLogin = "GOTO_PAGE_LOGIN";
        public const string MessageGotoMainPage = "GOTO_PAGE_MAIN";
        public const string MessageGotoBack = "GOTO_BACK";

        public static IConfigurationSettings ConfigurationSettings
        {
            get
            {
                return Mvx.GetSingleton<IConfigurationSettings>();
            }
        }

        /// <summary>
        /// Set once by the constructor. It adds Page9 at the front and chooses which navigation
        /// message the skip command sends.
        /// </summary>
        bool shownFromStartup;
        public int Position
        {
            get { return _position; }

            set
            {
                // The label is updated before the Position change is raised.
                _position = value;
                UpdateButtonLabel(_position);
                RaisePropertyChanged("Position");
            }
        }

        public string ButtonLabel
        {
            get { return _buttonLabel; }

            set
            {
                _buttonLabel = value;
                RaisePropertyChanged("ButtonLabel");
            }
        }

        /// <summary>
        /// Builds a new list with new page instances on every get, and UpdateButtonLabel calls it
        /// too. From startup with both options on, there are 1 + 4 + 2 + 1 + 1 = 9 pages. Not from
        /// startup and with no options, there are 4 + 1 = 5 pages.
        /// </summary>
        public List<TutorialCarouselViewModel> CarouselViewModel
        {
            get
            {
                var ListCarouselViewModels = new List<TutorialCarouselViewModel>();
                if (shownFromStartup)
                {
                    ListCarouselViewModels.AddRange(new List<TutorialCarouselViewModel>
                    {
                        new TutorialCarouselViewModel
                        {
                            Content = new Page9()
                        }
                    });
                }
                ListCarouselViewModels.AddRange(new List<TutorialCarouselViewModel> {
                    new TutorialCarouselViewModel
                    {
                        Content = new Page1()
                    },
                    new TutorialCarouselViewModel
                    {
                        Content = new Page2()
                    },
                    new TutorialCarouselViewModel
                    {
                        Content = new Page3()
                    },
                    new TutorialCarouselViewModel
                    {
                        Content = new Page4()
                    }
                });

                if (Partner.HasAskForRefundOption)
                {
                    ListCarouselViewModels.AddRange(new List<TutorialCarouselViewModel> {
                        new TutorialCarouselViewModel
                        {
                            Content = new Page6()
                        },
                        new TutorialCarouselViewModel
                        {
                            Content = new Page7()
                        }
                    });
                }
                if (Partner.HasHospitalizationOption)
                {
                    ListCarouselViewModels.AddRange(new List<TutorialCarouselViewModel> {
                        new TutorialCarouselViewModel
                        {
                            Content = new Page8()
                        }
                    });
                }
                // Page5 is always last, so it gets the end label.
                ListCarouselViewModels.Add(new TutorialCarouselViewModel
                {
                    Content = new Page5()
                });

                return ListCarouselViewModels;
            }
        }
        
        public bool IsMB
        {
            get
            {
                return ConfigurationSettings.IsMB;
            }
        }

        public string LogoBig
        {
            get
            {
                return ConfigurationSettings.LogoBig;
            }
        }

        /// <summary>
        /// Label shown until Position is first set.
        /// </summary>
        string _buttonLabel = AppResources.TutorialPage_TextButton;

        /// <summary>
        /// Read from configuration once, when the instance is created.
        /// </summary>
        public string Image { get; } = ConfigurationSettings.TutorialBackground;

        public string ColoredCircle { get; } = ConfigurationSettings.ColoredCircle;

        /// <summary>
        /// Partner is assigned before the user info read, so it stays set even when the constructor
        /// returns early.
        /// </summary>
        public TutorialViewModel(bool shownFromStartup, Partner selectedPartner)
        {
            this.shownFromStartup = shownFromStartup;
            Partner = selectedPartner;
            using (var conn = SQLiteService.CreateConnection())
            {
                var daoUserInfo = new UserInfoDao(conn);
                // No stored user info before the first sign-in (tutorial opened from the login
                // page): the options stay as they are.
                var infoUser = daoUserInfo.GetUserInfo().FirstOrDefault();
                if (infoUser == null)
                {
                    return;
                }
                // Each option is on unless its resource name appears in DisabledFonctions. Only
                // the ask-for-refund and hospitalization options change the carousel here.
                Partner.HasRefundOption = infoUser.DisabledFonctions.Contains(AppResources.Login_DerniersRemboursements) ? false : true;
                Partner.HasAskForRefundOption = infoUser.DisabledFonctions.Contains(AppResources.Login_DemandeRemboursement) ? false : true;
                Partner.HasHospitalizationOption = infoUser.DisabledFonctions.Contains(AppResources.Login_DemandePecHospitalisation) ? false : true;
                Partner.HasNewsOption = infoUser.DisabledFonctions.Contains(AppResources.Login_ActualitePartenaire) ? false : true;
            }
        }

        public System.Windows.Input.ICommand SkipTutorialCommand
        {
            get
            {
                return new Command(() =>
                {
                    using (var conn = SQLiteService.CreateConnection())
                    {

                        var daoSettings = new DbSettingsDao(conn);
                        var dbSettings = daoSettings.GetSingleton();
                        // The row is written only the first time; later skips just navigate.
                        if (!dbSettings.TutorialWasShown)
                        {
                            dbSettings.TutorialWasShown = true;
                            conn.Update(dbSettings);
                        }
                    }
                    // From startup, the app goes to the main page; otherwise it goes back.
                    MessagingCenter.Send(this, shownFromStartup ? MessageGotoMainPage : MessageGotoBack);
                });
            }
        }
        
        public void UpdateButtonLabel(int carousselPosition)
        {
            // The last index is Count - 1. With 5 pages, position 4 gets the end label and every
            // other position gets the normal one.
            if (carousselPosition == CarouselViewModel.Count - 1)
            {
                ButtonLabel = AppResources.TutorialPage_TextButtonEnd;
            }
            else
            {
                ButtonLabel = AppResources.TutorialPage_TextButton;
            }
        }
    }
}
