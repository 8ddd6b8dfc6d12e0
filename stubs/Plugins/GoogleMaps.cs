// Stand-in for Xamarin.Forms.GoogleMaps (3.x): a map view that keeps its pins, camera and visible region;
// the device clicks a pin with Map.SendPinClicked.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Xamarin.Forms.GoogleMaps
{
    public struct Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }

        public static bool operator ==(Position left, Position right) => left.Latitude == right.Latitude && left.Longitude == right.Longitude;
        public static bool operator !=(Position left, Position right) => !(left == right);
        public override bool Equals(object obj) => obj is Position other && this == other;
        public override int GetHashCode() => Latitude.GetHashCode() ^ Longitude.GetHashCode();
        public override string ToString() => Latitude + ", " + Longitude;
    }

    public struct Distance
    {
        public double Meters { get; private set; }
        public static Distance FromMeters(double meters) => new Distance { Meters = meters };
    }

    public sealed class MapSpan
    {
        public Position Center { get; private set; }
        public Distance Radius { get; private set; }
        public static MapSpan FromCenterAndRadius(Position center, Distance radius) => new MapSpan { Center = center, Radius = radius };
    }

    public sealed class CameraUpdate
    {
        public Position Position { get; internal set; }
        public double Zoom { get; internal set; }
    }

    public static class CameraUpdateFactory
    {
        public static CameraUpdate NewPositionZoom(Position position, double zoomlv) => new CameraUpdate { Position = position, Zoom = zoomlv };
    }

    public class Pin : BindableObject
    {
        public string Label { get; set; }
        public string Address { get; set; }
        public Position Position { get; set; }
        public object Tag { get; set; }
    }

    public class PinClickedEventArgs : EventArgs
    {
        public PinClickedEventArgs(Pin pin) { Pin = pin; }
        public Pin Pin { get; }
    }

    public class Map : View
    {
        public CameraUpdate InitialCameraUpdate { get; set; }
        public Pin SelectedPin { get; set; }
        public bool MyLocationEnabled { get; set; }
        public IList<Pin> Pins { get; } = new ObservableCollection<Pin>();
        public MapSpan VisibleRegion { get; private set; }

        public event EventHandler<PinClickedEventArgs> PinClicked;

        /// <summary>
        /// Sets VisibleRegion at once and ignores animate; in the library the renderer moves the
        /// camera, and VisibleRegion changes only after the map reports its new position.
        /// </summary>
        public void MoveToRegion(MapSpan mapSpan, bool animate = true) => VisibleRegion = mapSpan;

        /// <summary>The user taps the pin.</summary>
        public void SendPinClicked(Pin pin) => PinClicked?.Invoke(this, new PinClickedEventArgs(pin));
    }
}
