// Stand-in of ZXing.Net.Mobile (the barcode scanner the app calls): not the real library.
namespace ZXing.Net.Mobile.Android
{
    /// <summary>Camera permission results for the scanner; the device's scanner needs none.</summary>
    public static class PermissionsHandler
    {
    }
}
