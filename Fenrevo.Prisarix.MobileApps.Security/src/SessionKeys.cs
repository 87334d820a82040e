/*
 * Holds the preference entry names SessionHelper uses to store and read session values; each value
 * equals its field name.
 */
namespace Fenrevo.Prisarix.MobileApps.Security
{
    /// <summary>
    /// Claves/Llaves asociadas a sesión del usuario.
    /// </summary>
    public static class SessionKeys
    {
        public static readonly string UserName = "UserName";

        public static readonly string UserToken = "UserToken";

        public static readonly string LastLoginDate = "LastLoginDate";

        public static readonly string SymmetricEncryptionKey = "SymmetricEncryptionKey";

        public static readonly string EncryptedPassword = "EncryptedPassword";

        /// <summary>
        /// SessionHelper's registration does not write this entry.
        /// </summary>
        public static readonly string DatabasePath = "DatabasePath";
    }
}
