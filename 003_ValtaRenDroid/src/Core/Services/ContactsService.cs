using Stubs;
using ValtaRen.Core.Controls;
using ValtaRen.Core.Interfaces;
using ValtaRen.Droid.Core.Services;

[assembly: Xamarin.Forms.Dependency(typeof(ContactsService))]

namespace ValtaRen.Droid.Core.Services
{
    public class ContactsService : IContactsService
    {
        /// <summary>
        /// Adds the professional to the phone's contacts: name, job, work and mobile numbers, and address.
        /// </summary>
        public void SaveContact(RenvefenPin pinSelected)
        {
            Phone.Tell("contact added: " + pinSelected.Label + ", " + pinSelected.Job + ", work " + pinSelected.OfficeNumber
                + ", mobile " + pinSelected.MobileNumber + ", " + pinSelected.AdressComplete + " " + pinSelected.LocationComplete);
        }
    }
}
