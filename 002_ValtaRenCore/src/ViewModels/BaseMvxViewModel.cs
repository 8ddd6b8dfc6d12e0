/*
 * MvvmCross-based base view model that exposes shared services looked up in the Mvx container on
 * every access. It also provides Title and IsBusy with change notification, and static helpers to
 * check whether a user has logged in before and to write trace messages. Each read of
 * ConnexionSecure opens a new connection, which the caller then owns and must dispose.
 */
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using ValtaRen.Core.Database;
using ValtaRen.Core.Interfaces;
using ValtaRen.Core.Model;
using FreshEssentials;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;
using static MvvmCross.Platform.Core.MvxPropertyNameExtensionMethods;
using Acr.UserDialogs;
using ValtaRen.Core.Security.Data;

namespace ValtaRen.Core.ViewModels
{
    public class BaseMvxViewModel : MvxViewModel, INotifyPropertyChanged
    {
        string _title;
        bool _isBusy;

        public BaseMvxViewModel()
        {
        }

        /// <summary>
        /// Dialogs and SQLiteService come back as singletons, while Webservice uses Resolve, whose
        /// lifetime depends on how the service was registered.
        /// </summary>
        public IUserDialogs Dialogs => Mvx.GetSingleton<IUserDialogs>();
        public ISQLiteService SQLiteService => Mvx.GetSingleton<ISQLiteService>();
        public IWebService Webservice => Mvx.Resolve<IWebService>();

        public string Title
        {
            get => _title;
            set { _title = value; RaisePropertyChanged(() => Title); }
        }

        public bool IsBusy
        {
            get => _isBusy;
            set { _isBusy = value; RaisePropertyChanged(()=>IsBusy); }
        }

        /// <summary>
        /// Creates a fresh connection on each read; the caller must dispose it.
        /// </summary>
        public SQLiteConnectionSecure ConnexionSecure => SQLiteService.CreateConnection();

        public static bool HasBeenConnected()
        {
            // Static so it can be called without an instance; it opens its own connection and
            // disposes it after the query.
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
        
    }
}
