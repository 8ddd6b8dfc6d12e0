/*
 * Drives a map screen that searches for professionals around the user's position or around a
 * chosen city or department, with the state kept in a shared view model. On appearing, the page
 * checks the location permission, loads the position, and recentres the map one second later. Text
 * typed in the city or department entries is throttled and then fills a suggestion list through
 * PerformSearch. Tapping a suggestion writes it back into the entry without starting another
 * search. The search button replaces the map pins with the results, and tapping a pin fills the
 * slide-out detail view, which asks to be closed through the "fermerDetail" message.
 */
using ValtaRen.Core.Analytics;
using ValtaRen.Core.Helpers;
using ValtaRen.Core.Model;
using ValtaRen.Core.Resources;
using ValtaRen.Core.Services;
using ValtaRen.Core.ViewModels;
using Acr.UserDialogs;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using SlideOverKit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Xamarin.Forms.Xaml;

namespace ValtaRen.Core.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MainLocalisationView : BaseMenuContainerPage
	{
		private MainLocalisationViewModel _viewModel;
		public MainLocalisationViewModel ViewModel { get => _viewModel; set => _viewModel = value; }

		/// <summary>
		/// Holds the cancellation source of the pending search. SearchBarDelay_TextChanged swaps it
		/// on each keystroke, so only the delay started by the latest change can reach
		/// PerformSearch.
		/// </summary>
		CancellationTokenSource throttleCts = new CancellationTokenSource(); 

		/// <summary>
		/// Kept so that the previous lambda can be detached before a new one is attached in
		/// OnAppearing.
		/// </summary>
		ConnectivityChangedEventHandler connectivityChanged;

		public MainLocalisationView(MainViewModel mainViewModel, string codeGaranty = null, string labelGaranty = null)
		{
			InitializeComponent();

			ViewModel = new MainLocalisationViewModel(mainViewModel);

			BindingContext = ViewModel;
			// The detail view gets the same view model, so it sees the CurrentPin that this page
			// sets.
			SlideMenu = new DetailLocalisationView(ViewModel);
			
			ViewModel.CodeGarantySelected = codeGaranty;
			ViewModel.LabelGarantySelected = labelGaranty;

			// The map starts on the default position at zoom 5 until RecentrerMapAtPosition moves
			// the camera.
			map.InitialCameraUpdate = CameraUpdateFactory.NewPositionZoom(GeolocationService.DefaultPosition, 5);
		}

		protected async override void OnAppearing()
		{
			base.OnAppearing();

			ViewModel.MainViewModel.Title = AppResources.MainPage_NavBar_Localisation;

			DependencyService.Get<IGAService>().Track_App_Page("LocaliserPS");
			ViewModel.Initialize();
			// When permission is already granted, this also turns on the location layer and loads
			// the position before the call to InitializePosition below.
			await TestPermission();

			// This handler is renewed on every appearance and kept while the page is hidden, so
			// that it follows the network throughout, attached only once.
			CrossConnectivity.Current.ConnectivityChanged -= connectivityChanged;
			CrossConnectivity.Current.ConnectivityChanged += connectivityChanged = (sender, args) =>
			{
				ViewModel.LostInternetConnection = !CrossConnectivity.Current.IsConnected;
			};

			// This is subscribed on each appearance and removed in OnDisappearing, so the close
			// request is handled only while the page is shown. Closing also clears the view
			// model's current pin.
			MessagingCenter.Subscribe<DetailLocalisationView>(this, "fermerDetail", (sender) => {
				HideMenu();
				ViewModel.SetRenvefenPinFromPin(null);
			});
			await ViewModel.InitializePosition();

			// Returning false makes this a one-shot timer: the map is recentred once, one second
			// after the position has been loaded.
			Device.StartTimer(new TimeSpan(0, 0, 1), () =>
			{
				RecentrerMapAtPosition();
				return false;
			});
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0060:Supprimer le paramètre inutilisé", Justification = "<En attente>")]
		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			MessagingCenter.Unsubscribe<DetailLocalisationView>(this, "fermerDetail");
		}

		/// <summary>
		/// Turning the switch on clears the typed location and city. The switch then stays in the
		/// requested state only if GPS is enabled and permission is granted; otherwise it is forced
		/// off. On Android, turning it on with GPS off also shows an alert asking the user to
		/// enable GPS.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0051:Supprimer les membres privés non utilisés", Justification = "<En attente>")]
		private async void Handle_Toggled(object sender, ToggledEventArgs e)
		{
			if (e.Value == true)
			{
				ViewModel.Location = null;
				ViewModel.EnteredCity = null;

			}



			PermissionStatus permissionStatus = await GeolocationService.RequestLocalisationPermissionAsync();

			Console.WriteLine("IsEnabled : " + GeolocationService.IsGPSEnabled() + " - IsAvailable : " + GeolocationService.IsGPSAvailable());
			if (GeolocationService.IsGPSEnabled() && permissionStatus == PermissionStatus.Granted)
			{
				ViewModel.IsNearToggled = e.Value;
			}
			else
			{
				if (Device.RuntimePlatform == Device.Android && !GeolocationService.IsGPSEnabled() && e.Value)
				{
					Dialogs.AlertAsync(AppResources.MainLocalisation_Message_ActivateGPS, AppResources.MainLocalisation_Titre_ActivateGPS);
				}
				ViewModel.IsNearToggled = false;
			}
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0051:Supprimer les membres privés non utilisés", Justification = "<En attente>")]
		private void OnClickPin(object sender, PinClickedEventArgs e)
		{
			// The local pin is the same object as e.Pin, so the view model receives it with its
			// label and address already cleared.
			Pin pin = e.Pin;
			e.Pin.Label = null;
			e.Pin.Address = null;
			map.SelectedPin = null;

			// The view model builds CurrentPin from the tapped pin, and the detail view is then
			// filled from CurrentPin before it slides in.
			ViewModel.SetRenvefenPinFromPin(pin);

            var detailView = (DetailLocalisationView)SlideMenu;
            detailView.SetCurrentPin(ViewModel.CurrentPin);
            detailView.InitView();

			ShowMenu();
		}

		/// <summary>
		/// Shared by both entries. An emptied entry clears its selection at once, while the search
		/// waits MainViewModel.DelayBeforeSearchingEnteredCharacters milliseconds. Typing "Par"
		/// quickly therefore runs one search, for "Par".
		/// </summary>
		void SearchBarDelay_TextChanged(object sender, TextChangedEventArgs e)
		{
        
			// A null Text gives null here, which is not equal to 0, so only an empty string clears
			// the selection.
			if (((Entry)sender).Text?.Length == 0)
			{
				if (sender == city_Entry)
				{
					ViewModel.SelectedCity = null;
				}
				else if (sender == Department_Entry)
				{
					ViewModel.SelectedDepartment = null;
				}
			}
            
			// Exchange installs a fresh source and cancels the old one. The old delay then ends as
			// canceled, and OnlyOnRanToCompletion skips its continuation.
			Interlocked.Exchange(ref throttleCts, new CancellationTokenSource()).Cancel();
			// The token is read after the exchange, so it belongs to the new source. The
			// continuation is scheduled on the current synchronization context, so PerformSearch
			// runs there.
			Task.Delay(TimeSpan.FromMilliseconds(MainViewModel.DelayBeforeSearchingEnteredCharacters), throttleCts.Token)  // throttle time
				.ContinueWith(return_task =>
				{
               PerformSearch(sender, e.NewTextValue);
               
				},
				CancellationToken.None,
				TaskContinuationOptions.OnlyOnRanToCompletion,
				TaskScheduler.FromCurrentSynchronizationContext());
		}

		/// <summary>
		/// The department's ToString text goes into the entry while the handler is detached, so
		/// this change starts no new search, and the list is then hidden.
		/// </summary>
		private void DepartmentListView_OnItemTapped(object sender, ItemTappedEventArgs e)
		{
			ViewModel.SelectedDepartment = e.Item as Department;
			var val = e.Item.ToString();

			Department_Entry.TextChanged -= SearchBarDelay_TextChanged;
			Department_Entry.Text = val;
			Department_Entry.TextChanged += SearchBarDelay_TextChanged;
			ViewModel.DepartmentsListViewVisibility = false;

		}

		/// <summary>
		/// Same pattern as for departments: the handler is detached so that filling the entry with
		/// the chosen city does not search again.
		/// </summary>
		private void cityListView_ItemTapped(object sender, ItemTappedEventArgs e)
		{
			ViewModel.SelectedCity = e.Item as City;
			var val = e.Item.ToString();

			city_Entry.TextChanged -= SearchBarDelay_TextChanged;
			city_Entry.Text = val;
			city_Entry.TextChanged += SearchBarDelay_TextChanged;
			ViewModel.CityListViewVisibility = false;
		}

		/// <summary>
		/// Focusing the department entry selects its text and clears the city criteria, so that
		/// only one kind of place is active at a time.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0051:Supprimer les membres privés non utilisés", Justification = "<En attente>")]
		private void DepartmentEntry_Focused(object sender, FocusEventArgs e)
		{
			SelectText(sender);
			ViewModel.EnteredCity = null;

			ViewModel.SelectedCity = null;



		}
		/// <summary>
		/// Focusing the city entry selects its text and clears the location and the selected
		/// department.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0051:Supprimer les membres privés non utilisés", Justification = "<En attente>")]
		private void CityEntry_Focused(object sender, FocusEventArgs e)
		{
			SelectText(sender);
			ViewModel.Location = null;
			ViewModel.SelectedDepartment = null;
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0051:Supprimer les membres privés non utilisés", Justification = "<En attente>")]
		private async void BehindSwitch_Clicked(object sender, EventArgs e)
		{
			// The permission flow runs again only while the around-me switch is disabled. When the
			// switch is already enabled, a click does nothing here.
			if (!ViewModel.SwitchAroundMeEnable)
			{
				await TestPermission();
			}
		}

		/// <summary>
		/// Returns false only when the status is known and not granted, which makes TestPermission
		/// offer the settings. Unknown starts a request without awaiting it and returns true at
		/// once. Granted turns on the location layer, loads the position, and enables the switch
		/// while leaving it off.
		/// </summary>
		private async Task<bool> CheckPermissionLocalisationGrantedAndConfigMap()
		{
			var localisationPermissionStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location);
			if (localisationPermissionStatus == PermissionStatus.Unknown)
			{
				AskForLocalisationPermission();
				return true;
			}
			else if (localisationPermissionStatus != PermissionStatus.Granted)
			{
				ViewModel.IsNearToggled = false;
				ViewModel.SwitchAroundMeEnable = false;
				return false;
			}
			map.MyLocationEnabled = true;
			await ViewModel.InitializePosition();
			ViewModel.SwitchAroundMeEnable = true;
			ViewModel.IsNearToggled = false;
			return true;
		}

		/// <summary>
		/// Because this is async void, the caller continues before the user answers. The map and
		/// switch are updated when the request completes.
		/// </summary>
		private async void AskForLocalisationPermission()
		{
			var localisationPermissionStatus = await GeolocationService.RequestLocalisationPermissionAsync();
			if (localisationPermissionStatus == PermissionStatus.Granted)
			{
				await ViewModel.InitializePosition();
				map.MyLocationEnabled = true;
				ViewModel.SwitchAroundMeEnable = true;
				ViewModel.IsNearToggled = false;

			}
			else
			{
				ViewModel.IsNearToggled = false;
				ViewModel.SwitchAroundMeEnable = false;
			}
		}

		/// <summary>
		/// After a refusal, iOS shows the confirm dialog directly. Android waits one second with a
		/// one-shot timer and shows the dialog through TestPermission2 on a started task.
		/// Confirming opens the app settings.
		/// </summary>
		private async Task TestPermission()
		{
			
			if (!(await CheckPermissionLocalisationGrantedAndConfigMap()))
			{
				if (Device.RuntimePlatform == Device.iOS)
				{
					var result = await Dialogs.ConfirmAsync(AppResources.LoginPage_LocationAutorisation_Texte, AppResources.LoginPage_LocationAutorisation_Title, AppResources.LoginPage_LocationAutorisation_BtnGo_Texte, AppResources.Cancel);
					{
						if (result)
						{
							DependencyService.Get<IApplicationSettings>().AccessToSettings();
						}
					}
				}
				else if (Device.RuntimePlatform == Device.Android)
				{
					Device.StartTimer(new TimeSpan(0, 0, 1), () =>
					{
						Task.Factory.StartNew(async () =>
						{
							await TestPermission2();
						});
						return false;
					});
				}
			}
			return;
		}

		/// <summary>
		/// Always returns false. Its only effects are the dialog and, when the user confirms,
		/// opening the settings.
		/// </summary>
		private async Task<bool> TestPermission2()
		{
			var result = await Dialogs.ConfirmAsync(AppResources.LoginPage_LocationAutorisation_Texte, AppResources.LoginPage_LocationAutorisation_Title, AppResources.LoginPage_LocationAutorisation_BtnGo_Texte, AppResources.Cancel);
			{
				if (result)
				{
					DependencyService.Get<IApplicationSettings>().AccessToSettings();
				}
				return false;
			}
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0051:Supprimer les membres privés non utilisés", Justification = "<En attente>")]
		private async void SearchProfessionals(object sender, EventArgs e)
		{
			// Does nothing until the form is complete.
			if(!ViewModel.FormulaireComplet)
			{
				return;
			}

            using (IProgressDialog dialog = Acr.UserDialogs.UserDialogs.Instance.Loading(AppResources.MainLocalisationPage_Searching))
			{
				

				DependencyService.Get<IGAService>().Track_App_Event(GAConstantes.EVENT_TYPE_ACTION, GAConstantes.EVENT_ACTION_RECHERCHEPS, null);
				// The loading dialog is passed to the view model, and it is hidden here once the
				// map has been updated.
				List<Pin> pins = await ViewModel.GetListProfessionnalsNear(dialog);

				ViewModel.CurrentPin = null;
				// Old pins are removed even when the result is null, which leaves an empty map.
				map.Pins.Clear();
				if (pins != null)
				{
					foreach (var p in pins)
					{
						map.Pins.Add(p);
					}

					if (pins.Count > 0)
					{
						// When no position is known (0,0) or the search is not around the user,
						// the map centres on the first result. A search around the user keeps the
						// user's own position as the centre.
						if((ViewModel.CurrentPosition.Latitude == 0 && ViewModel.CurrentPosition.Longitude == 0) || !ViewModel.IsNearToggled)
							{
							ViewModel.CurrentPosition = pins[0].Position;
						}
					}
				}

				RecentrerMapAtPosition();

				dialog.Hide();
			}
		}

		/// <summary>
		/// A position of (0,0) or the default position counts as unknown and shows the default
		/// position with a 500 km radius. Otherwise the map centres on the current pin if there is
		/// one, else on the current position, with a radius of ViewModel.Rayon metres.
		/// </summary>
		private void RecentrerMapAtPosition()
		{
			if ((ViewModel.CurrentPosition.Latitude == 0 && ViewModel.CurrentPosition.Longitude == 0) || ViewModel.CurrentPosition == GeolocationService.DefaultPosition)
			{
				ViewModel.CurrentPosition = GeolocationService.DefaultPosition;
				map.MoveToRegion(MapSpan.FromCenterAndRadius(ViewModel.CurrentPosition, Distance.FromMeters(500000)), true);
			}
			else
			{
				if(ViewModel.CurrentPin != null)
				{
					map.MoveToRegion(MapSpan.FromCenterAndRadius(ViewModel.CurrentPin.Position, Distance.FromMeters(ViewModel.Rayon)), true);
				}
				else
				{
					map.MoveToRegion(MapSpan.FromCenterAndRadius(ViewModel.CurrentPosition, Distance.FromMeters(ViewModel.Rayon)), true);
				}

			}
		}

		#region Méthode de recherche
		private async void PerformSearch(object sender, string FilterString)
		{
			// The search runs when either entry holds at least 2 characters, since the test checks
			// both entries. For example, "7" alone hides both lists, while "75" searches.
			if ((!string.IsNullOrEmpty(Department_Entry.Text) && Department_Entry.Text.Length >= 2) || (!string.IsNullOrEmpty(city_Entry.Text) && city_Entry.Text.Length >= 2))
			{
				if (sender == Department_Entry)
				{
					departmentsListView.BeginRefresh();
					try
					{
						// The filter is upper-cased before the query.
						ViewModel.Departments = await ViewModel.UpdateDepartments(FilterString.ToUpper());
						int nbDepartments = ViewModel.Departments.Count;

						ViewModel.DepartmentsListViewHeight = SetListViewHeight(nbDepartments);
						ViewModel.DepartmentsListViewVisibility = (nbDepartments > 0) ? true : false;

					}
					catch (Exception)
					{
						// Any failure just hides the list, and EndRefresh still runs after the
						// catch.
						ViewModel.DepartmentsListViewVisibility = false;
					}

					departmentsListView.EndRefresh();

				}
				else
				{
					if (sender == city_Entry)
					{
						cityListView.BeginRefresh();
						try
						{
							int pop;
							// Cities are ordered by Population parsed as an integer, largest
							// first. Values that cannot be parsed count as 0 and go last.
							var cities = (await ViewModel.UpdateCities(FilterString.ToUpper())).OrderByDescending(c => int.TryParse(c.Population, out pop) ? pop : 0);
							var citiesWithValidPostalCode = new List<City>();
							foreach (City city in cities)
							{
								// A city with several postal codes becomes one row per code,
								// narrowed to SearchedPostalCode when one is set. For example, a
								// city with 3 codes gives 3 rows, or 1 row if a code was searched.
								// The narrowing also replaces the original city's PostalCodes.
								if (city.PostalCodes.Count > 1)
								{
									if (!string.IsNullOrWhiteSpace(city.SearchedPostalCode))
									{
										city.PostalCodes = new List<string> { city.SearchedPostalCode };
									}

									foreach (var validPostalCode in city.PostalCodes)
									{
										var cityPostalCode = new City
										{
											CodeInsee = city.CodeInsee,
											DepartmentCode = city.DepartmentCode,
											Name = city.Name,
											Population = city.Population,
											PostalCodes = new List<string> { validPostalCode },
											RegionCode = city.RegionCode,
											SearchedPostalCode = city.SearchedPostalCode
										};
										citiesWithValidPostalCode.Add(cityPostalCode);
									}
								}
								else
								{
									citiesWithValidPostalCode.Add(city);
								}
							}
							// The cap of 10 applies after splitting, so one city with many codes
							// can fill the whole list.
							ViewModel.Cities = citiesWithValidPostalCode.Take(10).ToList();


							int nbCities = ViewModel.Cities.Count;
							ViewModel.CityListViewHeight = SetListViewHeight(nbCities);
							ViewModel.CityListViewVisibility = (nbCities > 0) ? true : false;
						}
						catch (Exception)
						{
							ViewModel.CityListViewVisibility = false;
						}

						cityListView.EndRefresh();
					}
				}
			}
			else
			{
				ViewModel.DepartmentsListViewVisibility = false;
				ViewModel.CityListViewVisibility = false;
			}

		}

		private void SelectText(object sender)
		{
			// Posted to the main thread. It selects the whole text, or nothing when Text is null.
			this.Dispatcher.BeginInvokeOnMainThread(() =>
			{
				((Entry)sender).CursorPosition = 0;
				((Entry)sender).SelectionLength = ((Entry)sender).Text != null ? ((Entry)sender).Text.Length : 0;
			});
		}

		/// <summary>
		/// Each row gets 60 units of height, capped at 320: 3 results give 180, and 6 or more give
		/// 320.
		/// </summary>
		private double SetListViewHeight(int nbOfResults)
		{
			return Math.Min(320, nbOfResults * 60);
		}
		#endregion
	}
}
