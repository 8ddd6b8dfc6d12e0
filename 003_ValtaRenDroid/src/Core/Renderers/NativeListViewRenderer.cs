/*
 * Links the shared NativeListView to an Android ListView. The native list is made once, and its
 * rows come from a CardAdapter built for each new element. A new Items value is pushed into that
 * adapter, and a row click goes back through the element's NotifyItemSelected.
 */
using System.ComponentModel;
using Android.App;
using Android.Content;
using Android.Widget;
using ValtaRen.Core.Controls;
using ValtaRen.Droid.Core.Adapters;
using ValtaRen.Droid.Core.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ListView = Android.Widget.ListView;

[assembly: ExportRenderer(typeof(NativeListView), typeof(NativeListViewRenderer))]

namespace ValtaRen.Droid.Core.Renderers
{
    /// <summary>
    /// Shows a NativeListView as an Android ListView whose rows come from a CardAdapter; a row
    /// click selects that row's card.
    /// </summary>
    public class NativeListViewRenderer : ViewRenderer<NativeListView, ListView>
    {
        CardAdapter adapter;

        public NativeListViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<NativeListView> e)
        {
            base.OnElementChanged(e);
            // The control is created and subscribed only once, so moving the renderer to another
            // element adds no second click handler.
            if (Control == null)
            {
                SetNativeControl(new ListView(Context));
                Control.ItemClick += OnItemClick;
            }
            if (e.NewElement != null)
            {
                // The renderer's Context is cast to Activity, which CardAdapter takes.
                adapter = new CardAdapter((Activity)Context, e.NewElement);
                Control.Adapter = adapter;
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == NativeListView.ItemsProperty.PropertyName)
            {
                // Only a new Items value arrives here; the adapter takes it and redraws its rows.
                adapter.Items = Element.Items;
                adapter.NotifyDataSetChanged();
            }
        }

        void OnItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // The card at the clicked position comes from the adapter; the element then finds its
            // index in Items for the event.
            Element.NotifyItemSelected(adapter[e.Position]);
        }
    }
}
