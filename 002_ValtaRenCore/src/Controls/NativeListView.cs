using System;
using System.Collections.Generic;
using System.Linq;
using ValtaRen.Core.Model;
using Xamarin.Forms;

namespace ValtaRen.Core.Controls
{
    /// <summary>
    /// A list of cards drawn by a native platform list; the renderer calls NotifyItemSelected on a tap.
    /// </summary>
    public class NativeListView : View
    {
        public static readonly BindableProperty ItemsProperty =
            BindableProperty.Create(nameof(Items), typeof(IEnumerable<Card>), typeof(NativeListView), Enumerable.Empty<Card>());

        public IEnumerable<Card> Items
        {
            get => (IEnumerable<Card>)GetValue(ItemsProperty);
            set => SetValue(ItemsProperty, value);
        }

        public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;

        public void NotifyItemSelected(object item)
        {
            ItemSelected?.Invoke(this, new SelectedItemChangedEventArgs(item, Items.ToList().IndexOf(item as Card)));
        }
    }
}
