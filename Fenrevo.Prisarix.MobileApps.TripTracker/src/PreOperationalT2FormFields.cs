namespace Fenrevo.Prisarix.MobileApps.TripTracker
{
    /// <summary>
    /// Checklist items of the T2 pre-operational form. Each name is the tag of its radio group or
    /// switch in the layout and the name of its property in PreOperationalFormT2.
    /// </summary>
    public enum PreOperationalT2FormFields
    {
        EngineOilLeaks,
        BeltTension,
        RadiatorCover,
        FuelCaps,
        HydraulicTankCover,
        EngineOilLevel,
        TransmissionLeaks,
        DirectionLeaks,
        BrakesLeaks,
        WiperWaterLevel,
        CoolantLevel,
        OilFilterInspection,
        FuelFilterInspection,
        AirFilterInspection,
        BatteriesTerminalsAndSulfation,
        FuelTank,
        BumpsAndScratches,
        Wheel1,
        Wheel2,
        Wheel3,
        Wheel4,
        Wheel5,
        Wheel6,
        Wheel7,
        RoadEquipment,
        FirstAidKit,
        ReverseWhistle,
        Panoramic,
        WiperBlades,
        CockpitInstruments,
        RearViewMirrors,
        Whistle,
        SeatBelt,
        ReverseLight,
        LeftAndRightBrakeLight,
        HighMediumAndLowLights,
        FrontDirectionalLeftAndRight,
        MechanicalTechnicalReview,
        Soat,
        TruckTrafficLicense,
        DrivingLicense,
        AluminumBodyCurtains,
        SliderTent,
        Palletized,
        FoodTransportationNotice,
        CartSupport,
        ExternalCabinCleaning,
        CabinFloorCleaning,
        CabinDashboardCleaning
    }
}
