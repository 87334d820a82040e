using System;
using System.Text;
using System.Security;
using System.Security.Cryptography;
using System.Globalization;
using System.IO;

namespace Fenrevo.Prisarix.MobileApps.Security
{
    /// <summary>
    /// Utilitarios para el área de la criptografía.
    /// </summary>
    internal class CryptoUtils
    {
        #region Campos

        private const int DEFAULT_SYMMETRIC_KEY_SIZE = 32;

        private static readonly byte[] SALT_VALUE = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
        private const string PASSWORD_KEY = "PASSWORD_KEY_PLACEHOLDER";
        private const int BUFFER_MAX_SIZE = 4096;

        #endregion

        #region Métodos privados

        /// <summary>
        /// : Obtener llave simétrica definida por defecto en la aplicación.
        /// </summary>
        /// <returns>Llave de cifrado correspondiente.</returns>
        private static byte[] GetDefaultSymmetricKey()
        {
            byte[] result = null;

            using (DeriveBytes rfc2898 = new Rfc2898DeriveBytes(PASSWORD_KEY, SALT_VALUE))
            {
                result = rfc2898.GetBytes(DEFAULT_SYMMETRIC_KEY_SIZE);
            }

            return result;
        }

        /// <summary>
        /// : Crear instancia de tipo de algoritmo de cifrado simétrico.
        /// </summary>
        /// <param name="symmetricKey">Llave simétrica.</param>
        /// <param name="symmetricAlgorithmTypeName">Nombre del tipo de algoritmo de cifrado simétrico.</param>
        /// <returns>Instancia de tipo de algoritmo de cifrado simétrico.</returns>
        private static SymmetricAlgorithm CreateSymmetricAlgorithmInstance(byte[] symmetricKey, string symmetricAlgorithmTypeName)
        {
            SymmetricAlgorithm result = null;
            
            if (symmetricKey == null)
            {
                throw new ArgumentException("Llave simétrica de cifrado no puede ser un valor nulo.", "symmetricKey");
            }

            if (symmetricKey.Length == 0)
            {
                throw new ArgumentException("Llave simétrica de cifrado no puede ser un valor vacío.", "symmetricKey");
            }
            
            if (String.IsNullOrEmpty(symmetricAlgorithmTypeName))
            {
                throw new ArgumentException("Nombre del tipo CLR para encripción simétrica no puede ser un valor nulo.", "symmetricAlgorithmTypeName");
            }

            Type symmetricAlgorithmType = Type.GetType(symmetricAlgorithmTypeName);
            if (symmetricAlgorithmType != null)
            {
                result = Activator.CreateInstance(symmetricAlgorithmType) as SymmetricAlgorithm;
                if (result != null)
                {
                    using (DeriveBytes rfc2898 = new Rfc2898DeriveBytes(PASSWORD_KEY, SALT_VALUE))
                    {
                        result.Key = symmetricKey;
                        result.IV = rfc2898.GetBytes(result.IV.Length);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// : Cifrar cadena de texto utilizando la llave de cifrado por defecto y el algoritmo AES.
        /// </summary>
        /// <param name="plainText">Cadena que se desea cifrar.</param>
        /// <returns>Texto cifrado correspondiente a la cadena de entrada.</returns>
        public static string EncryptText(string plainText)
        {
            string result = string.Empty;
            byte[] symmetricKey = GetDefaultSymmetricKey();

            return EncryptText(plainText, symmetricKey, SymmetricEncryptionAlgorithm.AES);
        }

        /// <summary>
        /// : Cifrar cadena de texto utilizando llave de cifrado y el algoritmo AES.
        /// </summary>
        /// <param name="plainText">Cadena que se desea cifrar.</param>
        /// <param name="symmetricKey">Llave de cifrado simétrico.</param>
        /// <returns>Texto cifrado correspondiente a la cadena de entrada.</returns>
        public static string EncryptText(string plainText, byte[] symmetricKey)
        {
            string result = string.Empty;

            return EncryptText(plainText, symmetricKey, SymmetricEncryptionAlgorithm.AES);
        }

        /// <summary>
        /// : Cifrar cadena de texto utilizando llave  de cifrado, y el tipo del algoritmo de cifrado simétrico.
        /// </summary>
        /// <param name="plainText">Cadena que se desea cifrar.</param>
        /// <param name="symmetricKey">Llave de cifrado simétrico.</param>
        /// <param name="symmetricAlgorithmTypeName">Nombre del tipo CLR del algoritmo simétrico a utilizar.</param>
        /// <returns>Texto cifrado correspondiente a la cadena de entrada.</returns>
        public static string EncryptText(string plainText, byte[] symmetricKey, string symmetricAlgorithmTypeName)
        {
            string result = string.Empty;

            if (string.IsNullOrEmpty(plainText))
            {
                throw new ArgumentException("Texto a cifrar no puede ser un valor nulo.", "plainText");
            }

            if (symmetricKey == null)
            {
                throw new ArgumentException("Llave simétrica de encripción no puede ser un valor nulo.", "symmetricKey");
            }

            if (symmetricKey.Length == 0)
            {
                throw new ArgumentException("Llave simétrica de encripción no puede ser un valor vacío.", "symmetricKey");
            }

            if (String.IsNullOrEmpty(symmetricAlgorithmTypeName))
            {
                throw new ArgumentException("Nombre del tipo CLR para encripción simétrica no puede ser un valor nulo.", "symmetricAlgorithmTypeName");
            }

            if (!SymmetricEncryptionAlgorithm.IsSupported(symmetricAlgorithmTypeName))
            {
                throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "Tipo CLR <{0}> para encripción simétrica no está soportado.", symmetricAlgorithmTypeName), "symmetricAlgorithmTypeName");
            }

            using (MemoryStream plainStream = new MemoryStream(GetBytesFromString(plainText)))
            {
                SymmetricAlgorithm symmetricAlgorithm = CreateSymmetricAlgorithmInstance(symmetricKey, symmetricAlgorithmTypeName);
                if (symmetricAlgorithm != null)
                {
                    ICryptoTransform cryptoTransform = symmetricAlgorithm.CreateEncryptor(symmetricAlgorithm.Key, symmetricAlgorithm.IV);
                    if (cryptoTransform != null)
                    {
                        CryptoStream cryptoStream = new CryptoStream(plainStream, cryptoTransform, CryptoStreamMode.Read);

                        MemoryStream memoryStream = new MemoryStream();
                        MoveBytes(cryptoStream, memoryStream);

                        if (memoryStream.Length > 0)
                        {
                            byte[] cipherData = memoryStream.ToArray();
                            if (cipherData != null)
                            {
                                result = Convert.ToBase64String(cipherData);
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// : Descifrar cadena de texto utilizando la llave de cifrado por defecto y el algoritmo AES.
        /// </summary>
        /// <param name="cipherText">Cadena cifrada que se desea descifrar.</param>
        /// <returns>Texto descifrado correspondiente a la cadena de entrada.</returns>
        public static string DecryptText(string cipherText)
        {
            string result = string.Empty;
            byte[] symmetricKey = GetDefaultSymmetricKey();

            return DecryptText(cipherText, symmetricKey, SymmetricEncryptionAlgorithm.AES);
        }

        /// <summary>
        /// : Generar llave de cifrado simético a partir de cadena de password y tamaño de llave simètica.
        /// </summary>
        /// <param name="passwordKey">Valor de cadena para password.</param>
        /// <param name="keySize">Tamaño de llave simétrica.</param>
        /// <returns>Secuencia de bytes que contiene llave simétrica.</returns>
        public static byte[] GenerateSymmetricKey(string passwordKey, int keySize = DEFAULT_SYMMETRIC_KEY_SIZE)
        {
            byte[] result = null;

            if (!string.IsNullOrEmpty(passwordKey) && keySize > 0)
            {
                byte[] saltValue = CryptoUtils.GetBytesFromString(ComputeHash(passwordKey));

                using (DeriveBytes rfc2898 = new Rfc2898DeriveBytes(passwordKey, saltValue))
                {
                    result = rfc2898.GetBytes(keySize);
                }
            }

            return result;
        }

        /// <summary>
        /// : Descifrar cadena de texto utilizando llave de cifrado y el algoritmo AES.
        /// </summary>
        /// <param name="cipherText">Cadena cifrada que se desea descifrar.</param>
        /// <param name="symmetricKey">Llave de cifrado simétrico.</param>
        /// <returns>Texto descifrado correspondiente a la cadena de entrada.</returns>
        public static string DecryptText(string cipherText, byte[] symmetricKey)
        {
            string result = string.Empty;

            return DecryptText(cipherText, symmetricKey, SymmetricEncryptionAlgorithm.AES);
        }

        /// <summary>
        /// : Descifrar cadena de texto utilizando llave  de cifrado, y el tipo del algoritmo de cifrado simétrico.
        /// </summary>
        /// <param name="cipherText">Cadena cifrada que se desea descifrar.</param>
        /// <param name="symmetricKey">Llave de cifrado simétrico.</param>
        /// <param name="symmetricAlgorithmTypeName">Nombre del tipo CLR del algoritmo simétrico a utilizar.</param>
        /// <returns>Texto descifrado correspondiente a la cadena de entrada.</returns>
        public static string DecryptText(string cipherText, byte[] symmetricKey, string symmetricAlgorithmTypeName)
        {
            string result = string.Empty;

            if (string.IsNullOrEmpty(cipherText))
            {
                throw new ArgumentException("Texto cifrado no puede ser un valor nulo.", "cipherText");
            }

            if (symmetricKey == null)
            {
                throw new ArgumentException("Llave simétrica de desencripción no puede ser un valor nulo.", "symmetricKey");
            }

            if (symmetricKey.Length == 0)
            {
                throw new ArgumentException("Llave simétrica de desencripción no puede ser un valor vacío.", "symmetricKey");
            }

            if (String.IsNullOrEmpty(symmetricAlgorithmTypeName))
            {
                throw new ArgumentException("Nombre del tipo CLR para desencripción simétrica no puede ser un valor nulo.", "symmetricAlgorithmTypeName");
            }

            if (!SymmetricEncryptionAlgorithm.IsSupported(symmetricAlgorithmTypeName))
            {
                throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "Tipo CLR <{0}> para encripción simétrica no está soportado.", symmetricAlgorithmTypeName), "symmetricAlgorithmTypeName");
            }

            byte[] cipherData = Convert.FromBase64String(cipherText);
            if (cipherData != null)
            {
                using (MemoryStream plainStream = new MemoryStream(cipherData))
                {
                    SymmetricAlgorithm symmetricAlgorithm = CreateSymmetricAlgorithmInstance(symmetricKey, symmetricAlgorithmTypeName);
                    if (symmetricAlgorithm != null)
                    {
                        ICryptoTransform cryptoTransform = symmetricAlgorithm.CreateDecryptor(symmetricAlgorithm.Key, symmetricAlgorithm.IV);
                        if (cryptoTransform != null)
                        {
                            CryptoStream cryptoStream = new CryptoStream(plainStream, cryptoTransform, CryptoStreamMode.Read);

                            MemoryStream memoryStream = new MemoryStream();
                            MoveBytes(cryptoStream, memoryStream);

                            if (memoryStream.Length > 0)
                            {
                                byte[] plainData = memoryStream.ToArray();
                                if (plainData != null)
                                {
                                    result = GetStringFromBytes(plainData);
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        #endregion

        #region Métodos públicos

        /// <summary>
        /// : Calcular hash de cadena de entrada con algoritmo MD5.
        /// </summary>
        /// <param name="inputString">Cadena de entrada.</param>
        /// <returns>Cadena en formato hexadecimal que representa el valor hash de cadena de entrada.</returns>
        public static string ComputeHash(string inputString)
        {
            string result = string.Empty;

            if (string.IsNullOrEmpty(inputString))
            {
                throw new ArgumentException("Cadena de entrada no puede ser un valor nulo.", "inputString");
            }
            
            byte[] inputBytes = Encoding.ASCII.GetBytes(inputString);
            using (MD5 md5 = new MD5CryptoServiceProvider())
            {
                byte[] hashBytes = md5.ComputeHash(inputBytes);
                result = ToHexString(hashBytes);
            }

            return result;
        }

        /// <summary>
        /// : Generar secuencia de bytes a partir de cadena de entrada.
        /// </summary>
        /// <param name="inputString">Cadena de entrada.</param>
        /// <returns>Secuencia de bytes de datos de entrada.</returns>
        public static byte[] GetBytesFromString(string inputString)
        {
            if (string.IsNullOrEmpty(inputString))
            {
                throw new ArgumentException("Cadena de entrada no puede ser un valor nulo.", "inputString");
            }

            return Encoding.ASCII.GetBytes(inputString);
        }

        /// <summary>
        /// : Obtener objeto cadena de texto desde secuencia de bytes proporcionada.
        /// </summary>
        /// <param name="inputData">Arreglo de enteros bytes que representa entrada.</param>
        /// <returns>Objeto de cadena de texto que representa la entrada.</returns>
        public static string GetStringFromBytes(byte[] inputData)
        {
            string result = string.Empty;

            if (inputData == null)
            {
                throw new ArgumentException("Secuencia de bytes de entrada no puede ser un valor nulo.", "inputData");
            }

            result = Encoding.ASCII.GetString(inputData);

            return result;
        }

        /// <summary>
        /// :Obtener cadena en formato hexadecimal a partir de secuencia de bytes.
        /// </summary>
        /// <param name="inputBytes">Secuencia de bytes.</param>
        /// <returns>Cadena en formato hexadecimal.</returns>
        public static string ToHexString(byte[] inputBytes)
        {
            if (inputBytes == null)
            {
                throw new ArgumentException("Secuencia de bytes a transformar no puede ser un valor nulo.", "inputBytes");
            }

            if (inputBytes.Length == 0)
            {
                throw new ArgumentException("Secuencia de bytes a transformar no puede ser un valor vacío.", "inputBytes");
            }

            StringBuilder formatString = new StringBuilder();
            for (int i = 0; i < inputBytes.Length; i++)
            {
                formatString.AppendFormat("{0:x2}", inputBytes[i]);
            }

            return formatString.ToString();
        }
        #endregion

        #region Funciones Auxiliares

        private static void MoveBytes(Stream sourceStream, Stream targetStream)
        {
            if (sourceStream == null)
            {
                throw new ArgumentException("Flujo de datos de origen no puede ser un valor nulo.", "sourceStream");
            }

            if (targetStream == null)
            {
                throw new ArgumentException("Flujo de datos de destino no puede ser un valor nulo.", "targetStream");
            }
            
            Byte[] buffer = new Byte[BUFFER_MAX_SIZE];
            try
            {
                int count = sourceStream.Read(buffer, 0, buffer.Length);
                while (count != 0)
                {
                    targetStream.Write(buffer, 0, count);
                    count = sourceStream.Read(buffer, 0, buffer.Length);
                }
            }
            catch
            {
                targetStream.Flush();
                throw;
            }
        }
        #endregion
    }
}
