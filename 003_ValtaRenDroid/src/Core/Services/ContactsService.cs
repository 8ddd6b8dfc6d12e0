/*
 * Opens Android's contact insert screen with the selected pin's details already filled in; the
 * user still saves the contact there.
 */
using Android.Content;
using Android.Provider;
using Plugin.CurrentActivity;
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
            var intent = new Intent(ContactsContract.Intents.Insert.Action);
            // The RawContacts content type makes the system open its editor for a new contact.
            intent.SetType(ContactsContract.RawContacts.ContentType);
            intent.PutExtra(ContactsContract.Intents.Insert.Name, pinSelected.Label);
            intent.PutExtra(ContactsContract.Intents.Insert.JobTitle, pinSelected.Job);
            intent.PutExtra(ContactsContract.Intents.Insert.Phone, pinSelected.OfficeNumber);
            intent.PutExtra(ContactsContract.Intents.Insert.SecondaryPhone, pinSelected.MobileNumber);
            // Street and place are joined with one space into the single postal field.
            intent.PutExtra(ContactsContract.Intents.Insert.Postal, pinSelected.AdressComplete + " " + pinSelected.LocationComplete);
            // Started from the activity in the foreground, so CrossCurrentActivity must hold one.
            CrossCurrentActivity.Current.Activity.StartActivity(intent);
        }
    }
}
