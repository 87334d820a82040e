using System;
using System.Diagnostics;
using System.Threading;
using Android.App;

namespace Fenrevo.Prisarix.MobileApps.Tests
{
    /// <summary>
    /// The app installed on a fresh device, with the back-end stand-in behind the device's HTTP proxy:
    /// the driver starts it from the launcher and signs in as a user of the back end's seed.
    /// </summary>
    public abstract class AppDevice : DataDevice
    {
        protected static readonly System.Reflection.Assembly App = typeof(TripTracker.ApplicationStartActivity).Assembly;

        protected AppDevice()
        {
            _ = RemoteBackend.Store;
            Device.Resources.RegisterApp(App);
            Application.Context = new Application(Device.Resources.ManifestAttribute("package"));
        }

        /// <summary>Starts the app from the launcher and waits until the device is idle.</summary>
        protected void Start()
        {
            Device.Activities.Launch(Device.Activities.MainLauncher(App));
            Device.MainThread.WaitIdle();
        }

        /// <summary>Types the user and password on the sign-in screen, taps the button and waits until the data is loaded and the next screen is open.</summary>
        protected void SignIn(string userName = "1010", string password = "conductor1010")
        {
            Device.Screen.Type("txtUserName", userName);
            Device.Screen.Type("txtPassword", password);
            Device.Screen.Tap("btnLogin");
            WaitFor(() => !(Device.Activities.Current is TripTracker.ApplicationStartActivity || Device.Activities.Current is TripTracker.SplashActivity));
        }

        /// <summary>Starts the app, signs in and accepts the terms: the home screen.</summary>
        protected void StartHome(string userName = "1010", string password = "conductor1010")
        {
            Start();
            SignIn(userName, password);
            if (Device.Activities.Current is TripTracker.HabeasDataActivity)
            {
                Device.Screen.Tap("btnHabeasDataAgree");
            }
            WaitFor(() => Device.Activities.Current is TripTracker.MainActivity);
        }

        /// <summary>Waits (60 s at most) until the condition holds on an idle device.</summary>
        protected static void WaitFor(Func<bool> condition, int timeoutMillis = 60000)
        {
            var clock = Stopwatch.StartNew();
            while (clock.ElapsedMilliseconds < timeoutMillis)
            {
                Device.MainThread.WaitIdle(2000, 100);
                if (condition()) return;
                Thread.Sleep(50);
            }
            throw new TimeoutException("The device did not reach the expected state:\n" + Device.Screen.Print());
        }
    }
}
