// Stand-in of the app's back end: sign-in and the sessions it opens (one token per sign-in).
using System;

namespace Backend
{
    public sealed class Sessions
    {
        readonly Store store;

        public Sessions(Store store)
        {
            this.store = store;
        }

        public string SignIn(string userName, string password, int applicationId)
        {
            var users = store.Query("SELECT password, active FROM users WHERE user_name = @p0 AND application_id = @p1",
                r => new { Password = r.GetString(0), Active = r.GetInt32(1) == 1 }, userName ?? "", applicationId);
            if (users.Count == 0 || users[0].Password != password || !users[0].Active)
            {
                throw new ServiceFault("Usuario o contraseña incorrectos. Tipo: AuthenticationException");
            }
            string token = Guid.NewGuid().ToString();
            store.Execute("INSERT INTO sessions (token, user_name, application_id, created_utc) VALUES (@p0, @p1, @p2, @p3)",
                token, userName, applicationId, Store.Date(DateTime.UtcNow));
            return token;
        }

        /// <summary>The user of the token; a token of another user, when one is named, is as bad as none.</summary>
        public string UserOf(string userToken, int applicationId, string userName = null)
        {
            var user = (string)store.Scalar("SELECT user_name FROM sessions WHERE token = @p0 AND application_id = @p1",
                userToken ?? "", applicationId);
            if (user == null || (userName != null && !string.Equals(user, userName, StringComparison.OrdinalIgnoreCase)))
            {
                throw new ServiceFault("La sesión no es válida. Tipo: InvalidTokenException");
            }
            return user;
        }

        public long SessionIdOf(string userToken) =>
            (long)store.Scalar("SELECT session_id FROM sessions WHERE token = @p0", userToken);

        /// <summary>The driver whose identification is the user name, or 0.</summary>
        public int DriverOf(string userName) =>
            Convert.ToInt32(store.Scalar("SELECT contact_id FROM drivers WHERE identification = @p0", userName) ?? 0);
    }
}
