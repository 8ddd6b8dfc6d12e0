/*
 * List of guarantee cells that scrolls a tapped item to the top and flips a cell's selection when
 * the cell asks.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValtaRen.Core.Template
{
    public partial class GuaranteeListView : ListView
    {
        public GuaranteeListView()
        {
            InitializeComponent();
        }

        public void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            ScrollTo(e.Item, ScrollToPosition.Start, true);
        }

        /// <summary>
        /// Called by GuaranteeViewCell.OnTapped.
        /// </summary>
        public void Toggle(GuaranteeViewCell selectedItem)
        {
            selectedItem.IsSelected = !selectedItem.IsSelected;
        }
    }
}
