/*
 * Base view model for Xamarin.Forms pages that implements INotifyPropertyChanged itself rather
 * than deriving from MvxViewModel. It exposes container services, Title, IsBusy and Partner. It
 * also offers a store-update flow: UpdateAndReinitializeApp asks or tells the user, opens the
 * store, and on acceptance restarts the UI from LoadingPage. All the raising helpers except
 * OnPropertyChanged go through the virtual RaisePropertyChanged(PropertyChangedEventArgs), so an
 * override of that method sees those notifications.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Acr.UserDialogs;
using ValtaRen.Core.Analytics;
using ValtaRen.Core.Database;
using ValtaRen.Core.Interfaces;
using ValtaRen.Core.Model;
using ValtaRen.Core.Resources;
using ValtaRen.Core.Security.Data;
using ValtaRen.Core.Views;
using FreshEssentials;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;
using Xamarin.Essentials;
using Xamarin.Forms;
using static MvvmCross.Platform.Core.MvxPropertyNameExtensionMethods;

namespace ValtaRen.Core.ViewModels
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        string _title;
        bool _isBusy;
        Partner _partner;

        public IUserDialogs Dialogs => Mvx.GetSingleton<IUserDialogs>();
        public ISQLiteService SQLiteService => Mvx.GetSingleton<ISQLiteService>();
        public IWebService Webservice => Mvx.Resolve<IWebService>();
        /// <summary>
        /// Used by UpdateApp to open the store page.
        /// </summary>
        public IReachability Reachability => Mvx.Resolve<IReachability>();
        public Partner Partner
        {
            get => _partner;
            set
            {
                _partner = value;
                RaisePropertyChanged("Partner");
            }
        }
        /// <summary>
        /// Opens a new connection on each read; the caller owns it and must dispose it.
        /// </summary>
        public SQLiteConnectionSecure ConnexionSecure => SQLiteService.CreateConnection();

        #region Constructors
        public BaseViewModel()
        {
        }
        #endregion


        #region Getters / Setters
        public string Title
        {
            get => _title;
            set { _title = value; RaisePropertyChanged(() => Title); }
        }
        public bool IsBusy
        {
            get => _isBusy;
            set { _isBusy = value; RaisePropertyChanged(() => IsBusy); }
        }
        #endregion
        #region Statics
        public static bool HasBeenConnected()
        {
            using (SQLiteConnectionSecure connection = Mvx.Resolve<ISQLiteService>().CreateConnection())
            {
                var userLoginDao = new UserLoginDao(connection);
                return userLoginDao.HasBeenConnected();
            }
        }

        public static void LogTrace(string text, MvxTraceLevel level)
        {
            Mvx.Trace(level, text);
        }
        public static void LogTrace(string text)
        {
            Mvx.Trace(text);
        }
        #endregion


        #region Methods
        /// <summary>
        /// Returns whether the user went ahead with the update; only then is the main page
        /// replaced, after the store has been opened.
        /// </summary>
        public async Task<bool> UpdateAndReinitializeApp(bool canRefuseUpdate)
        {
            var doUpdate = await UpdateApp(canRefuseUpdate);
            if (doUpdate)
            {
                ReinitializeApp();
            }
            return doUpdate;
        }

        private async Task<bool> UpdateApp(bool canRefuseUpdate)
        {
            bool doUpdate = true;

            // When refusal is allowed, a confirm dialog with OK and Later decides. Otherwise an
            // alert with only OK is shown, and doUpdate stays true after it is dismissed.
            if (canRefuseUpdate)
            {
                doUpdate = await Dialogs.ConfirmAsync(AppResources.Versioning_DownloadNewVersion
                    , AppResources.Versioning_NewVersionAvailable
                    , AppResources.OK
                    , AppResources.Common_Later);
            }
            else
            {
                await Dialogs.AlertAsync(AppResources.Versioning_DownloadNewVersion
                    , AppResources.Versioning_NewVersionAvailable
                    , AppResources.OK);
            }

            if (doUpdate)
            {
                // Starts from AppInfo.PackageName. On Android and iOS it is replaced by a fixed
                // per-platform value, and other platforms keep the AppInfo value.
                var PackageName = AppInfo.PackageName;
                if (Device.RuntimePlatform == "Android")
                {
                    PackageName = "YOUR_ANDROID_PACKAGE_NAME";
                }
                else if (Device.RuntimePlatform == "iOS")
                {
                    PackageName = "YOUR_APP_STORE_ID";
                }

                Reachability.OpenStore(PackageName);
            }
            return doUpdate;
        }

        private void ReinitializeApp()
        {
            // A new NavigationPage as MainPage discards the current navigation stack, so the app
            // restarts from LoadingPage.
            Application.Current.MainPage = new NavigationPage(new LoadingPage());
        }
        #endregion


        #region Property Raising
        /// <summary>
        /// An empty property name tells listeners that every property changed; one shared instance
        /// is reused for all such calls.
        /// </summary>
        static readonly PropertyChangedEventArgs AllPropertiesChanged = new PropertyChangedEventArgs(string.Empty);

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the event directly, not through the virtual
        /// RaisePropertyChanged(PropertyChangedEventArgs), so overrides of that method do not see
        /// these calls.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Raises the property changed.
        /// </summary>
        /// <param name='property'>
        /// Property.
        /// </param>
        public void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            // Uses the MvvmCross extension brought in by the static using, which reads the member
            // name from the lambda: () => Title gives "Title".
            var name = this.GetPropertyNameFromExpression(property);
            RaisePropertyChanged(name);
        }

        /// <summary>
        /// Raises the property changed.
        /// </summary>
        /// <param name='whichProperty'>
        /// Which property.
        /// </param>
        public void RaisePropertyChanged([CallerMemberName] string whichProperty = "")
        {
            // Called with no argument, the compiler passes the caller's member name, for example
            // "Title" from inside Title's setter.
            var changedArgs = new PropertyChangedEventArgs(whichProperty);
            RaisePropertyChanged(changedArgs);
        }

        /// <summary>
        /// Raises the all properties changed.
        /// </summary>
        public virtual void RaiseAllPropertiesChanged()
        {
            RaisePropertyChanged(AllPropertiesChanged);
        }

        /// <summary>
        /// Raises the property changed.
        /// </summary>
        /// <param name='changedArgs'>
        /// Changed arguments.
        /// </param>
        public virtual void RaisePropertyChanged(PropertyChangedEventArgs changedArgs)
        {
            // With no subscribers, the null-conditional makes this do nothing.
            PropertyChanged?.Invoke(this, changedArgs);
        }

        /// <summary>
        /// Uses the type's default equality; for example, storing 3 over 3 returns false and raises
        /// nothing.
        /// </summary>
        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
                return false;

            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }
        #endregion
    }
}
