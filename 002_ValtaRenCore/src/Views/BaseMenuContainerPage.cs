/*
 * Base for slide-out menu pages, exposing the dialog service from the MvvmCross container.
 */
using Acr.UserDialogs;
using MvvmCross.Platform;
using SlideOverKit;

namespace ValtaRen.Core.Views
{
    public class BaseMenuContainerPage: MenuContainerPage
    {
        public IUserDialogs Dialogs
        {
            get
            {
                // Looked up on each access; nothing is cached here.
                return Mvx.GetSingleton<IUserDialogs>();
            }
        }
    }
}
