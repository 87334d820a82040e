using Android.OS;
using System;

namespace Fenrevo.Prisarix.MobileApps.Dto.TripModel
{
    /// <summary>
    /// Delivery test entry for one trip. It stores the driver, vehicle, fleet, route endpoints and
    /// trip type, each as an id plus a display name kept separately and not cross-checked here. The
    /// int ids read as zero and the DateTime fields as DateTime.MinValue when left unset.
    /// </summary>
    public class DeliveryTest
    {
        /// <summary>
        /// Fecha en la que se guarda la información
        /// </summary>
        public DateTime SaveDate { get; set; }

        /// <summary>
        /// Propiedad: NombreCompletoConduc
        /// </summary>
        public string DriverFullName { get; set; }

        /// <summary>
        /// Propiedad: IdentificacionConductor
        /// </summary>
        public string DriverDocument { get; set; }

        /// <summary>
        /// Propiedad: PlacaVehiculo
        /// </summary>
        public string VehicleName { get; set; }

        /// <summary>
        /// Propiedad: VehiculoId
        /// </summary>
        public int VehicleId { get; set; }

        public string FleetName { get; set; }

        /// <summary>
        /// Propiedad: FlotaId
        /// </summary>
        public int FleetId { get; set; }


        public string TripDepartureName { get; set; }

        /// <summary>
        /// Propiedad: ViajeOrigenId
        /// </summary>
        public int TripDepartureId { get; set; }

        public string TripArrivalName { get; set; }

        /// <summary>
        /// Propiedad: ViajeDestinoId
        /// </summary>
        public int TripArrivalId { get; set; }

        /// <summary>
        /// TripPTD and TripPTA are not checked against each other, so an arrival earlier than
        /// departure is accepted.
        /// </summary>
        public DateTime TripPTD { get; set; }

        public DateTime TripPTA { get; set; }

        public string TripTypeName { get; set; }

        public int TripTypeId { get; set; }

        /// <summary>
        /// PhotosNumber is a plain int and can hold zero or a negative value, since nothing here
        /// limits it.
        /// </summary>
        public int PhotosNumber { get; set; }

        public string Username { get; set; }
    }
}
