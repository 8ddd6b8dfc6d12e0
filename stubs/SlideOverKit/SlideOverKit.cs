// Stand-in for SlideOverKit (2.1): a page holding a slide-in menu view. With no renderer, showing or hiding the
// menu only records it in SlideMenuView.IsShown.
using Xamarin.Forms;

namespace SlideOverKit
{
    public enum MenuOrientation
    {
        TopToBottom,
        BottomToTop,
        LeftToRight,
        RightToLeft
    }

    public class SlideMenuView : ContentView
    {
        public bool IsFullScreen { get; set; }

        public MenuOrientation MenuOrientations { get; set; }

        public Color BackgroundViewColor { get; set; } = Color.Gray;

        public bool IsShown { get; set; }

        public void HideWithoutAnimations() => IsShown = false;
    }

    public class MenuContainerPage : ContentPage
    {
        SlideMenuView slideMenu;

        public SlideMenuView SlideMenu
        {
            get => slideMenu;
            set
            {
                slideMenu = value;
                slideMenu.Parent = this;
            }
        }

        public void ShowMenu() => SlideMenu.IsShown = true;

        public void HideMenu() => SlideMenu.IsShown = false;
    }
}
