/*
 * Stores login data in the "SessionData" preferences store and treats a session as active only on
 * the calendar day of its last registration, since the date that ValidateSessionActive parses is
 * the one SessionRegister writes.
 */
using System;
using Fenrevo.Prisarix.MobileApps.DeviceRepository;

namespace Fenrevo.Prisarix.MobileApps.Services
{
	public static class SessionHelper
    {
        public static void SessionRegister(string userName, string userToken)
        {
            // Empty strings are rejected too, with the same ArgumentNullException, before anything
            // is written.
            if (string.IsNullOrEmpty(userName))
            {
                throw new ArgumentNullException(nameof(userName), "Nombre de usuario no puede ser un valor nulo");
            }

            if (string.IsNullOrEmpty(userToken))
            {
                throw new ArgumentNullException(nameof(userToken), "Token de usuario no puede ser un valor nulo");

            }

            SharedPreferencesHelper.Add(Services.SessionKeys.UserName, userName, "SessionData");
            SharedPreferencesHelper.Add(Services.SessionKeys.UserToken, userToken, "SessionData");
            SharedPreferencesHelper.Add(Services.SessionKeys.LastLoginDate, DateTime.Now.Date.ToString(), "SessionData");

        }

        public static bool ValidateSessionActive()
        {
            var isActive = true;
            var lastLoginDate = Convert.ToDateTime(SharedPreferencesHelper.Get(SessionKeys.LastLoginDate, "SessionData")).Date;

            // Only the date part counts: a login stored yesterday compares below today and ends
            // the session, while any login earlier today keeps it active.
            if (DateTime.Compare(lastLoginDate, DateTime.Now.Date) < 0)
            {
                isActive = false;
            }

            return isActive;
        }
    }
}
