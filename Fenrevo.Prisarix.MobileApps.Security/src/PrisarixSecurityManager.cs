using System;
using System.Security.Cryptography;

namespace Fenrevo.Prisarix.MobileApps.Security
{
    /// <summary>
    /// Componentes SRSI
    /// </summary>
    public class PrisarixSecurityManager
    {
        /// <summary>
        /// : Cifrar cadena de texto utilizando llave de cifrado proporcionada.
        /// </summary>
        /// <param name="plainText">Cadena que se desea cifrar.</param>
        /// <param name="encryptionKey">Llave de cifrado simétrico.</param>
        /// <returns>Texto cifrado correspondiente a la cadena de entrada.</returns>
        public static string EncryptText(string plainText, string encryptionKey)
        {
            string result = string.Empty;
            // The salt is built from the key itself, so the same key always gives the same AES
            // key. DecryptText relies on this. Rfc2898DeriveBytes needs a salt of at least 8
            // bytes, or it throws.
            byte[] saltValue = CryptoUtils.GetBytesFromString(encryptionKey);
            byte[] symmetricKey;

            using (DeriveBytes rfc2898 = new Rfc2898DeriveBytes(encryptionKey, saltValue))
            {
                // 32 bytes makes a 256-bit AES key. This length and the derivation must match
                // DecryptText exactly.
                symmetricKey = rfc2898.GetBytes(32);
            }

            return CryptoUtils.EncryptText(plainText, symmetricKey, SymmetricEncryptionAlgorithm.AES);
        }

        /// <summary>
        /// : Generar llave de cifrado simétrico temporal.
        /// </summary>
        /// <returns>Llave de cifrado.</returns>
        public static string BuildSymmetricEncryptionKey()
        {
            string result = String.Empty;
            // 16 random bytes, turned into a string by CryptoUtils.ToHexString.
            byte[] randomBytes = new byte[16];

            using (RandomNumberGenerator randomGenerator = RandomNumberGenerator.Create())
            {
                randomGenerator.GetBytes(randomBytes);
            }

            result = CryptoUtils.ToHexString(randomBytes);

            return result;
        }

        /// <summary>
        /// : Descifrar cadena de texto utilizando llave temporal de cifrado entregada entregada.
        /// </summary>
        /// <param name="encryptedText">Texto cifrado que se desea descifrar.</param>
        /// <param name="symmetricEncryptionKey">Llave de cifrado simétrico temporal.</param>
        /// <returns>Texto descifrado.</returns>
        public static string DecryptText(string encryptedText, string symmetricEncryptionKey)
        {
            string result = string.Empty;
            byte[] saltValue = CryptoUtils.GetBytesFromString(symmetricEncryptionKey);
            byte[] symmetricKey;

            // This must mirror EncryptText. A change to the salt, the password or the length here
            // alone makes older cipher texts undecryptable.
            using (DeriveBytes rfc2898 = new Rfc2898DeriveBytes(symmetricEncryptionKey, saltValue))
            {
                symmetricKey = rfc2898.GetBytes(32);
            }

            return CryptoUtils.DecryptText(encryptedText, symmetricKey, SymmetricEncryptionAlgorithm.AES);
        }
    }
}
