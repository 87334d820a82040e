/*
 * Holds one vehicle-assignment record as a flat set of auto-properties: when it was saved, the
 * driver and vehicle it concerns, an assignment reason, a long run of item fields, free-text
 * comments and a user name. No member has logic, validation or cross-field rules, so any mix of
 * values can be set, including null strings and zero ids. Every item field is a plain string, so
 * the allowed answers are fixed only by the code that fills and reads the object. Unset strings
 * stay null, unset ints stay 0 and an unset SaveDate stays DateTime.MinValue.
 */
using System;

namespace Fenrevo.Prisarix.MobileApps.Dto.TripModel
{
	/// <summary>
	/// Plain mutable data holder with an implicit public parameterless constructor and public
	/// setters, so a caller can create it empty and fill it field by field in any order.
	/// </summary>
	public class VehicleAssignment
    {
        /// <summary>
        /// Fecha en la que se guarda la información
        /// </summary>
        public DateTime SaveDate { get; set; }

        /// <summary>
        /// Propiedad: VehiculoId
        /// </summary>
        public int VehicleId { get; set; }

        /// <summary>
        /// Propiedad: PlacaVehiculo
        /// </summary>
        public string VehiclePlate { get; set; }

        /// <summary>
        /// Propiedad: ConductorId
        /// </summary>
        public int DriverId { get; set; }

        /// <summary>
        /// Propiedad: IdentificacionConductor
        /// </summary>
        public string DriverIdentification { get; set; }

        /// <summary>
        /// Propiedad: NombreCompletoConduc
        /// </summary>
        public string DriverFullName { get; set; }

        /// <summary>
        /// Propiedad: MotivoAsignacionVehiculoId
        /// </summary>
        public int AssignmentReasonId { get; set; }

        /// <summary>
        /// Propiedad: MotivoAsignacionVehiculoDescripcion
        /// </summary>
        public string AssignmentReasonDescription { get; set; }

        /// <summary>
        /// Propiedad: ElLamparaDeStopYLucesTraseras
        /// </summary>
        public string StopLamp { get; set; }

        /// <summary>
        /// Propiedad: PortaRepuestoLlantaButacaYLlaveRueda
        /// </summary>
        public string SparePartsHolder { get; set; }

        /// <summary>
        /// Propiedad: GuardaFangoDerecho
        /// </summary>
        public string RightFender { get; set; }

        /// <summary>
        /// Propiedad: EspejosConSusBrazosDerechos
        /// </summary>
        public string MirrorsWithRightArms { get; set; }

        /// <summary>
        /// Propiedad: ElSelladosUnidadesYArosPasTemporales
        /// </summary>
        public string SealedUnitsAndRightHoops { get; set; }

        /// <summary>
        /// Propiedad: LamparaCentralDerecha
        /// </summary>
        public string RightMiddleLightLamp { get; set; }

        /// <summary>
        /// Propiedad: GuardafangosIzquierdo
        /// </summary>
        public string LeftFender { get; set; }

        /// <summary>
        /// Propiedad: EspejosConSusBrazosIzquierdos
        /// </summary>
        public string MirrorsWithLeftArms { get; set; }

        /// <summary>
        /// Propiedad: JuntaDeSelladosUnidadesYAcoples
        /// </summary>
        public string SealedUnitsAndLeftHoops { get; set; }

        /// <summary>
        /// Propiedad: LamparaCentralIzquierda
        /// </summary>
        public string LeftMiddleLightLamp { get; set; }

        /// <summary>
        /// Stored as free text like the documented items around it; nothing here restricts its
        /// value or ties it to another field.
        /// </summary>
        public string Blind { get; set; }

        /// <summary>
        /// Propiedad: VidriosYParabrisasConSusJuntas
        /// </summary>
        public string GlassAndWindshieldWithGasket { get; set; }

        /// <summary>
        /// Propiedad: Tablero
        /// </summary>
        public string Dashboard { get; set; }

        /// <summary>
        /// Propiedad: TapetesCaucho
        /// </summary>
        public string FloorRubbersMats { get; set; }

        /// <summary>
        /// Propiedad: TapadelotaNivelMotor
        /// </summary>
        public string EngineOilCap { get; set; }

        /// <summary>
        /// Propiedad: TapadelotaNivelHidraulico
        /// </summary>
        public string HydraulicTankCover { get; set; }

        /// <summary>
        /// Propiedad: Emblemas
        /// </summary>
        public string BonnetEmblems { get; set; }

        /// <summary>
        /// Propiedad: ManguerasDeAireAzul
        /// </summary>
        public string AirHosesRedAndBlue { get; set; }

        /// <summary>
        /// Propiedad: Radio
        /// </summary>
        public string Radio { get; set; }

        /// <summary>
        /// Propiedad: Parlantes
        /// </summary>
        public string Speakers { get; set; }

        /// <summary>
        /// Propiedad: ForrosYGuardasEmblemas
        /// </summary>
        public string EmblemLinings { get; set; }

        /// <summary>
        /// From here down to Wheel11 the item fields carry no summary; each one is an independent
        /// string, null until set, with no default answer.
        /// </summary>
        public string ReflectiveCones { get; set; }

        public string FirstAidKit { get; set; }

        public string FireExtinguisher20Lb { get; set; }

        public string Hood { get; set; }

        public string GloveBoxWithBadgesAndkeys { get; set; }

        public string CushionsAndLinings { get; set; }

        public string RadiatorCover { get; set; }

        public string GlassWasherTankCover { get; set; }

        public string SevenWayCable { get; set; }

        public string FifthWheel { get; set; }

        /// <summary>
        /// Right-side and left-side items are separate properties, so setting one side never fills
        /// its counterpart and a mapper must copy each one explicitly.
        /// </summary>
        public string RightDoorGlass { get; set; }

        public string RightVentilationGlass { get; set; }

        public string RightParasol { get; set; }

        public string RightDoors { get; set; }

        public string HandlesAndPlatesRight { get; set; }

        public string RightWindshieldWiperArmAndBlades { get; set; }

        public string RightFuelTankCap { get; set; }

        /// <summary>
        /// The left group does not mirror the right one member for member: it has
        /// RearLeftCabinGlass and no windshield wiper entry, and the names differ (RightParasol
        /// against LeftSunVisor, HandlesAndPlatesRight against LeftHandlesAndPlates), so code that
        /// swaps Left and Right in a name will not always find a match.
        /// </summary>
        public string LeftDoorGlass { get; set; }

        public string LeftVentilationGlass { get; set; }

        public string LeftSunVisor { get; set; }

        public string LeftDoors { get; set; }

        public string LeftHandlesAndPlates { get; set; }

        public string RearLeftCabinGlass { get; set; }

        public string LeftFuelTankCap { get; set; }

        public string RearGrillChassis { get; set; }

        /// <summary>
        /// Like the items above, these entries are free strings; the object keeps no separate date
        /// or status for them.
        /// </summary>
        public string PropertyCard { get; set; }

        public string Soat { get; set; }

        public string TechnomechanicalReview { get; set; }

        public string TwentyTonJack { get; set; }

        public string Pliers { get; set; }

        public string SpadeScrewdriver { get; set; }

        public string StarScrewdriver { get; set; }

        public string Flashlight { get; set; }

        public string SetOfMixedKeys { get; set; }

        public string ExpansionKeyTwelve { get; set; }

        public string AirHoseForInflatingTires { get; set; }

        public string OneHundredAndFiftyPsiTirePressureGauge { get; set; }

        /// <summary>
        /// TieDownStrapsTwo and TieDownStrapsFour are two unrelated string fields; the words in
        /// their names are not numbers the object stores, counts or checks.
        /// </summary>
        public string TieDownStrapsTwo { get; set; }

        public string TieDownStrapsFour { get; set; }

        /// <summary>
        /// Wheel1 through Wheel11 are eleven separate properties rather than a collection, so code
        /// that walks the wheels must name each one, and another wheel would need another property.
        /// </summary>
        public string Wheel1 { get; set; }

        public string Wheel2 { get; set; }

        public string Wheel3 { get; set; }

        public string Wheel4 { get; set; }

        public string Wheel5 { get; set; }

        public string Wheel6 { get; set; }

        public string Wheel7 { get; set; }

        public string Wheel8 { get; set; }

        public string Wheel9 { get; set; }

        public string Wheel10 { get; set; }

        public string Wheel11 { get; set; }

        /// <summary>
        /// Propiedad: Observaciones
        /// </summary>
        public string Comments { get; set; }

        /// <summary>
        /// Nothing here links this value to DriverId, DriverIdentification or DriverFullName, so
        /// the user who saved the record and the assigned driver can differ.
        /// </summary>
        public string UserName { get; set; }
    }
}
