namespace Fenrevo.Prisarix.MobileApps.TripTracker
{
    /// <summary>
    /// Limits of the milk collection entries. The code states no value for them in one place; they
    /// are taken from the limits and messages it states elsewhere:
    /// - temperature: the tank dialog accepts more than 0 and up to 20 ("La temperatura debe ser
    ///   mayor que cero y menor o igual que veinte", Fragments/_TankRegister.cs ValidateInfo);
    /// - dipstick measure: the tank dialog asks for more than 0 ("La medida debe ser mayor que
    ///   cero") and states no upper limit, so none is set;
    /// - milk quantity: the message asks for more than the minimum ("mínima debe ser mayor {0}"),
    ///   as the tank measure, so 0; no upper limit is stated beyond the int the quantity is read
    ///   into (Convert.ToInt32 in MilkCollectActivity.IsQuantityMilkValid).
    /// </summary>
    public static class RangeValidationsMilkCollect
    {
        public const double QUANTITY_MILK_MIN_VALUE = 0;
        public const double QUANTITY_MILK_MAX_VALUE = int.MaxValue;

        public const double RULEMEASURE_MIN_VALUE = 0;
        public const double RULEMEASURE_MAX_VALUE = double.MaxValue;

        public const double TEMPERATURE_MIN_VALUE = 0;
        public const double TEMPERATURE_MAX_VALUE = 20;
    }
}
