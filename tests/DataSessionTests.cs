/*
 * Checks the shared-preferences helper, the symmetric encryption of passwords and session
 * registration, each on a fresh device from DataDevice.
 */
using System;
using System.Security.Cryptography;
using Fenrevo.Prisarix.MobileApps.DeviceRepository;
using Fenrevo.Prisarix.MobileApps.Security;
using Xunit;

namespace Fenrevo.Prisarix.MobileApps.Tests
{
    [Collection("Device")]
    public class DataSessionTests : DataDevice
    {
        [Fact]
        public void PreferencesWithoutStoreNameAreTheSessionStore()
        {
            Assert.Null(SharedPreferencesHelper.Get("SelectedTripId", "SessionData"));

            SharedPreferencesHelper.Add("SelectedTripId", "42");
            // An empty key is accepted. The DataPersistenceType.SessionData overload, the
            // "SessionData" store name and the one-argument Get all reach the same store.
            SharedPreferencesHelper.Add("", "17", DataPersistenceType.SessionData);
            SharedPreferencesHelper.AddDouble("CurrentZoom", 15.25, "SessionData");
            Android.Content.Context.ResetPreferences();

            Assert.Equal("42", SharedPreferencesHelper.Get("SelectedTripId", "SessionData"));
            Assert.Equal("17", SharedPreferencesHelper.Get(""));
            // The double written by AddDouble is expected to come back exactly, 15.25 in and 15.25
            // out.
            Assert.Equal(15.25, SharedPreferencesHelper.GetDouble("CurrentZoom", "SessionData"));

            SharedPreferencesHelper.DeleteAllSettings();
            Assert.Null(SharedPreferencesHelper.Get("SelectedTripId", "SessionData"));
        }

        [Fact]
        public void PasswordDecryptsOnlyWithItsKey()
        {
            string key = PrisarixSecurityManager.BuildSymmetricEncryptionKey();
            string encrypted = PrisarixSecurityManager.EncryptText("clave-123", key);

            Assert.NotEqual("clave-123", encrypted);
            Assert.Equal("clave-123", PrisarixSecurityManager.DecryptText(encrypted, key));

            // A wrong key may either throw CryptographicException or return other text, and the
            // test accepts both. The only requirement is that it never yields the original
            // password.
            string withWrongKey = null;
            try
            {
                withWrongKey = PrisarixSecurityManager.DecryptText(encrypted, PrisarixSecurityManager.BuildSymmetricEncryptionKey());
            }
            catch (CryptographicException)
            {
            }
            Assert.NotEqual("clave-123", withWrongKey);
        }

        [Fact]
        public void SessionNeedsUserAndTokenAndFollowsWhatIsStored()
        {
            // An empty user name or a null token throws ArgumentNullException, and neither attempt
            // leaves an active session.
            Assert.Throws<ArgumentNullException>(() => SessionHelper.SessionRegister("", "token", "key", "pwd"));
            Assert.Throws<ArgumentNullException>(() => SessionHelper.SessionRegister("conductor", null, "key", "pwd"));
            Assert.False(SessionHelper.ValidateSessionActive());

            SessionHelper.SessionRegister("conductor", "token", "key", "pwd");
            Assert.True(SessionHelper.ValidateSessionActive());

            // Clearing all settings ends the session, so whether a session is active is read from
            // the stored values.
            SharedPreferencesHelper.DeleteAllSettings();
            Assert.False(SessionHelper.ValidateSessionActive());
        }
    }
}
