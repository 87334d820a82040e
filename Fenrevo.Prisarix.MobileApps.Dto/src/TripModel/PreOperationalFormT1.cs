/*
 * Holds one filled-in vehicle checklist as a flat set of public auto-properties, with no
 * constructor, methods or validation. Every member carries [XmlElement] and a DataMember whose
 * Name equals the property name, so the XML element name and the data-member name agree for every
 * field. Every member except Mileage (int) and SaveDate (DateTime) is a string. Those two can
 * never be absent and fall back to 0 and DateTime.MinValue, while unset strings stay null. Callers
 * set properties in any order, and nothing here ties one field to another.
 */
using System;
using System.Xml.Serialization;


namespace Fenrevo.Prisarix.MobileApps.Dto.TripModel
{
    /// <summary>
    /// [XmlElement] gives no ElementName here, so XmlSerializer names each element after its
    /// property, while the DataMember names are fixed strings. Renaming a property therefore
    /// changes the XML name but not the data-member name, and the two formats stop matching unless
    /// both are edited together.
    /// </summary>
    public class PreOperationalFormT1
    {
        /// <summary>
        /// A plain string with no default or format rule. Nothing in this class fills it, so it
        /// stays null until the caller sets it. With IsNullable left false, XmlSerializer omits a
        /// null string instead of writing an empty element.
        /// </summary>
        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "PartitionKey")]
        public string PartitionKey { get; set; }

        /// <summary>
        /// Set independently of PartitionKey. The class does not check that the pair is present or
        /// unique, so two forms may carry the same keys.
        /// </summary>
        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "RowKey")]
        public string RowKey { get; set; }

        /// <summary>
        /// Each inspection item from here on is a string rather than an enum or bool, so any text
        /// the client sends is accepted as is. Code comparing these values must agree on exact
        /// spelling and case, because nothing here normalises them.
        /// </summary>
        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "AirFilterInspection")]
        public string AirFilterInspection { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "Batteries")]
        public string Batteries { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "Bicyclemen")]
        public string Bicyclemen { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "BodyConditions")]
        public string BodyConditions { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "BrakeLight")]
        public string BrakeLight { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "BrakesLeaks")]
        public string BrakesLeaks { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "BrakesTest")]
        public string BrakesTest { get; set; }

        /// <summary>
        /// Separate from BumpsScratches further down. Setting one does not set the other, so a
        /// reader must look at both.
        /// </summary>
        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "Bumps")]
        public string Bumps { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "CleanFloor")]
        public string CleanFloor { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "CleanOverfloors")]
        public string CleanOverfloors { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "CleanSlitsFloorTables")]
        public string CleanSlitsFloorTables { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "CleanlinessBulkCarrier")]
        public string CleanlinessBulkCarrier { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "CleanlinessFifthWheelMousetraps")]
        public string CleanlinessFifthWheelMousetraps { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "CleanlinessForInsects")]
        public string CleanlinessForInsects { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "CockpitInstruments")]
        public string CockpitInstruments { get; set; }

        /// <summary>
        /// Free text with no length limit in this class. XmlSerializer escapes characters such as
        /// &lt; and &amp; on write, so the text reads back unchanged.
        /// </summary>
        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "Comments")]
        public string Comments { get; set; }

        /// <summary>
        /// ContactDocument and ContactFullName are two independent strings. Nothing checks that
        /// both are filled or that they belong together.
        /// </summary>
        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "ContactDocument")]
        public string ContactDocument { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "ContactFullName")]
        public string ContactFullName { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "DrivingLicense")]
        public string DrivingLicense { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "EngineOilLeaks")]
        public string EngineOilLeaks { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "EngineOilLevel")]
        public string EngineOilLevel { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "FifthWheelCheck")]
        public string FifthWheelCheck { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "FirstAidKit")]
        public string FirstAidKit { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "FuelCaps")]
        public string FuelCaps { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "FuelFilterInspection")]
        public string FuelFilterInspection { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "FuelTanks")]
        public string FuelTanks { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "GeneralSanitaryConditions")]
        public string GeneralSanitaryConditions { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "HydraulicTankCap")]
        public string HydraulicTankCap { get; set; }

        /// <summary>
        /// Document items such as Insurance, RegistrationCard, TransitLicense and DrivingLicense
        /// are plain strings, so no date or number inside them is parsed or compared here.
        /// </summary>
        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "Insurance")]
        public string Insurance { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "LeadDirectional")]
        public string LeadDirectional { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "Lights")]
        public string Lights { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "LiquidRefrigerantLevel")]
        public string LiquidRefrigerantLevel { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "MechanicalTechnician")]
        public string MechanicalTechnician { get; set; }

        /// <summary>
        /// An int, so it cannot be left empty: an unset form serialises 0, which reads the same as
        /// a real zero reading. Values up to 2,147,483,647 fit, and negative numbers are not
        /// rejected. XmlSerializer throws InvalidOperationException when the element text is not an
        /// integer, for example "12,500", so the whole form fails to load rather than just this
        /// field.
        /// </summary>
        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "Mileage")]
        public int Mileage { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "NoticeFoodTransportation")]
        public string NoticeFoodTransportation { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "OilFilterInspection")]
        public string OilFilterInspection { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "Panoramic")]
        public string Panoramic { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "RadiatorCap")]
        public string RadiatorCap { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "RearViewMirrors")]
        public string RearViewMirrors { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "RegistrationCard")]
        public string RegistrationCard { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "ReverseLight")]
        public string ReverseLight { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "ReverseWhistle")]
        public string ReverseWhistle { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "RoadEquipment")]
        public string RoadEquipment { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "StatusCleanRailings")]
        public string StatusCleanRailings { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "StatusCleanlinessTents")]
        public string StatusCleanlinessTents { get; set; }

        /// <summary>
        /// Defaults to DateTime.MinValue when never set. XmlSerializer writes the Kind with the
        /// value: a Utc time gets a trailing Z, a Local time gets the machine's offset, and an
        /// Unspecified one gets neither. A reader must therefore know which Kind the writer used
        /// before comparing two saved dates.
        /// </summary>
        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "SaveDate")]
        public DateTime SaveDate { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "SeatBelt")]
        public string SeatBelt { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "SteeringLeaks")]
        public string SteeringLeaks { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "SupportTrain")]
        public string SupportTrain { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "TensionStraps")]
        public string TensionStraps { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "TentState")]
        public string TentState { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "TrailerBrakesTest")]
        public string TrailerBrakesTest { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "TrailerConnections")]
        public string TrailerConnections { get; set; }

        /// <summary>
        /// Held apart from VehiclePlate below. Both are plain strings, and neither is checked for
        /// format or uniqueness, so TrailerPlate may stay null while VehiclePlate is set.
        /// </summary>
        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "TrailerPlate")]
        public string TrailerPlate { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "TransitLicense")]
        public string TransitLicense { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "TransmitterLeaks")]
        public string TransmitterLeaks { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "Turntable")]
        public string Turntable { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "VehiclePlate")]
        public string VehiclePlate { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "VehicleWithoutResidualOdors")]
        public string VehicleWithoutResidualOdors { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "WaterWiperWasherLevel")]
        public string WaterWiperWasherLevel { get; set; }

        /// <summary>
        /// Twenty-four wheel slots follow, declared in string order, not numeric order: Wheel1,
        /// Wheel10 to Wheel19, Wheel2, Wheel20 to Wheel24, then Wheel3 to Wheel9. Code that maps a
        /// position to a property must go by the number in the name, not by where the member sits.
        /// Positions that are not filled stay null.
        /// </summary>
        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "Wheel1")]
        public string Wheel1 { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "Wheel10")]
        public string Wheel10 { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "Wheel11")]
        public string Wheel11 { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "Wheel12")]
        public string Wheel12 { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "Wheel13")]
        public string Wheel13 { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "Wheel14")]
        public string Wheel14 { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "Wheel15")]
        public string Wheel15 { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "Wheel16")]
        public string Wheel16 { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "Wheel17")]
        public string Wheel17 { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "Wheel18")]
        public string Wheel18 { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "Wheel19")]
        public string Wheel19 { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "Wheel2")]
        public string Wheel2 { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "Wheel20")]
        public string Wheel20 { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "Wheel21")]
        public string Wheel21 { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "Wheel22")]
        public string Wheel22 { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "Wheel23")]
        public string Wheel23 { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "Wheel24")]
        public string Wheel24 { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "Wheel3")]
        public string Wheel3 { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "Wheel4")]
        public string Wheel4 { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "Wheel5")]
        public string Wheel5 { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "Wheel6")]
        public string Wheel6 { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "Wheel7")]
        public string Wheel7 { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "Wheel8")]
        public string Wheel8 { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "Wheel9")]
        public string Wheel9 { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "Whistle")]
        public string Whistle { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "WiperWasherNibs")]
        public string WiperWasherNibs { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "SummaryFilterField1")]
        public string SummaryFilterField1 { get; set; }

        /// <summary>
        /// The five SanitarySecurity fields are independent strings, and none is derived from
        /// another, so a form may carry any subset of them.
        /// </summary>
        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "SanitarySecurityBomper")]
        public string SanitarySecurityBomper { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "SanitarySecurityInspection")]
        public string SanitarySecurityInspection { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "SanitarySecurityVerification")]
        public string SanitarySecurityVerification { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "SanitarySecurityVerificationrins")]
        public string SanitarySecurityVerificationrins { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "SanitarySecurityVerificationSure")]
        public string SanitarySecurityVerificationSure { get; set; }


        /// <summary>
        /// The kit fields keep a lowercase initial in both the property and the DataMember name, so
        /// their XML elements start with lowercase "kit". Because XML names are case-sensitive, a
        /// reader expecting "KitCat" will not match.
        /// </summary>
        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "kitCat")]
        public string kitCat { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "kitCross")]
        public string kitCross { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "kitTriangularSigns")]
        public string kitTriangularSigns { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "kitExtinguisher")]
        public string kitExtinguisher { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "kitBlocksVehicle")]
        public string kitBlocksVehicle { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "kitBasicToolBox")]
        public string kitBasicToolBox { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "kitSpareTire")]
        public string kitSpareTire { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "kitFlashlight")]
        public string kitFlashlight { get; set; }


        /// <summary>
        /// LeadDirectional, LeadBackDirectional and LeadLightDireccional are three distinct
        /// members. A client writing one leaves the others null.
        /// </summary>
        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "LeadBackDirectional")]
        public string LeadBackDirectional { get; set; }


        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "LeadReserva")]
        public string LeadReserva { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "LeadFrenos")]
        public string LeadFrenos { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "LeadLightMiddle")]
        public string LeadLightMiddle { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "LeadLightDireccional")]
        public string LeadLightDireccional { get; set; }



        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "FugaFrenos")]
        public string FugaFrenos { get; set; }


        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "TensionCorreas")]
        public string TensionCorreas { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "BumpsScratches")]
        public string BumpsScratches { get; set; }

        /// <summary>
        /// The last two items are independent cleaning checks. Like the other strings,
        /// XmlSerializer omits them when null, so a reader must treat a missing element as not
        /// filled rather than as an empty answer.
        /// </summary>
        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "CleanCabinToilet")]
        public string CleanCabinToilet { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "CleanSemiTrailerToilet")]
        public string CleanSemiTrailerToilet { get; set; }
    }
}
