// Stand-in of Google Play services Maps (Android.Gms.Maps.Model): not the real library. The
// overlays the app adds are kept by its GoogleMap, with what they were given.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Android.Gms.Maps.Model
{
    public sealed class LatLng : Java.Lang.Object
    {
        public LatLng(double latitude, double longitude)
        {
            Latitude = Math.Max(-90, Math.Min(90, latitude));
            Longitude = longitude >= -180 && longitude < 180 ? longitude : ((longitude - 180) % 360 + 360) % 360 - 180;
        }

        public double Latitude { get; }

        public double Longitude { get; }

        /// <summary>
        /// Prints only the bracketed pair, rounded to six decimals. Android's LatLng.toString adds
        /// a lat/lng: prefix and prints full precision.
        /// </summary>
        public override string ToString() => FormattableString.Invariant($"({Latitude:0.######},{Longitude:0.######})");
    }

    public sealed class LatLngBounds : Java.Lang.Object
    {
        LatLngBounds(LatLng southwest, LatLng northeast)
        {
            Southwest = southwest;
            Northeast = northeast;
        }

        public LatLng Southwest { get; }

        public LatLng Northeast { get; }

        /// <summary>The middle of the bounds (eastwards from the south-west corner, across the antimeridian if the bounds are).</summary>
        public LatLng Center
        {
            get
            {
                double east = Northeast.Longitude < Southwest.Longitude ? Northeast.Longitude + 360 : Northeast.Longitude;
                return new LatLng((Southwest.Latitude + Northeast.Latitude) / 2, (Southwest.Longitude + east) / 2);
            }
        }

        public sealed class Builder : Java.Lang.Object
        {
            readonly List<LatLng> points = new List<LatLng>();

            public Builder Include(LatLng point)
            {
                points.Add(point);
                return this;
            }

            /// <summary>
            /// Longitudes are a plain minimum and maximum, unlike Android's builder, which extends
            /// across the antimeridian when that is shorter. Points at 179 and -179 give a
            /// south-west of -179 and a north-east of 179 here, a 358° span instead of 2°.
            /// </summary>
            public LatLngBounds Build()
            {
                if (points.Count == 0) throw new Java.Lang.IllegalStateException("no included points");
                return new LatLngBounds(
                    new LatLng(points.Min(p => p.Latitude), points.Min(p => p.Longitude)),
                    new LatLng(points.Max(p => p.Latitude), points.Max(p => p.Longitude)));
            }
        }
    }

    public sealed class CameraPosition : Java.Lang.Object
    {
        internal CameraPosition(LatLng target, float zoom, float tilt, float bearing)
        {
            Target = target;
            Zoom = zoom;
            Tilt = tilt;
            Bearing = bearing;
        }

        public LatLng Target { get; }

        public float Zoom { get; }

        public float Tilt { get; }

        public float Bearing { get; }

        public override string ToString() => FormattableString.Invariant($"{Target} zoom {Zoom:0.##} tilt {Tilt:0.#} bearing {Bearing:0.#}");

        public sealed class Builder : Java.Lang.Object
        {
            LatLng target = new LatLng(0, 0);
            float zoom, tilt, bearing;

            public Builder Target(LatLng location) { target = location; return this; }

            public Builder Zoom(float value) { zoom = value; return this; }

            public Builder Tilt(float value) { tilt = value; return this; }

            public Builder Bearing(float value) { bearing = value; return this; }

            public CameraPosition Build() => new CameraPosition(target, zoom, tilt, bearing);
        }
    }

    public sealed class BitmapDescriptor : Java.Lang.Object
    {
        internal BitmapDescriptor(string description)
        {
            Description = description;
        }

        internal string Description { get; }
    }

    public sealed class BitmapDescriptorFactory : Java.Lang.Object
    {
        public static BitmapDescriptor DefaultMarker(float hue) => new BitmapDescriptor(FormattableString.Invariant($"marker hue {hue}"));

        /// <summary>
        /// The image is ignored, so every bitmap gives the same descriptor described as bitmap.
        /// Android builds the icon from the bitmap given.
        /// </summary>
        public static BitmapDescriptor FromBitmap(Android.Graphics.Bitmap image) => new BitmapDescriptor("bitmap");
    }

    public sealed class MarkerOptions : Java.Lang.Object
    {
        internal LatLng Position;
        internal string Title;
        internal BitmapDescriptor Icon;

        public MarkerOptions SetPosition(LatLng position) { Position = position; return this; }

        public MarkerOptions SetTitle(string title) { Title = title; return this; }

        public MarkerOptions SetIcon(BitmapDescriptor icon) { Icon = icon; return this; }
    }

    /// <summary>An overlay on a map; removing it takes it off the map.</summary>
    public abstract class Overlay : Java.Lang.Object
    {
        internal Action<Overlay> OnRemove;

        public void Remove() => OnRemove?.Invoke(this);
    }

    public sealed class Marker : Overlay
    {
        internal Marker(MarkerOptions options)
        {
            Position = options.Position;
            Title = options.Title;
            Icon = options.Icon;
        }

        public LatLng Position { get; }

        public string Title { get; }

        internal BitmapDescriptor Icon { get; }

        public bool Visible { get; set; } = true;
    }

    public sealed class PolylineOptions : Java.Lang.Object
    {
        internal readonly List<LatLng> Points = new List<LatLng>();
        internal int Color = unchecked((int)0xff000000);
        internal float Width = 10;

        public PolylineOptions Add(LatLng point) { Points.Add(point); return this; }

        public PolylineOptions InvokeColor(int color) { Color = color; return this; }

        public PolylineOptions InvokeWidth(float width) { Width = width; return this; }
    }

    public sealed class Polyline : Overlay
    {
        internal Polyline(PolylineOptions options)
        {
            Points = options.Points.ToList();
            Color = options.Color;
            Width = options.Width;
        }

        public IList<LatLng> Points { get; }

        public int Color { get; }

        public float Width { get; }
    }

    public sealed class PolygonOptions : Java.Lang.Object
    {
        internal readonly List<LatLng> Points = new List<LatLng>();
        internal int FillColor;
        internal int StrokeColor = unchecked((int)0xff000000);

        public PolygonOptions Add(LatLng point) { Points.Add(point); return this; }

        public PolygonOptions InvokeFillColor(int color) { FillColor = color; return this; }

        public PolygonOptions InvokeStrokeColor(int color) { StrokeColor = color; return this; }
    }

    public sealed class Polygon : Overlay
    {
        internal Polygon(PolygonOptions options)
        {
            Points = options.Points.ToList();
            FillColor = options.FillColor;
            StrokeColor = options.StrokeColor;
        }

        public IList<LatLng> Points { get; }

        public int FillColor { get; }

        public int StrokeColor { get; }
    }
}
