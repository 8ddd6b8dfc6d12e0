/*
 * Supplies Card objects to an Android list view. The constructor copies the cards from a
 * NativeListView, the Items setter replaces them with a new copy, and GetView fills a CardCell row
 * with each card's year and validity period, reusing a recycled row when one is passed in.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using ValtaRen.Core.Controls;
using ValtaRen.Core.Model;
using ValtaRen.Core.Resources;
using Activity = Android.App.Activity;

namespace ValtaRen.Droid.Core.Adapters
{
    public class CardAdapter : Android.Widget.BaseAdapter<Card>
    {
        readonly Activity context;
        /// <summary>
        /// Kept as a separate List copy, so later changes to the source sequence reach the adapter
        /// only when Items is set again.
        /// </summary>
        IList<Card> tableItems = new List<Card>();

        public IEnumerable<Card> Items
        {
            set { tableItems = value.ToList(); }
        }

        public CardAdapter(Activity context, NativeListView view) : base()
        {
            this.context = context;
            tableItems = view.Items.ToList();
        }

        public override Card this[int position]
        {

            get { return tableItems[position]; }
        }

        public override long GetItemId(int position)
        {
            // The row position doubles as the item id.
            return position;
        }

        public override int Count
        {
            get { return tableItems.Count; }
        }

        public override Android.Views.View GetView(int position, Android.Views.View convertView, Android.Views.ViewGroup parent)
        {
            var item = tableItems[position];

            var view = convertView;
            if (view == null) // no view to re-use, create new
                view = context.LayoutInflater.Inflate(Resource.Layout.CardCell, null);

            view.FindViewById<Android.Widget.TextView>(Resource.Id.CardYear).Text = item.Year.ToString();
            // The CardValidityPopup format string gets the start date as argument 0 and the end
            // date as argument 1.
            view.FindViewById<Android.Widget.TextView>(Resource.Id.CardValidity).Text = string.Format(AppResources.CardValidityPopup, item.ValidityStartDate, item.ValidityEndDate);

            return view;
        }
    }
}
