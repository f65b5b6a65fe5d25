/*
 * Two pairs of string transforms. Encrypt and Decrypt use RSA with OAEP padding and a key pair
 * persisted under a named key container, and carry the ciphertext as hyphen-separated hex.
 * EncryptSimple and DecryptSimple shift every character code up or down by one.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Globalization;

namespace TELMETRO.Mobile.Core.Android.Extensions
{
    public static class UtilCrypto
    {
        /// <summary>
        /// Encrypt and Decrypt must be given the same container name to share the key pair;
        /// BitConverter.ToString formats the result as hex byte pairs such as "3F-A0-…".
        /// </summary>
        public static string Encrypt(this string stringToEncrypt, string key)
        {
            var cspParam = new CspParameters { KeyContainerName = key };
            var rsaProvider = new RSACryptoServiceProvider(cspParam) { PersistKeyInCsp = true };
            var b1 = Encoding.UTF8.GetBytes(stringToEncrypt);
            var b2 = rsaProvider.Encrypt(b1, true);
            return BitConverter.ToString(b2);
        }

        public static string Decrypt(this string stringToDecrypt, string key)
        {
            string result;

            try
            {
                var cspParam = new CspParameters { KeyContainerName = key };
                var rsaProvider = new RSACryptoServiceProvider(cspParam) { PersistKeyInCsp = true };
                // Rebuilds the ciphertext bytes by splitting on hyphens and parsing each pair as
                // hex, which reverses BitConverter.ToString.
                var list = Array.ConvertAll(stringToDecrypt.Split('-'), s => Byte.Parse(s, NumberStyles.HexNumber));
                var b1 = rsaProvider.Decrypt(list, true);
                result = Encoding.UTF8.GetString(b1);
            }
            catch
            {
                // Any failure, such as malformed hex or a different key, returns an empty string
                // instead of throwing.
                return string.Empty;
            }

            return result;
        }

        /// <summary>
        /// Criptografa utilizando o método de incremento de Char em +1.
        /// </summary>
        /// <param name="valor"></param>
        /// <returns></returns>
        public static string EncryptSimple(this string valor)
        {
            // Each character becomes the one whose code is one higher, so "abc" turns into "bcd";
            // DecryptSimple subtracts one to reverse it.
            string stringEncrypt = string.Empty;

            for (int i = 0; i < valor.Length; i++)
            {
                int valorChar = valor[i];
                stringEncrypt += ((char)(valorChar + 1)).ToString();
            }

            return stringEncrypt;
        }

        /// <summary>
        /// Descriptografa utilizando o método de decremento do Char em -1.
        /// </summary>
        /// <param name="valor"></param>
        /// <returns></returns>
        public static string DecryptSimple(this string valor)
        {
            string stringDecrypt = string.Empty;

            for (int i = 0; i < valor.Length; i++)
            {
                int valorChar = valor[i];
                stringDecrypt += ((char)(valorChar - 1)).ToString();
            }

            return stringDecrypt;
        }
    }
}
