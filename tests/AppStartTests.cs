/*
 * Launches the app's main launcher activity on the device with a fresh data folder and cleared
 * preferences, then reads the printed screen. It checks that the sign-in fragment, the version
 * label and the login fields are shown. Dispose clears preferences again and deletes the folder.
 */
using System;
using System.IO;
using Android.App;
using Xunit;

namespace Fenrevo.Prisarix.MobileApps.Tests
{
    /// <summary>The app started on the device as the launcher starts it.</summary>
    [Collection("Device")]
    public class AppStartTests : IDisposable
    {
        /// <summary>
        /// A new Guid per test instance gives each run its own temporary data folder.
        /// </summary>
        readonly string dataFolder = Path.Combine(Path.GetTempPath(), "prisarix-app-" + Guid.NewGuid().ToString("N"));

        public AppStartTests()
        {
            Device.Storage.Init(dataFolder);
            Android.Content.Context.ResetPreferences();
        }

        [Fact]
        public void TheAppStartsOnTheSignInScreenWithItsVersion()
        {
            var app = typeof(TripTracker.ApplicationStartActivity).Assembly;
            Device.Resources.RegisterApp(app);
            // The application context is built from the manifest's package attribute. It is set
            // before the launch so the starting activity finds it.
            Application.Context = new Application(Device.Resources.ManifestAttribute("package"));

            Device.Activities.Launch(Device.Activities.MainLauncher(app));
            // Waiting for the main thread to go idle lets the work queued by the launch finish
            // before the screen is printed.
            Device.MainThread.WaitIdle();

            string screen = Device.Screen.Print();
            Assert.Contains("activity: ApplicationStartActivity", screen);
            Assert.Contains("fragments: LoginActivity", screen);
            Assert.Contains("[lblVersion] TextView \"Ver: 1.0\"", screen);
            Assert.Contains("[txtUserName] EditText", screen);
            Assert.Contains("[txtPassword] EditText", screen);
            Assert.Contains("[btnLogin] Button", screen);
        }

        public void Dispose()
        {
            Android.Content.Context.ResetPreferences();
            Directory.Delete(dataFolder, true);
        }
    }
}
