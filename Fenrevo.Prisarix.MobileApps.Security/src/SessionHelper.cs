/*
 * Keeps the user's session in the "SessionData" preference store under the SessionKeys names.
 * SessionRegister writes the name, token, temporary encryption key, encrypted password and login
 * date. ValidateSessionActive reads the name and token back to decide whether a session exists.
 */
using System;
using Fenrevo.Prisarix.MobileApps.DeviceRepository;

namespace Fenrevo.Prisarix.MobileApps.Security
{
    /// <summary>
    /// Helper para sesión del usuario
    /// </summary>
    public static class SessionHelper
    {
        public static void SessionRegister(string userName, string userToken, string symmetricEncryptionKey, string encryptedPassword)
        {
            if(string.IsNullOrEmpty(userName))
            {
                throw new ArgumentNullException("Nombre de usuario no puede ser un valor nulo", "userName");
            }

            if(string.IsNullOrEmpty(userToken))
            {
                throw new ArgumentNullException("Token de usuario no puede ser un valor nulo", "userToken");
            }

            // Only the name and token are checked above; the key and password are written as
            // given.
            SharedPreferencesHelper.Add(SessionKeys.UserName, userName, "SessionData");
            SharedPreferencesHelper.Add(SessionKeys.UserToken, userToken, "SessionData");
            SharedPreferencesHelper.Add(SessionKeys.SymmetricEncryptionKey, symmetricEncryptionKey, "SessionData");
            SharedPreferencesHelper.Add(SessionKeys.EncryptedPassword, encryptedPassword, "SessionData");

            // Stores the UTC date with a midnight time part, formatted with the current culture,
            // so readers must parse it with that culture.
            SharedPreferencesHelper.Add(SessionKeys.LastLoginDate, DateTime.UtcNow.Date.ToString(), "SessionData");
        }

        /// <summary>
        /// Validar sesión del usuario activa.
        /// </summary>
        /// <returns>Verdadero - si la sesión está activa.</returns>
        public static bool ValidateSessionActive()
        {
            bool result = true;

            string userToken = SharedPreferencesHelper.Get(SessionKeys.UserToken, "SessionData");
            string userName = SharedPreferencesHelper.Get(SessionKeys.UserName, "SessionData");
            string symmetricKey = SharedPreferencesHelper.Get(SessionKeys.SymmetricEncryptionKey, "SessionData");

            // The session is active only when both the stored name and token are non-empty.
            if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(userToken))
            {
                result = false;
            }

            return result;
        }
    }
}
