/*
 * Lists the symmetric algorithms CryptoUtils accepts as CLR type names, and checks a given name
 * against these constants by reflection.
 */
using System;
using System.Linq;
using System.Reflection;

namespace Fenrevo.Prisarix.MobileApps.Security
{
    /// <summary>
    /// Tipos de cifrado simétricos disponibles
    /// </summary>
    public static class SymmetricEncryptionAlgorithm
    {
        public const string AES = "System.Security.Cryptography.AesCryptoServiceProvider, System.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089";

        public const string AESManaged = "System.Security.Cryptography.AesManaged, System.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089";

        public const string Rijndael = "System.Security.Cryptography.RijndaelManaged";

        public const string TripleDES = "System.Security.Cryptography.TripleDESCryptoServiceProvider";

        public const string Default = AES;

        internal static bool IsSupported(string symmetricAlgorithmTypeName)
        {
            bool result = false;

            if (!string.IsNullOrEmpty(symmetricAlgorithmTypeName))
            {
                // Reflection reads every static string field here, so a name is supported only if
                // it equals one constant exactly (case-sensitive). Default adds no new value
                // because it equals AES. Any string constant added to this class becomes supported
                // without further changes.
                result = typeof(SymmetricEncryptionAlgorithm).GetRuntimeFields().Where(t => t.FieldType.Equals(typeof(string))).Any(t => t.GetValue(null).Equals(symmetricAlgorithmTypeName));
            }

            return result;
        }
    }
}
