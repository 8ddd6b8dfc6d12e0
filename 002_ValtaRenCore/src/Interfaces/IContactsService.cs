/*
 * Contract with one method that saves a selected RenvefenPin as a contact.
 */
using ValtaRen.Core.Controls;

namespace ValtaRen.Core.Interfaces
{
    public interface IContactsService
    {
        void SaveContact(RenvefenPin pinSelected);
    }
}
