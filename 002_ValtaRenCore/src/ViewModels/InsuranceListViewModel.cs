/*
 * Holds a list of partners and the state for showing it. LoadData reads every partner stored in
 * the local SQLite database into an observable collection. Assigning that collection raises change
 * notification for ListPartners so bound views refresh. The model also exposes a fixed background
 * image name and the startup flag passed to the constructor.
 */
using System.Collections.ObjectModel;
using ValtaRen.Core.Database;
using ValtaRen.Core.Model;
using ValtaRen.Core.Security.Data;

namespace ValtaRen.Core.ViewModels
{
    public class InsuranceListViewModel : BaseViewModel
    {
        public ObservableCollection<Partner>  _listPartners;
        public bool ShownFromStartup { get;set;}

        string _image = "background.png";

        public InsuranceListViewModel(bool shownFromStartup)
        {
            ShownFromStartup = shownFromStartup;
        }

        /// <summary>
        /// The connection stays open only while the partners are read. IsBusy is cleared in the
        /// finally block, so a failing read still ends the busy state before its exception
        /// propagates to the caller.
        /// </summary>
        public void LoadData()
        {
            IsBusy = true;
            try
            {
                using (SQLiteConnectionSecure connexion = SQLiteService.CreateConnection())
                {
                    PartnerDao partnerDao = new PartnerDao(connexion);
                    var partnersLoaded = partnerDao.GetAll();
                    ListPartners = new ObservableCollection<Partner>(partnersLoaded);

                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        public ObservableCollection<Partner> ListPartners
        {
            get
            {
                return _listPartners;
            }
            set
            {
                // Notification is raised only when a different collection instance is assigned.
                // Edits inside the same instance are reported by the ObservableCollection itself.
                if (_listPartners != value)
                {
                    _listPartners = value;
                    RaisePropertyChanged(() => ListPartners);
                }
            }
        }
        public string Image { get { return _image; } }
    }
}
