using System.Threading.Tasks;
using Xamarin.Forms;

namespace ValtaRen.Core.Interfaces
{
    /// <summary>
    /// Service to display modal page and close them
    /// </summary>
    public interface INavigationService
    {
        /// <summary>
        /// Each method takes the INavigation to act on, so the caller decides which stack changes.
        /// This one puts nextPage at the level of currentPage.
        /// </summary>
        void ShowPageOnSameLevel(INavigation navigation, Page currentPage, Page nextPage);

        /// <summary>
        /// Only adds a page on top, so it needs no current page as a reference.
        /// </summary>
        void ShowPageAbove(INavigation navigation, Page nextPage);

        /// <summary>
        /// currentPage is the reference point below which nextPage is placed.
        /// </summary>
        void ShowPageUnder(INavigation navigation, Page currentPage, Page nextPage);

        /// <summary>
        /// Show a modal page, clearing the actual navigation stack
        /// </summary>
        /// <param name="modalPage">Page to show modally</param>
        Task ShowPageModal(INavigation navigation, Page modalPage);

        /// <summary>
        /// Close an exisiting page
        /// </summary>
        /// <param name="page">Page to close</param>
        /// <returns>True if the page has been successfully closed, False otherwise</returns>
        bool ClosePage(INavigation navigation, Page page);

        /// <summary>
        /// Close a modal page
        /// </summary>
        /// <param name="modalPage">Modal page to close</param>
        /// <returns>The closed page</returns>
        Task<Page> CloseModalPage(INavigation navigation, Page modalPage);

        /// <summary>
        /// Close the current navigation page if it exist by pop-ing the navigation stack
        /// </summary>
        /// <param name="currentPage">Navigation page to close</param>
        void CloseCurrentNavigationPage(INavigation navigation, NavigationPage currentPage);

        /// <summary>
        /// Close one contextualised tab content page
        /// </summary>
        void CloseNavigationPage(INavigation navigation);
    }
}
