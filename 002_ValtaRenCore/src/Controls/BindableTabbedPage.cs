/*
 * Lets the tabs of a TabbedPage be set through a binding: each new ChildrenList value replaces all
 * tabs with its pages, in order.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace ValtaRen.Core.Controls
{
    /// <summary>
    /// A TabbedPage whose tabs are the pages of the bindable ChildrenList.
    /// </summary>
    public class BindableTabbedPage : TabbedPage
    {
        public static readonly BindableProperty ChildrenListProperty =
            BindableProperty.Create(nameof(ChildrenList), typeof(IList<Page>), typeof(BindableTabbedPage), null,
                propertyChanged: (bindable, oldValue, newValue) => ((BindableTabbedPage)bindable).FillChildren((IList<Page>)newValue));

        public IList<Page> ChildrenList
        {
            get => (IList<Page>)GetValue(ChildrenListProperty);
            set => SetValue(ChildrenListProperty, value);
        }

        void FillChildren(IList<Page> pages)
        {
            // Cleared first so tabs from the previous list never stay; a null list leaves no tabs.
            // Items added to the same list are not seen, since only a new list value calls this.
            Children.Clear();
            if (pages != null)
                foreach (var page in pages)
                    Children.Add(page);
        }
    }
}
