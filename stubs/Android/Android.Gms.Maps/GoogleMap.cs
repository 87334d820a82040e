// Stand-in of Google Play services Maps (Android.Gms.Maps): not the real library. Nothing is drawn:
// the map keeps its markers, polylines, polygons and camera, and the screen prints them.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Gms.Maps.Model;
using Android.Runtime;

namespace Android.Gms.Maps
{
    public interface IOnMapReadyCallback : IJavaObject
    {
        void OnMapReady(GoogleMap googleMap);
    }

    public sealed class GoogleMap : Java.Lang.Object
    {
        readonly List<Overlay> overlays = new List<Overlay>();

        internal GoogleMap()
        {
        }

        public CameraPosition CameraPosition { get; private set; } = new CameraPosition(new LatLng(0, 0), 2, 0, 0);

        public UiSettings UiSettings { get; } = new UiSettings();

        public bool MyLocationEnabled { get; set; }

        /// <summary>Padding of the map's drawing area: left, top, right, bottom (px).</summary>
        internal int[] Padding { get; private set; } = new int[4];

        public IReadOnlyList<Marker> Markers => overlays.OfType<Marker>().ToList();

        public IReadOnlyList<Polyline> Polylines => overlays.OfType<Polyline>().ToList();

        public IReadOnlyList<Polygon> Polygons => overlays.OfType<Polygon>().ToList();

        T Add<T>(T overlay) where T : Overlay
        {
            overlay.OnRemove = o => overlays.Remove(o);
            overlays.Add(overlay);
            return overlay;
        }

        public Marker AddMarker(MarkerOptions options) => Add(new Marker(options));

        public Polyline AddPolyline(PolylineOptions options) => Add(new Polyline(options));

        public Polygon AddPolygon(PolygonOptions options) => Add(new Polygon(options));

        public void MoveCamera(CameraUpdate update) => CameraPosition = update.Apply(this);

        /// <summary>The animation ends at once.</summary>
        public void AnimateCamera(CameraUpdate update) => MoveCamera(update);

        public void SetPadding(int left, int top, int right, int bottom) => Padding = new[] { left, top, right, bottom };

        /// <summary>The map has nothing to load: the callback comes as soon as the main thread is free.</summary>
        public void SetOnMapLoadedCallback(IOnMapLoadedCallback callback)
        {
            if (callback != null) Device.MainThread.Post(callback.OnMapLoaded);
        }

        internal string Describe()
        {
            var text = new System.Text.StringBuilder("map: camera " + CameraPosition);
            foreach (var marker in Markers.Where(m => m.Visible)) text.Append($"\n  marker {marker.Position} {marker.Title}");
            foreach (var line in Polylines) text.Append($"\n  polyline of {line.Points.Count} points");
            foreach (var polygon in Polygons) text.Append($"\n  polygon of {polygon.Points.Count} points");
            return text.ToString();
        }

        public interface IOnMapLoadedCallback : IJavaObject
        {
            void OnMapLoaded();
        }

        public class CameraChangeEventArgs : EventArgs
        {
            public CameraChangeEventArgs(CameraPosition position)
            {
                Position = position;
            }

            public CameraPosition Position { get; }
        }
    }

    public sealed class UiSettings : Java.Lang.Object
    {
        internal UiSettings()
        {
        }

        public bool MapToolbarEnabled { get; set; } = true;
    }

    /// <summary>A change of the camera, applied to a map's current position.</summary>
    public sealed class CameraUpdate : Java.Lang.Object
    {
        readonly Func<GoogleMap, CameraPosition> apply;

        internal CameraUpdate(Func<GoogleMap, CameraPosition> apply)
        {
            this.apply = apply;
        }

        internal CameraPosition Apply(GoogleMap map) => apply(map);
    }

    public sealed class CameraUpdateFactory : Java.Lang.Object
    {
        const float MinZoom = 2, MaxZoom = 21;

        /// <summary>The map view's size in pixels (a portrait phone screen).</summary>
        const int Width = 1080, Height = 1920;

        static float Clamp(float zoom) => Math.Max(MinZoom, Math.Min(MaxZoom, zoom));

        public static CameraUpdate NewCameraPosition(CameraPosition position) => new CameraUpdate(map => position);

        public static CameraUpdate NewLatLngZoom(LatLng latLng, float zoom) =>
            new CameraUpdate(map => new CameraPosition(latLng, Clamp(zoom), map.CameraPosition.Tilt, map.CameraPosition.Bearing));

        public static CameraUpdate ZoomIn() => Zoom(1);

        public static CameraUpdate ZoomOut() => Zoom(-1);

        static CameraUpdate Zoom(float by) => new CameraUpdate(map =>
            new CameraPosition(map.CameraPosition.Target, Clamp(map.CameraPosition.Zoom + by), map.CameraPosition.Tilt, map.CameraPosition.Bearing));

        /// <summary>Centres the bounds at the greatest zoom that shows them all inside the padding (Web Mercator, 256 px tiles), facing north, flat.</summary>
        public static CameraUpdate NewLatLngBounds(LatLngBounds bounds, int padding) => new CameraUpdate(map =>
        {
            double MercatorY(double latitude) => Math.Log(Math.Tan(Math.PI / 4 + latitude * Math.PI / 360));
            double lngSpan = bounds.Northeast.Longitude - bounds.Southwest.Longitude;
            if (lngSpan < 0) lngSpan += 360;
            double lngFraction = lngSpan / 360;
            double latFraction = (MercatorY(bounds.Northeast.Latitude) - MercatorY(bounds.Southwest.Latitude)) / (2 * Math.PI);
            int width = Width - map.Padding[0] - map.Padding[2] - 2 * padding;
            int height = Height - map.Padding[1] - map.Padding[3] - 2 * padding;
            if (width <= 0 || height <= 0) throw new Java.Lang.IllegalStateException("Error using newLatLngBounds(LatLngBounds, int): View size is too small after padding is applied.");
            double zoomX = lngFraction > 0 ? Math.Log(width / 256.0 / lngFraction, 2) : MaxZoom;
            double zoomY = latFraction > 0 ? Math.Log(height / 256.0 / latFraction, 2) : MaxZoom;
            return new CameraPosition(bounds.Center, Clamp((float)Math.Min(zoomX, zoomY)), 0, 0);
        });
    }

    /// <summary>The platform fragment that holds a map (a &lt;fragment&gt; of a layout).</summary>
    public class MapFragment : Android.App.Fragment
    {
        static MapFragment()
        {
            Device.Screen.Sections.Add(() =>
                Device.Activities.Current?.FragmentManager.Fragments.OfType<MapFragment>().FirstOrDefault(f => f.map != null)?.map.Describe());
        }

        GoogleMap map;

        /// <summary>Hands the map to the callback on the main thread, once the app's code there is done.</summary>
        public void GetMapAsync(IOnMapReadyCallback callback)
        {
            if (map == null) map = new GoogleMap();
            Device.MainThread.Post(() => callback.OnMapReady(map));
        }
    }
}
