/*
 * Holds a fixed set of ten named marker colours, each carrying one float code from 0 to 330 in
 * steps of 30. The constructor is private, so no other instance can be made outside the class.
 * Callers pick a colour through its static field and read ColorCode.
 */
namespace Fenrevo.Prisarix.MobileApps.Utils
{
    public sealed class MarkerColor
    {
        public float ColorCode { get; private set; }

        MarkerColor(float colorCode)
        {
            ColorCode = colorCode;
        }
        public static MarkerColor Azure = new MarkerColor(210);
        public static MarkerColor Blue = new MarkerColor(240);
        public static MarkerColor Cyan = new MarkerColor(180);
        public static MarkerColor Green = new MarkerColor(120);
        public static MarkerColor Magenta = new MarkerColor(300);
        public static MarkerColor Orange = new MarkerColor(30);
        public static MarkerColor Red = new MarkerColor(0);
        public static MarkerColor Rose = new MarkerColor(330);
        public static MarkerColor Violet = new MarkerColor(270);
        public static MarkerColor Yellow = new MarkerColor(60);
    }
}
