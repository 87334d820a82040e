using System;

namespace Fenrevo.Prisarix.MobileApps.Dto.TripModel
{
	public class PreOperationalFormT3
    {
        /// <summary>
        /// Fecha en la que se guarda la información
        /// </summary>
        public DateTime SaveDate { get; set; }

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
        /// Propiedad: turnoId
        /// </summary>
        public int TurnId { get; set; }

        /// <summary>
        /// Propiedad: turno
        /// </summary>
        public string Turn { get; set; }

        /// <summary>
        /// Propiedad: VehiculoId
        /// </summary>
        public int VehicleId { get; set; }

        /// <summary>
        /// Propiedad: PlacaVehiculo
        /// </summary>
        public string VehiclePlate { get; set; }

        /// <summary>
        /// Propiedad: Horometro
        /// </summary>
        public string Hourmeter { get; set; }

        /// <summary>
        /// Propiedad: DanoEstructural
        /// </summary>
        public string StructuralDamage { get; set; }

        /// <summary>
        /// Propiedad: CurvaturaVastagos
        /// </summary>
        public string NailCurvature { get; set; }

        /// <summary>
        /// Propiedad: TensionCadenas
        /// </summary>
        public string ChainTension { get; set; }

        /// <summary>
        /// Propiedad: DesaliniamientoHorqillas
        /// </summary>
        public string ForkMismatch { get; set; }

        /// <summary>
        /// Propiedad: AceiteMotor
        /// </summary>
        public string MotorOil { get; set; }

        /// <summary>
        /// Propiedad: AceiteHidraulico
        /// </summary>
        public string HydraulicOil { get; set; }

        /// <summary>
        /// Propiedad: AceiteTransmision
        /// </summary>
        public string TransmissionOil { get; set; }

        /// <summary>
        /// Propiedad: AceiteDiferencial
        /// </summary>
        public string DifferentialOil { get; set; }

        /// <summary>
        /// Propiedad: Refrigerante
        /// </summary>
        public string Coolant { get; set; }

        /// <summary>
        /// Propiedad: LiquidoDeFrenos
        /// </summary>
        public string BrakeFluid { get; set; }

        /// <summary>
        /// Propiedad: BuenFuncionamiento
        /// </summary>
        public string GoodOperation { get; set; }

        /// <summary>
        /// Propiedad: ControlManilla
        /// </summary>
        public string KnobControl { get; set; }

        /// <summary>
        /// Propiedad: RuidosAnormales
        /// </summary>
        public string AbnormalNoises { get; set; }

        /// <summary>
        /// Propiedad: TapaDePresionEstabilizador
        /// </summary>
        public string StabilizingCap { get; set; }

        /// <summary>
        /// Propiedad: SuciedadExterna
        /// </summary>
        public string ExternalDirt { get; set; }

        /// <summary>
        /// Propiedad: SuciedadInterna
        /// </summary>
        public string InternalDirt { get; set; }

        /// <summary>
        /// Propiedad: ImperfectosEnElTEAM
        /// </summary>
        public string BumpsOnTheTeam { get; set; }

        /// <summary>
        /// Propiedad: AlineacionContrapeso
        /// </summary>
        public string CounterweightAlignment { get; set; }

        /// <summary>
        /// Propiedad: FuncionamientoSilla
        /// </summary>
        public string ChairOperation { get; set; }

        /// <summary>
        /// Propiedad: PiezasSueltas
        /// </summary>
        public string LooseParts { get; set; }

        /// <summary>
        /// Propiedad: DanosAPermanasPosteriores
        /// </summary>
        public string DamageToStanchions { get; set; }

        /// <summary>
        /// Propiedad: DanosEnTechoORejilla
        /// </summary>
        public string RoofOrGrillDamage { get; set; }

        /// <summary>
        /// Propiedad: NivelDeAceiteMotor
        /// </summary>
        public string OilLevelEngine { get; set; }

        /// <summary>
        /// Propiedad: BandaDelMotor
        /// </summary>
        public string MotorBelt { get; set; }

        /// <summary>
        /// Propiedad: RuidosExtranosDelMotor
        /// </summary>
        public string StrangeNoisesEngine { get; set; }

        /// <summary>
        /// Propiedad: EmisionDeGases
        /// </summary>
        public string GasEmission { get; set; }

        /// <summary>
        /// Propiedad: DanosEnLasCauchosDelasRuedas
        /// </summary>
        public string RubberDamage { get; set; }

        /// <summary>
        /// Propiedad: DanosEnAROSDeLasRuedas
        /// </summary>
        public string RingDamage { get; set; }

        /// <summary>
        /// Propiedad: AfloramientoYOFoltanTumercas
        /// </summary>
        public string WheelDamage { get; set; }

        /// <summary>
        /// Propiedad: FloronServchosYOTumercasSuelt
        /// </summary>
        public string FloatingOrLooseNuts { get; set; }

        /// <summary>
        /// Propiedad: NivelAceiteHidraullico
        /// </summary>
        public string HydraulicOilLevel { get; set; }

        /// <summary>
        /// Propiedad: ContaminacionDelAceiteHidraullico
        /// </summary>
        public string HydraulicOilContamination { get; set; }

        /// <summary>
        /// Propiedad: LamparasDanadas
        /// </summary>
        public string DamagedLamps { get; set; }

        /// <summary>
        /// Propiedad: BujiaQuemadaAOHID
        /// </summary>
        public string BurntLightBulb { get; set; }

        /// <summary>
        /// Propiedad: Retroceso
        /// </summary>
        public string Reverse { get; set; }

        /// <summary>
        /// Propiedad: NivelRefrigerant
        /// </summary>
        public string CoolantLevel { get; set; }

        /// <summary>
        /// Propiedad: LimpiezaPaneles
        /// </summary>
        public string PanelCleaning { get; set; }

        /// <summary>
        /// Propiedad: DeterioroDelRadiador
        /// </summary>
        public string RadiatorDeterioration { get; set; }

        /// <summary>
        /// Propiedad: NivelAceiteTransmision
        /// </summary>
        public string TransmissionOilLevel { get; set; }

        /// <summary>
        /// Propiedad: ContaminacionDelAceiteTransmision
        /// </summary>
        public string TransmissionOilContamination { get; set; }

        /// <summary>
        /// Propiedad: CambiosAdecuadosYBienSituados
        /// </summary>
        public string CorrectGear { get; set; }

        /// <summary>
        /// Propiedad: NivelLiquidoDeFrenos
        /// </summary>
        public string BrakeFluidLevel { get; set; }

        /// <summary>
        /// Propiedad: EfectividadEnElFreno
        /// </summary>
        public string BrakingEffect { get; set; }

        /// <summary>
        /// Propiedad: RecorridoLargoDelPedal
        /// </summary>
        public string LongPedalActuation { get; set; }

        /// <summary>
        /// Propiedad: RuidosExtranosDelFrenos
        /// </summary>
        public string StrangeNoisesBreaks { get; set; }

        /// <summary>
        /// Propiedad: ContraEstableZonaPedalAcelerador
        /// </summary>
        public string Vibration { get; set; }

        /// <summary>
        /// Propiedad: OperaSuave
        /// </summary>
        public string SmoothOperation { get; set; }

        /// <summary>
        /// Propiedad: CausaAlorPalancaEstavilizador
        /// </summary>
        public string Toning { get; set; }

        /// <summary>
        /// Propiedad: RevolucionDelMotor
        /// </summary>
        public string Sound { get; set; }

        /// <summary>
        /// Propiedad: BotonLubricador
        /// </summary>
        public string Button { get; set; }

        /// <summary>
        /// Propiedad: Dano
        /// </summary>
        public string Damage { get; set; }

        /// <summary>
        /// Propiedad: Suciedad
        /// </summary>
        public string Dirt { get; set; }

        /// <summary>
        /// Propiedad: Angulo
        /// </summary>
        public string Angle { get; set; }

        /// <summary>
        /// Propiedad: Agarre
        /// </summary>
        public string LongGrip { get; set; }

        /// <summary>
        /// Propiedad: DuraLaPalanca
        /// </summary>
        public string HardLever { get; set; }

        /// <summary>
        /// Propiedad: Efectividad
        /// </summary>
        public string Effectiveness { get; set; }

        /// <summary>
        /// Propiedad: CargaDeBateria
        /// </summary>
        public string GoodBatteryCharge { get; set; }

        /// <summary>
        /// Propiedad: LuzIndParqueo
        /// </summary>
        public string ParkingBrakeIndicator { get; set; }

        /// <summary>
        /// Propiedad: TemperaturaVehiculo
        /// </summary>
        public string EngineTemperature { get; set; }

        /// <summary>
        /// Propiedad: LuzIndCinturon
        /// </summary>
        public string SeatBeltIndicator { get; set; }

        /// <summary>
        /// Propiedad: FondoDelTablero
        /// </summary>
        public string LightBoardBackground { get; set; }

        /// <summary>
        /// Propiedad: Comentarios
        /// </summary>
        public string Comments { get; set; }

        /// <summary>
        /// Propiedad: SummaryFilterField1
        /// </summary>
        public string SummaryFilterField1 { get; set; }
    }
}
