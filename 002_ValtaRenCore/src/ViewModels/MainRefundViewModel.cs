/*
 * Loads every stored refund from SQLite and exposes both the flat list and the month-grouped lists
 * for the refund page. LoadData sets IsBusy around the database read and the grouping. The logo
 * comes from configuration when IsMB is set, and otherwise from the partner's square URL.
 */
using ValtaRen.Core.Database;
using ValtaRen.Core.Model;
using ValtaRen.Core.Resources;
using ValtaRen.Core.Security;
using System.Collections.Generic;
using Xamarin.Forms;
using ValtaRen.Core.Security.Data;
using MvvmCross.Platform;

namespace ValtaRen.Core.ViewModels
{
    public class MainRefundViewModel : BaseViewModel
    {
        private MainViewModel _mainViewModel;
        public List<Refund> _refundList;
        public List<List<Refund>> _refundListOfList;
        
        public static IConfigurationSettings ConfigurationSettings => Mvx.GetSingleton<IConfigurationSettings>();

        /// <summary>
        /// Navigation is only stored here; nothing in this class uses it.
        /// </summary>
        public MainRefundViewModel(MainViewModel mainViewModel, INavigation navigation)
        {
            MainViewModel = mainViewModel;
            Partner = mainViewModel.Partner;
            Navigation = navigation;
        }

        public MainViewModel MainViewModel
        {
            get => _mainViewModel;
            set
            {
                _mainViewModel = value;
                RaisePropertyChanged(nameof(MainViewModel));
            }
        }

        public INavigation Navigation { get; set; }

        public string Logo
        {
            get
            {
                if (ConfigurationSettings.IsMB)
                {
                    // Unlike the procedures and rights pages, which use LogoBig, this page shows
                    // the square configured logo.
                    return ConfigurationSettings.LogoSquare;
                }
                else
                {
                    return Partner.UrlLogoSquare;
                }
            }
        }

        public List<List<Refund>> RefundListOfList
        {
            get => _refundListOfList;
            set
            {
                // The reference check means only a new list instance notifies; adding to the
                // existing list raises nothing.
                if (_refundListOfList != value)
                {
                    _refundListOfList = value;
                    RaisePropertyChanged(() => RefundListOfList);
                }
            }
        }

        public List<Refund> RefundList
        {
            get => _refundList;
            set
            {
                if (_refundList != value)
                {
                    _refundList = value;
                    RaisePropertyChanged(() => RefundList);
                }
            }
        }

        /// <summary>
        /// The connection is disposed before grouping, and the grouping works on the in-memory
        /// copy. Each call builds fresh lists, so both setters always raise their change events.
        /// </summary>
        public void LoadData()
        {
            IsBusy = true;
            using (var connection = SQLiteService.CreateConnection())
            {
                var dao = new RefundDao(connection);
                var all = dao.GetAll();
                // The result of GetAll is copied into a new List so that the grouping extension,
                // which takes a List, can be applied.
                RefundList = new List<Refund>(all);
            }
            RefundListOfList = RefundList.GroupByMonthAndYear();
            IsBusy = false;
        }
    }
}
