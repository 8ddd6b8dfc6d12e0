using Xamarin.Forms;

namespace ValtaRen.Core.Views
{
    /// <summary>
    /// Hack to appel public OnAppearing and OnDisappearing function
    /// </summary>
    public class BaseContentPage : Xamarin.Forms.ContentPage
    {
        /// <summary>
        /// Appears
        /// </summary>
        public void SendAppearing()
        {
            // OnAppearing is protected in ContentPage, so outside code reaches it only through
            // this public wrapper.
            this.OnAppearing();
        }

        /// <summary>
        /// Disappears
        /// </summary>
        public void SendDisappearing()
        {
            this.OnDisappearing();
        }
    }
}
