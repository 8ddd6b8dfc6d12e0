/*
 * Wraps Xamarin.Forms navigation calls to push, replace, insert and pop pages. Most methods queue
 * their work with Device.BeginInvokeOnMainThread and return before it runs, so callers can't await
 * the change. Only CloseModalPage and ShowPageModal can be awaited, and CloseModalPage throws if
 * the popped modal isn't the expected page.
 */
using ValtaRen.Core.Interfaces;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;


namespace ValtaRen.Core.Services
{
    public class NavigationService : INavigationService
    {
        public async Task<Page> CloseModalPage(INavigation navigation, Page modalPage)
        {
            var poppedPage = await navigation.PopModalAsync();
            if (poppedPage != modalPage)
                throw new Exception("Modal page removed is not the page expected");
            return poppedPage;
        }

        public bool ClosePage(INavigation navigation, Page page)
        {

            // Refuses to remove the last page on the stack and returns false. Otherwise it returns
            // true before the queued removal has run.
            if (navigation.NavigationStack.Count == 1)
            {
                return false;
            }
            Device.BeginInvokeOnMainThread(() =>
            {
                navigation.RemovePage(page);
            });
            return true;
        }

        public void ShowPageAbove(INavigation navigation, Page page)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await navigation.PushAsync(page);
            });
        }

        /// <summary>
        /// Inserts nextPage below currentPage and then pops, so nextPage appears as if it had been
        /// underneath; the insert must come first.
        /// </summary>
        public void ShowPageUnder(INavigation navigation, Page currentPage, Page nextPage)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                navigation.InsertPageBefore(nextPage, currentPage);
                await navigation.PopAsync();
            });

        }
        public async Task ShowPageModal(INavigation navigation, Page modalPage)
        {
            await navigation.PushModalAsync(modalPage);
        }

        public void ShowPageOnSameLevel(INavigation navigation, Page currentPage, Page nextPage)
        {
            // Pushes before removing currentPage so the stack never empties in between, leaving
            // nextPage at the level currentPage held.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await navigation.PushAsync(nextPage);
                navigation.RemovePage(currentPage);
            });
        }

        public void CloseCurrentNavigationPage(INavigation navigation, NavigationPage page)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await page.PopToRootAsync();
            });
        }

        public void CloseNavigationPage(INavigation navigation)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await navigation.PopToRootAsync();
            });
        }
    }
}
