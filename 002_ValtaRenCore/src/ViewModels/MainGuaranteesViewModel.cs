/*
 * Backs the guarantees screen: it loads a beneficiary's guarantees from the secured SQLite
 * database, wraps each in a GuaranteeBindable, and serves them to the view filtered by a search
 * text that ignores case and accents. Setting CurrentBeneficiary reloads the list. Setting
 * FilterSearchText runs SearchBarCommand, which only raises a change notification, so the view
 * re-reads ListGuaranteeBindables; that getter does the filtering and sets NoResult. Cards and
 * beneficiaries are chosen through MainViewModel, whose current values this model copies back in
 * UpdateCard and UpdateView. It also shows an offline toast and opens the share page only when a
 * host is reachable.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

using ValtaRen.Core.Analytics;
using ValtaRen.Core.Database;
using ValtaRen.Core.Interfaces;
using ValtaRen.Core.Model;
using ValtaRen.Core.Resources;
using ValtaRen.Core.Security.Data;
using ValtaRen.Core.Services;
using ValtaRen.Core.Template;
using ValtaRen.Core.Views;

using Acr.UserDialogs;

using MvvmCross.Platform;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace ValtaRen.Core.ViewModels
{
	public class MainGuaranteesViewModel : BaseViewModel
	{
		MainViewModel _mainViewModel;
		Card _currentCard;
		Garanty _selectedGaranty;
		GuaranteeBindable _selectedGuarantee;
		Beneficiary _currentBeneficiary;
		/// <summary>
		/// Unfiltered backing list; the public ListGuaranteeBindables property returns a filtered
		/// copy of it.
		/// </summary>
		ObservableCollection<GuaranteeBindable> _listGuaranteeBindables;
		BeneficiaryListPage _beneficiaryListPage;
		bool _noResult;

		// Used for Offline
        IDisposable OfflineDialog;
        ToastConfig OfflineDialogConfig;

        ILoginService LoginService => Mvx.Resolve<ILoginService>();
        public static IConfigurationSettings ConfigurationSettings => Mvx.GetSingleton<IConfigurationSettings>();

        /// <summary>
        /// Starts empty so that, before any search, every guarantee passes the filter.
        /// </summary>
        private string _filterSearchText = string.Empty;
		/// <summary>
		/// True whenever the filter text is non-empty; set only by the FilterSearchText setter.
		/// </summary>
		bool _isResearchMode;
		Command _searchBarCommand;

		public MainGuaranteesViewModel(MainViewModel mainViewModel, INavigation navigation)
		{
			MainViewModel = mainViewModel;
			Navigation = navigation;

			// CurrentCard is set before CurrentBeneficiary because the beneficiary setter
			// immediately queries the database through GetGarantys.
			CurrentCard = mainViewModel.CurrentCard;
			CurrentBeneficiary = mainViewModel.CurrentBeneficiary;
			
		}

		public string Name
		{
			get
			{
				// Refreshed in the view because the CurrentBeneficiary setter also raises a change
				// for Name.
				return String.Format("{0} {1}", CurrentBeneficiary.FirstName, CurrentBeneficiary.LastName);
			}
		}

		public MainViewModel MainViewModel
		{
			get
			{
				return _mainViewModel;
			}
			set
			{
				_mainViewModel = value;
				RaisePropertyChanged(nameof(MainViewModel));
			}
		}

		public void IsOfflineMode()
        {
            #region OfflineMode

            if (LoginService.IsLogguedOffline)
            {
                // The card's update date is formatted into the message so the user knows how old
                // the offline data is.
                string text = String.Format(AppResources.MainPage_OfflineMessage, MainViewModel.CurrentCard.UpdateDate);
                // A 20-minute bottom toast with a white OK action; the returned disposable is
                // stored so it can be closed early.
                OfflineDialogConfig = new ToastConfig(text)
                    .SetMessageTextColor(System.Drawing.Color.White)
                    .SetDuration(TimeSpan.FromMinutes(20))
                    .SetPosition(ToastPosition.Bottom)
                    .SetAction(x =>
                    {
                        x.SetText("OK").SetTextColor(System.Drawing.Color.White);
                        return;
                    });

                OfflineDialog = UserDialogs.Instance.Toast(OfflineDialogConfig);
            }

			#endregion
        }

        public void CloseOfflineDialog()
        {
            if (OfflineDialog != null)
            {
                OfflineDialog.Dispose();
            }
        }

		public Card CurrentCard
		{
			get
			{
				return _currentCard;
			}
			set
			{
				_currentCard = value;
				RaisePropertyChanged(nameof(CurrentCard));
			}
		}

		public Garanty SelectedGaranty
		{
			get
			{
				return _selectedGaranty;
			}
			set
			{
				_selectedGaranty = value;
				RaisePropertyChanged(() => SelectedGaranty);
			}
		}

		public GuaranteeBindable SelectedGuarantee
		{
			get
			{
				return _selectedGuarantee;
			}
			set
			{
				_selectedGuarantee = value;
				RaisePropertyChanged(() => SelectedGuarantee);
			}
		}

		public bool NoResult
		{
			get
			{
				return _noResult;
			}
			set
			{
				_noResult = value;
				RaisePropertyChanged(nameof(NoResult));
			}
		}

		public Beneficiary CurrentBeneficiary
		{
			get
			{
				return _currentBeneficiary;
			}
			set
			{
				// Assigning the same beneficiary again does nothing, so no extra database query
				// runs.
				if (_currentBeneficiary != value)
				{
					_currentBeneficiary = value;
					GetGarantys();		// Get Garantys for a beneficiary
					RaisePropertyChanged(nameof(CurrentBeneficiary));
					RaisePropertyChanged(nameof(Name));
				}
			}
		}

		public BeneficiaryListPage BeneficiaryListPage
		{
			get
			{
				return _beneficiaryListPage;
			}
			set
			{
				_beneficiaryListPage = value;
			}
		}

        public void UpdateListGuaranteeBindables(ObservableCollection<Garanty> garantys)
		{
			// Replaces the backing list without raising a change; the view sees it on the next
			// ListGuaranteeBindables notification, for example after a search. Each item receives
			// the current card's end label, so CurrentCard must be set.
			_listGuaranteeBindables = new ObservableCollection<GuaranteeBindable>();

			for (int i = 0; i < garantys.Count(); i++)
			{
				// create a guaranteebindable to display with the extended cell
				GuaranteeBindable guaranteeBindable = new GuaranteeBindable(garantys[i], CurrentCard.EndCardLabel );
				_listGuaranteeBindables.Add(guaranteeBindable);
			}
		}

		public ObservableCollection<GuaranteeBindable> ListGuaranteeBindables
		{
			get
			{
				if (_listGuaranteeBindables != null)
				{
                    // Every read builds a new collection, but its items are the same objects as in
                    // the backing list, so changes to an item's properties persist between reads.
                    var copyList = new ObservableCollection<GuaranteeBindable>(_listGuaranteeBindables);
                    foreach (GuaranteeBindable guarantee in _listGuaranteeBindables)
                    {
                        // Replace Null Description Data With a space (Xamarin cells anomaly : Cannot display correctly one two lines label if there is no second line)
                        if (string.IsNullOrEmpty(guarantee.Description) && guarantee.ValidityDate == string.Empty)
                        {
                            guarantee.Description = " ";
                        }
                    }
                    // Example: filter "ete" matches a label "Été", since both É and é map to E or
                    // e before lowercasing. An empty filter matches every item.
                    var listSearchedGuarantee = _listGuaranteeBindables.Where(guarantee => ExistDataGuarantee(_filterSearchText, guarantee)).ToList();
                    if (listSearchedGuarantee != null && listSearchedGuarantee.Any())
                    {
                        copyList = new ObservableCollection<GuaranteeBindable>(listSearchedGuarantee);
                        NoResult = false;
                    }
                    else
                    {
                        // When nothing matches, an empty list is returned and NoResult becomes
                        // true so the view can show its no-result state.
                        copyList = new ObservableCollection<GuaranteeBindable>();
                        NoResult = true;
                    }

                    return copyList;
                }
                else
                {
					return null;
				}
			}
			set
			{
				// Compared by reference; assigning a new collection always notifies, even if its
				// contents are equal.
				if (_listGuaranteeBindables != value)
				{
					_listGuaranteeBindables = value;
					LogTrace(_listGuaranteeBindables.ToString());
					RaisePropertyChanged(nameof(ListGuaranteeBindables));
				}
			}
		}

		public INavigation Navigation { get; set; }

		// check if the change card button should be visible
		public bool IsButtonChangeCardVisible
		{
			get
			{
				return MainViewModel.Cards.Count() > 1;
			}
		}

		// check if the change beneficiary button should be visible
		public bool IsButtonChangeBeneficiaryVisible
		{
			get
			{
				return MainViewModel.Beneficiaries.Count() > 1;
			}
		}

		// Expanse guarantee : has to be refactor to use triggers
		public void ExpandGarantyCell(GuaranteeBindable guarantee)
		{
            // GoogleAnalytics - ClickBouton - Complement de garanties
            DependencyService.Get<IGAService>().Track_App_Event(GAConstantes.EVENT_TYPE_BUTTON, GAConstantes.EVENT_ACTION_COMPLEMENTGARANTIE, null);

			// Close the others guarantee
			for (int i = 0; i < ListGuaranteeBindables.Count; i++)
			{
				// Each access to ListGuaranteeBindables refilters and builds a new collection, but
				// the items are shared, so clearing IsSelected here reaches the stored guarantees.
				ListGuaranteeBindables[i].IsSelected = false;
			}

			// trigger scale animation view
			SelectedGuarantee.IsSelected = !SelectedGuarantee.IsSelected;

			// IndexOf runs on a freshly filtered copy, so the tapped guarantee must still pass the
			// current filter.
			int index = ListGuaranteeBindables.IndexOf(guarantee);

			// update garanty in order to notify view that button glyph should be updated
			ListGuaranteeBindables[index].IsSelected = !ListGuaranteeBindables[index].IsSelected;

			// set this to nil so we are forced to reselect the tapped guarantee in order to scaleview
			SelectedGuarantee = null;
			RaisePropertyChanged(() => SelectedGuarantee);
		}

		public void GetGarantys()
		{
			using (SQLiteConnectionSecure connection = SQLiteService.CreateConnection())
			{
				BeneficiaryDao beneficiaryDao = new BeneficiaryDao(connection);
				// The beneficiary's Id selects the rows; the DAO and connection live only inside
				// this using block.
				List<Garanty> allGaranties = beneficiaryDao.GetAllGuaranteesForBeneficiary(CurrentBeneficiary.Id);

				List<GuaranteeBindable> guaranteeBindables = new List<GuaranteeBindable>();

				foreach (Garanty garantee in allGaranties)
				{
					// Built without a card label, unlike UpdateListGuaranteeBindables.
					guaranteeBindables.Add(new GuaranteeBindable(garantee));
				}

				// Goes through the property setter, so the view is notified of the new list.
				ListGuaranteeBindables = new ObservableCollection<GuaranteeBindable>(guaranteeBindables);
			}
		}

		// update the viewmodel after the list has been popped
		public void UpdateView()
		{
			// If the beneficiary changed, its setter already reloads; the explicit GetGarantys
			// call reloads in any case, for example after a card change.
			CurrentBeneficiary = MainViewModel.CurrentBeneficiary;
			GetGarantys();
		}

		// update the view after the card selection has been dismissed
		public void UpdateCard()
		{
			// The analytics event is sent only when the main view model's card differs from the
			// one shown here.
			if (CurrentCard != MainViewModel.CurrentCard)
            {
                // GoogleAnalytics - ClickBouton - Changer de carte
                DependencyService.Get<IGAService>().Track_App_Event(GAConstantes.EVENT_TYPE_BUTTON, GAConstantes.EVENT_ACTION_CHANGECARDTP, null);
            }

			CurrentCard = MainViewModel.CurrentCard;
			UpdateView();
		}

		public string ShareButtonSource
        {
            get
            {
                return ConfigurationSettings.ShareGuaranteesImage;
            }
        }

		public ICommand ChangeCardCommand
		{
			get { 
				// With one card or none, the binding gets no command at all. Otherwise each read
				// creates a new command.
				return (IsButtonChangeCardVisible == false) ? null : new Command(async () =>
				{
					if (MainViewModel.Cards.Count() > 1)
					{
						await PopupNavigation.Instance.PushAsync(MainViewModel.YearSelectionPopup);
						// After the card popup has been awaited, the card and guarantees are
						// refreshed, then the search is cleared, which re-runs the filter through
						// FilterSearchText.
						UpdateCard();
                        FilterSearchText = string.Empty;
					}
				});
			}
		}

		public ICommand ChangeBeneficiaryCommand
		{
			get
			{
				return new Command(async () =>
				{
					INavigationService nav = Mvx.GetSingleton<INavigationService>();
					await Navigation.PushAsync(new BeneficiaryListPage(this));
				});
			}
		}

        public ICommand ShareRightsCommand
        {
            get
            {
                return new Command(async () =>
				{
					INavigationService nav = Mvx.GetSingleton<INavigationService>();

					// The share page is opened only if a well-known host answers; otherwise an
					// alert asks the user to check their connection.
					if(Mvx.Resolve<IReachability>().IsHostReachable("https://www.google.com"))
					{
						
						// Check if another ShareRightsPage is already opened
						if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1].GetType().Name != "ShareRightsPage")
						{
							await Navigation.PushAsync(new ShareRightsPage(this, CurrentCard));
						}
					}
					else
					{
						await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Impossible de partager vos droits", "Veuillez vérifier votre connexion internet", "Ok");
					}
                });
            }
        }

		#region Searchbar

		public string FilterSearchText
		{
			get
			{
				return _filterSearchText;
			}

			set
			{
				// The comparison runs before null becomes empty, so assigning null while the text
				// is empty still raises a change and runs the search.
				if (_filterSearchText != value)
				{
					_filterSearchText = value ?? string.Empty;
					_isResearchMode = _filterSearchText == string.Empty ? false : true;
					RaisePropertyChanged(() => FilterSearchText);

					// CanExecuteSearchCommand always returns true, so every change of the text
					// triggers a refilter.
					if (SearchBarCommand.CanExecute(null))
					{
						SearchBarCommand.Execute(null);
					}
				}
			}
		}


		public ICommand SearchBarCommand
		{
			get
			{
				// Created on first access and cached, so the same command instance is returned
				// afterwards.
				_searchBarCommand = _searchBarCommand ?? new Command(DoSearchCommand, CanExecuteSearchCommand);

				return _searchBarCommand;
			}
		}

		void DoSearchCommand()
		{
            // The filtering lives in the ListGuaranteeBindables getter; this notification makes
            // the view read it again.
            RaisePropertyChanged(() => ListGuaranteeBindables);
		}

		bool CanExecuteSearchCommand()
		{
			return true;
		}

		
		private bool ExistData(string filter, Garanty gar)
		{
			// Same matching rule as ExistDataGuarantee, applied to a Garanty; the label must not
			// be null because Contains is called on it.
			string text = RemoveAccent(filter).ToLower();
			string resultLabel = RemoveAccent(gar.Label).ToLower();
			string resultDescription = RemoveAccent(gar.Description ?? string.Empty).ToLower();

            return resultLabel.Contains(text) || resultDescription.Contains(text);
		}

        /// <summary>
        /// A guarantee matches when the filter, with accents removed and lowercased, appears in its
        /// label or description, a missing description counting as empty. An empty filter matches
        /// every guarantee, because Contains("") is always true.
        /// </summary>
        private bool ExistDataGuarantee(string filter, GuaranteeBindable gar)
        {
            string text = RemoveAccent(filter).ToLower();
            string resultLabel = RemoveAccent(gar.Label).ToLower();
            string resultDescription = RemoveAccent(gar.Description ?? string.Empty).ToLower();

            return resultLabel.Contains(text) || resultDescription.Contains(text);
        }

		string RemoveAccent(string text)
		{
			// The two tables are matched by position, so both must keep the same length and order;
			// each accented letter in the first is replaced by the letter at the same index in the
			// second, for example "é" becomes "e". Letters not in the table are left as they are.
			for (int i = 0; i < charWithAccent.Length; i++)
			{
				if (text.Contains(charWithAccent[i]))
				{
					text = text.Replace(charWithAccent[i], charWithoutAccent[i]);
				}
			}

            return text;
		}
        private static string[] charWithAccent = { "À", "Â", "Ä", "Ç", "É", "È", "Ê", "Ë", "Î", "Ï", "Ô", "Ö", "Ù", "Û", "Ü", "Ÿ", "à", "â", "ä", "ç", "é", "è", "ê", "ë", "î", "ï", "ô", "ö", "ù", "û", "ü", "ÿ" };
		private static string[] charWithoutAccent = { "A", "A", "A", "C", "E", "E", "E", "E", "I", "I", "O", "O", "U", "U", "U", "Y", "a", "a", "a", "c", "e", "e", "e", "e", "i", "i", "o", "o", "u", "u", "u", "y" };

		#endregion
	}
}
