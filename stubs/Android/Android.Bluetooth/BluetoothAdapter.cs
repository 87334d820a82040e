// Stand-in of the Android platform (Android.Bluetooth): imported by the app, none of its members used; one real type
// so that the import resolves. Not the real bindings.
namespace Android.Bluetooth
{
    public sealed class BluetoothAdapter : Java.Lang.Object
    {
        BluetoothAdapter()
        {
        }
    }
}
