/*
 * Captures a farm milk collection for one trip: route, operator and vehicle codes, collection
 * date, farm, seals, comments, per-tank details as one string, a signature flag and delivery and
 * send flags.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace Fenrevo.Prisarix.MobileApps.Dto.FormDataModel
{
    public class PickingMilkObvatix
    {
        public bool AdditionalFarm { get; set; }

        public string CollectionCenter { get; set; }

        /// <summary>
        /// The route appears twice, as the integer RouteExternalCode and the string RouteSAPCode,
        /// and the operator likewise as OperatorCode and OperatorSAPCode.
        /// </summary>
        public int RouteExternalCode { get; set; }

        public DateTime CollectDate { get; set; }

        public string Tractor { get; set; }

        public string Pipe { get; set; }

        public int OperatorCode { get; set; }

        public string OperatorName { get; set; }

        public string VehicleInternalName { get; set; }

        public int FarmCode { get; set; }

        public string FarmName { get; set; }

        public string Seals { get; set; }

        public string Comments { get; set; }

        /// <summary>
        /// Tank data is held here as a single string, not as a list of Tank objects.
        /// </summary>
        public string TanksDetails { get; set; }

        public bool Signature { get; set; }

        /// <summary>
        /// The tractor appears twice, as the integer IdTractor and the string Tractor.
        /// </summary>
        public int IdTractor { get; set; }

        public string IdTransport { get; set; }

        public string Delivery { get; set; }

        public bool SendFarm { get; set; }

        public bool SendMaquila { get; set; }

        public string RouteSAPCode { get; set; }

        public string OperatorSAPCode { get; set; }

        public int TripId { get; set; }
    }
}
