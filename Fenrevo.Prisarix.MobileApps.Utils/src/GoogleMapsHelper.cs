using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Graphics;
using Android.Widget;

namespace Fenrevo.Prisarix.MobileApps.Utils
{
    public static class GoogleMapsHelper
    {
        /// <summary>
        /// realiza un zoom in en el mapa
        /// </summary>
        /// <param name="googleMap">instancia del map</param>
        public static void ZoomIn(GoogleMap googleMap)
        {

            googleMap.AnimateCamera(CameraUpdateFactory.ZoomIn());
        }

        /// <summary>
        /// Realiza un zoom out en el mapa
        /// </summary>
        /// <param name="googleMap">instancia del map</param>
        public static void ZoomOut(GoogleMap googleMap)
        {

            googleMap.AnimateCamera(CameraUpdateFactory.ZoomOut());
        }

        /// <summary>
        /// Crea líneas en el mapa
        /// </summary>
        /// <param name="googleMap">Instancia del mapa</param>
        /// <param name="points">Coordenadas de la ruta</param>
        /// <param name="lineColor">Color que tendrá la línea</param>
        /// <param name="lineWidth">El ancho de línea</param>
        /// <returns>Retorna la línea creada</returns>
        public static Polyline CreatePolyline(GoogleMap googleMap, List<LatLng> points, Color lineColor, float lineWidth = 15)
        {
            Polyline polyline = null;

            // Accesses points before checking the map; a null list throws instead of returning
            // null.
            if (points.Any() && googleMap != null)
            {
                PolylineOptions polylineOptions = new PolylineOptions();
                // The Color is cast to its packed ARGB int, which is what the map options expect.
                polylineOptions.InvokeColor((int)lineColor);
                polylineOptions.InvokeWidth(lineWidth);
                points.ForEach(p =>
                {
                    polylineOptions.Add(p);
                });

                polyline = googleMap.AddPolyline(polylineOptions);
            }
            return polyline;
        }

        /// <summary>
        /// Crea un Marcador en el mapa
        /// </summary>
        /// <param name="googleMap">Instancia del mapa</param>
        /// <param name="location">Coordenadas del marcador</param>
        /// <param name="title">Titulo del marcador</param>
        /// <param name="markerColor">Color del marcador</param>
        /// <returns>Retorna el marcador creado</returns>
        public static Marker CreateMarker(GoogleMap googleMap, LatLng location,
                                           string title, MarkerColor markerColor)
        {
            Marker marker = null;
            if (googleMap != null)
            {
                MarkerOptions markerOptions = new MarkerOptions();
                markerOptions.SetPosition(location);
                markerOptions.SetTitle(title);
                // DefaultMarker takes a hue value, so ColorCode must be a hue within 0 to 360.
                markerOptions.SetIcon(BitmapDescriptorFactory.DefaultMarker(markerColor.ColorCode));
                marker = googleMap.AddMarker(markerOptions);
            }
            return marker;
        }

        /// <summary>
        /// Configura el nivel de zoom para el mapa
        /// </summary>
        /// <param name="googleMap">Instancia del mapa</param>
        /// <param name="location">Ubicación a la cual se desea hacer zoom</param>
        /// <param name="zoomLevel">Nivel de Zoom entre 1.0 y 20.0</param>
        public static void SetZoom(GoogleMap googleMap, LatLng location, float zoomLevel)
        {
            if (location == null)
            {
                throw new System.ArgumentException("Ubicación de mapa no puede ser un valor nulo.", "location");
            }

            // Range is inclusive: 1 and 20 are accepted, anything outside throws.
            if (zoomLevel < 1.0f || zoomLevel > 20f)
            {
                throw new System.ArgumentException("Nivel de zoom debe ser un valor entre 1 y 20.", "zoomLevel");
            }

            // MoveCamera jumps without animation, unlike the zoom in and zoom out calls.
            googleMap.MoveCamera(CameraUpdateFactory.NewLatLngZoom(location, zoomLevel));
        }

        /// <summary>
        ///Centrar el mapa respecto a una lista de puntos
        /// </summary>
        /// <param name="points">Lista de puntos</param>
        /// <param name="googleMap">La instancia del mapa</param>
        public static void CenterMap(List<LatLng> points, GoogleMap googleMap, Context mycontext, int zoomLevel)
        {
            // An empty list leaves the camera unchanged; Build would throw on empty bounds.
            if (points.Any())
            {
                LatLngBounds.Builder builder = new LatLngBounds.Builder();
                foreach (LatLng latLng in points)
                {
                    builder.Include(latLng);
                }
                LatLngBounds bounds = builder.Build();

                try
                {
                    // Only the centre of the bounds is used; the given zoom is applied instead of
                    // fitting every point on screen.
                    LatLng mMapCenter = bounds.Center;
                    googleMap.MoveCamera(CameraUpdateFactory.NewLatLngZoom(mMapCenter, zoomLevel));
                }
                catch (Java.Lang.IllegalStateException ex)
                {
                    LayoutHelper.ShowToast(mycontext, ex.Message, ToastLength.Short);
                }
            }

        }

    }
}
