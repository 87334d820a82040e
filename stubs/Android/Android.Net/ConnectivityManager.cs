// Stand-in of the Android platform (Android.Net.ConnectivityManager, NetworkInfo): not the real
// Android API. The network is the device's (Device.State.Connected, OnWifi).
namespace Android.Net
{
    public class ConnectivityManager : Java.Lang.Object
    {
        internal ConnectivityManager()
        {
        }

        static ConnectivityType Current => Device.State.OnWifi ? ConnectivityType.Wifi : ConnectivityType.Mobile;

        /// <summary>The network in use, or null while the device has none.</summary>
        public NetworkInfo ActiveNetworkInfo => Device.State.Connected ? new NetworkInfo(Current, true) : null;

        public NetworkInfo GetNetworkInfo(ConnectivityType networkType) => new NetworkInfo(networkType, Device.State.Connected && Current == networkType);
    }

    public class NetworkInfo : Java.Lang.Object
    {
        readonly bool connected;

        internal NetworkInfo(ConnectivityType type, bool connected)
        {
            Type = type;
            this.connected = connected;
        }

        public ConnectivityType Type { get; }

        public bool IsConnected => connected;

        public State GetState() => connected ? State.Connected : State.Disconnected;

        /// <summary>A Java enum: each value is one object, compared by reference.</summary>
        public sealed class State : Java.Lang.Object
        {
            State(string name)
            {
                this.name = name;
            }

            readonly string name;

            public static State Connected { get; } = new State("CONNECTED");

            public static State Disconnected { get; } = new State("DISCONNECTED");

            public override string ToString() => name;
        }
    }

    public enum ConnectivityType
    {
        Mobile = 0,
        Wifi = 1
    }
}
