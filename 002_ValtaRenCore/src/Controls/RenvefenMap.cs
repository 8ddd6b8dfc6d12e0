/*
 * Google Maps control that also carries a settable, observable collection of RenvefenPin entries.
 */
using Xamarin.Forms;
using System.Collections.ObjectModel;
using Xamarin.Forms.GoogleMaps;

namespace ValtaRen.Core.Controls
{
    public class RenvefenMap : Map
    {
        public ObservableCollection<RenvefenPin> RenvefenPins {get;set;}
    }
}
